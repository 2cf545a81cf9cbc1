// Stand-in for UnityEngine's AudioSource and AudioClip (playing is recorded; no sound is made).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds; a blank clip is 0 long unless the host sets it.
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        // Every PlayOneShot call, in order; cleared by EngineLoop.Reset.
        public static readonly List<(AudioSource source, AudioClip clip, float volumeScale)> oneShotLog = new List<(AudioSource, AudioClip, float)>();

        static AudioSource()
        {
            EngineLoop.OnReset += () => oneShotLog.Clear();
        }

        public AudioClip clip;
        public float pitch = 1f;
        public bool loop;
        private float m_Volume = 1f;

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        // No sound is made.
        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            oneShotLog.Add((this, clip, volumeScale));
        }
    }
}
