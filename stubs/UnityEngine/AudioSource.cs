// Stand-in for UnityEngine.AudioSource (Unity 5): keeps clip, volume and play state, and plays for the clip's length
// in unscaled time (a loop keeps playing; one-shots keep the source busy while they last). No sound is made.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_PlayOnAwake = true;

        [NonSerialized] bool m_Playing;
        [NonSerialized] bool m_Paused;
        [NonSerialized] float m_Time;
        [NonSerialized] float m_OneShotLeft;
        [NonSerialized] float m_LastRealTime = -1f;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float time { get { return m_Time; } set { m_Time = value; } }

        public bool isPlaying { get { return !m_Paused && (m_Playing || m_OneShotLeft > 0f); } }

        // Resumes a paused clip, else starts it from the beginning.
        public void Play()
        {
            if (m_Clip == null) return;
            if (!m_Paused) m_Time = 0f;
            m_Paused = false;
            m_Playing = true;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        /// <summary>
        /// In this stub volumeScale is ignored, unlike Unity, which plays the one-shot at volume
        /// times volumeScale. One-shots that overlap keep only the longest time left, which is all
        /// isPlaying reads.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            m_OneShotLeft = Mathf.Max(m_OneShotLeft, clip.length);
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
            m_OneShotLeft = 0f;
        }

        public void Pause()
        {
            if (isPlaying) m_Paused = true;
        }

        void Awake()
        {
            if (m_PlayOnAwake && m_Clip != null) Play();
        }

        void Update()
        {
            float now = Time.realtimeSinceStartup;
            float dt = m_LastRealTime < 0f ? 0f : now - m_LastRealTime;
            m_LastRealTime = now;
            if (m_Paused) return;
            if (m_OneShotLeft > 0f) m_OneShotLeft -= dt;
            if (!m_Playing) return;
            m_Time += dt;
            float length = m_Clip != null ? m_Clip.length : 0f;
            if (m_Time >= length)
            {
                if (m_Loop && length > 0f) m_Time %= length;
                else { m_Playing = false; m_Time = 0f; }
            }
        }
    }
}
