/*
 * Plays background music. Awake caches the AudioSource, Start picks a random clip and loops it at
 * half volume, and the pause and resume methods toggle playback.
 */
using UnityEngine;

public class MusicBgManager : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip[] clips;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Range excludes its upper bound, so the index runs from 0 to clips.Length minus 1.
        var index = Random.Range(0, clips.Length);
        audioSource.clip = clips[index];
        audioSource.loop = true;
        audioSource.volume = 0.5f;
        audioSource.pitch = 1;
        audioSource.Play();
    }

    public void resumeMusic()
    {
        audioSource.Play();
    }

    public void pauseMusic()
    {
        if (audioSource.isPlaying)
        {
            audioSource.Pause();
        }
    }
}
