using UnityEngine;

/// <summary>
/// Base of the audio controllers: plays a clip once at a point in the world and a volume.
/// </summary>
public class BaseAudioController : MonoBehaviour
{
    /// <summary>
    /// Plays at this controller's position, at full volume.
    /// </summary>
    protected void Play(AudioClip clip)
    {
        Play(clip, transform.position);
    }

    protected void Play(AudioClip clip, Vector3 position)
    {
        Play(clip, position, 1.0f);
    }

    protected void Play(AudioClip clip, Vector3 position, float volume)
    {
        AudioSource.PlayClipAtPoint(clip, position, volume);
    }
}
