// Stand-in for UnityEngine's AudioClip and AudioSource (samples kept in memory; no sound output, play time follows Time.time).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] data;

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return (float)samples / frequency; } }

        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // No checks here; Unity rejects a length or frequency below 1.
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        // Interleaved samples from frame offsetSamples on, wrapping past the end as Unity does.
        public bool GetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length; i++) data[i] = this.data[(offsetSamples * channels + i) % this.data.Length];
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length; i++) this.data[(offsetSamples * channels + i) % this.data.Length] = data[i];
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        float endTime = -1f;

        public AudioClip clip;
        public float pitch = 1f;

        public bool isPlaying { get { return isActiveAndEnabled && Time.time < endTime; } }

        public void Play()
        {
            if (!CanPlay(clip)) return;
            endTime = Time.time + clip.length / Math.Abs(pitch);
        }

        /// <summary>
        /// volumeScale is ignored, as no sound is output.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (!CanPlay(clip)) return;
            endTime = Math.Max(endTime, Time.time + clip.length / Math.Abs(pitch));
        }

        public void Stop() { endTime = -1f; }

        bool CanPlay(AudioClip c)
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return false; }
            return c != null;
        }
    }
}
