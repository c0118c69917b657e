/*
 * Plays clips, looked up by name, on the AudioSource of its own object. The short PlaySound plays
 * a one-shot over whatever is sounding; the long one replaces the source's clip and settings and
 * restarts it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    // Played by clip name.
    public AudioClip[] clips;

    private AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlaySound(string name)
    {
        AudioClip clip = GetClip(name);
        if (clip != null)
            audioSource.PlayOneShot(clip);
    }

    public void PlaySound(string name, float volume, float pitch, bool loop)
    {
        AudioClip clip = GetClip(name);
        if (clip == null)
            return;

        // These settings stay on the source after the call, so later one-shot sounds also play at
        // this volume and pitch.
        audioSource.clip = clip;
        audioSource.volume = volume;
        audioSource.pitch = pitch;
        audioSource.loop = loop;
        audioSource.Play();
    }

    private AudioClip GetClip(string name)
    {
        // A linear search by clip name, where the first match wins if names repeat. An unknown
        // name logs a warning and returns null, which both PlaySound forms skip.
        foreach (AudioClip clip in clips)
        {
            if (clip.name == name)
                return clip;
        }

        Debug.LogWarning("[SoundManager] There is no sound named '" + name + "'.");
        return null;
    }
}
