/*
 * Plays one of two whistle clips at the world origin through the base class's Play method.
 */
using UnityEngine;

public class WhistleHelper : BaseAudioController
{
    [SerializeField]
    private AudioClip whistle_1_Audio;

    [SerializeField]
    private AudioClip whistle_2_Audio;

    public void PlayWhistle1()
    {
        Play(whistle_1_Audio, Vector3.zero);
    }
    
    public void PlayWhistle2()
    {
        Play(whistle_2_Audio, Vector3.zero);
    }
}
