/*
 * Plays one-shot clips through one AudioSource, optionally at random pitch.
 */
using UnityEngine;

public class TownBuilder_SoundManager : MonoBehaviour
{
    public AudioSource audioSource;

    public void PlaySound(AudioClip soundToPlay)
    {
        // Resets the pitch so that a random pitch left by the other overload does not carry over.
        audioSource.pitch = 1f;
        audioSource.PlayOneShot(soundToPlay);
    }

    public void PlaySound(AudioClip soundToPlay, float minRandomPitch, float maxRandomPitch)
    {
        audioSource.pitch = Random.Range(minRandomPitch, maxRandomPitch);
        audioSource.PlayOneShot(soundToPlay);
    }

    public void StopSound()
    {
        audioSource.Stop();
    }
}
