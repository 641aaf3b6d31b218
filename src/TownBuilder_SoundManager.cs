using UnityEngine;

public class TownBuilder_SoundManager : MonoBehaviour
{
    public AudioSource audioSource;

    public void PlaySound(AudioClip soundToPlay)
    {
        audioSource.PlayOneShot(soundToPlay);
    }

    public void PlaySound(AudioClip soundToPlay, float minRandomPitch, float maxRandomPitch)
    {
        audioSource.PlayOneShot(soundToPlay);
        audioSource.pitch = Random.Range(minRandomPitch, maxRandomPitch);
    }

    public void StopSound()
    {
        audioSource.Stop();
    }
}
