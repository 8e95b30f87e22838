/*
 * Adds named sound helpers over BaseAudioController. Each helper passes its serialized clip to the
 * inherited Play. The Header and Space attributes only group the fields in the Inspector.
 */
using UnityEngine;

public class MyAudioController : BaseAudioController
{
    [Header("MainGame")]
    [SerializeField] AudioClip ballBounceNormalAudio;

    [SerializeField] AudioClip ballBounceChangeAudio;

    [SerializeField] AudioClip textCombineSuccAudio;
    [SerializeField] AudioClip textCombineFailAudio;

    [Space(20)]
    [SerializeField] AudioClip fallWaterAudio;
    [SerializeField] AudioClip breakRockAudo;

    [SerializeField] AudioClip ballLevelUpAudio;
    [SerializeField] AudioClip ballLevelDownAudio;

    public void PlayBounceNormal()
    {
        Play(ballBounceNormalAudio);
    }

    public void PlayBounceChange()
    {
        Play(ballBounceChangeAudio);
    }

    public void PlayTextCombineSucc()
    {
        Play(textCombineSuccAudio);
    }

    public void PlayTextCombineFail()
    {
        Play(textCombineFailAudio);
    }

    public void PlayFallWater()
    {
        // Only this helper passes a position and a 0.8 value to Play. Their meaning is set by the
        // base class.
        Play(fallWaterAudio, Vector3.zero, 0.8f);
    }

    public void PlayBreakRock()
    {
        Play(breakRockAudo);
    }

    public void PlayBallLevelUp()
    {
        Play(ballLevelUpAudio);
    }

    public void PlayBallLevelDown()
    {
        Play(ballLevelDownAudio);
    }
}
