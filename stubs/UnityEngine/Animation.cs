// Stand-in for the Unity engine's animation and particle components (Animation, Animator, ParticleSystem): they keep what was asked and let time pass; nothing moves.
using System;

namespace UnityEngine
{
    // Legacy animation: its clip (1 s) plays when the component is enabled or Play is called.
    public class Animation : Behaviour
    {
        const float ClipLength = 1f;

        bool m_wasOn;
        bool m_playing;
        float m_start;

        public bool isPlaying
        {
            get
            {
                Refresh();
                return m_playing && Time.time - m_start < ClipLength;
            }
        }

        // Notices the component being switched on (plays then) or off (stops).
        void Refresh()
        {
            bool on = enabled && gameObject != null && gameObject.activeInHierarchy;
            if (on && !m_wasOn)
            {
                m_playing = true;
                m_start = Time.time;
            }
            if (!on) m_playing = false;
            m_wasOn = on;
        }
    }

    // Plays the state it is asked for; each state lasts 1 s (normalizedTime goes from 0 to 1).
    public class Animator : Behaviour
    {
        string m_state;
        float m_startNormalized;
        float m_startTime;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (stateName == m_state) return;
                normalizedTime = 0f;
            }
            m_state = stateName;
            m_startNormalized = normalizedTime;
            m_startTime = Time.time;
        }
    }

    // Plays for its duration (1 s by default, scaled by playbackSpeed) unless it loops. Like
    // Unity's play-on-awake, a system that was never played starts when first looked at.
    public class ParticleSystem : Component
    {
        bool m_started;
        bool m_playing;
        float m_start;

        public float duration { get; internal set; } = 1f;
        [SerializeField] bool m_loop;
        public bool loop { get { return m_loop; } set { m_loop = value; } }
        [SerializeField] float m_playbackSpeed = 1f;
        public float playbackSpeed { get { return m_playbackSpeed; } set { m_playbackSpeed = value; } }

        public void Play(bool withChildren = true)
        {
            m_started = true;
            m_playing = true;
            m_start = Time.time;
            if (withChildren) ForChildren(p => p.Play(false));
        }

        public void Stop(bool withChildren = true)
        {
            m_started = true;
            m_playing = false;
            if (withChildren) ForChildren(p => p.Stop(false));
        }

        public bool IsAlive(bool withChildren = true)
        {
            if (AliveSelf()) return true;
            bool alive = false;
            if (withChildren) ForChildren(p => alive |= p.AliveSelf());
            return alive;
        }

        bool AliveSelf()
        {
            if (!m_started) Play(false);
            if (!m_playing) return false;
            if (loop) return true;
            float speed = playbackSpeed > 0f ? playbackSpeed : 0f;
            return speed == 0f || (Time.time - m_start) * speed < duration;
        }

        // Every particle system attached below this one (placeholders are not given new ones).
        void ForChildren(Action<ParticleSystem> act)
        {
            if (gameObject != null) Below(transform, act);
        }

        static void Below(Transform parent, Action<ParticleSystem> act)
        {
            foreach (Transform child in parent)
            {
                foreach (ParticleSystem p in child.gameObject.GetComponents<ParticleSystem>()) act(p);
                Below(child, act);
            }
        }
    }
}
