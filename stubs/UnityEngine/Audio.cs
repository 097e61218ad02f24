// Stand-in for the Unity engine's audio (AudioClip, AudioSource): nothing is heard, the source keeps what it was asked.
using System;

namespace UnityEngine
{
    // A blank clip: its length is 0 s unless given.
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        bool m_playing;
        float m_endTime;

        [SerializeField] AudioClip m_clip;
        public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
        [SerializeField] float m_volume = 1f;
        public float volume { get { return m_volume; } set { m_volume = value; } }
        [SerializeField] bool m_loop;
        public bool loop { get { return m_loop; } set { m_loop = value; } }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            if (clip == null)
            {
                m_playing = false;
                return;
            }
            m_playing = true;
            m_endTime = Time.time + Math.Max(0f, delay) + clip.length;
        }

        // A one-shot sound does not change what the source itself is playing.
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }

        public void Stop() { m_playing = false; }
    }
}
