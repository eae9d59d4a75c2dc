// Stand-in for UnityEngine.ParticleSystem (Unity 5): keeps play state and time (child systems follow, as in Unity);
// a system that does not loop stops after its duration. No particles are made.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Loop = true;
        [SerializeField] bool m_PlayOnAwake = true;

        [NonSerialized] bool m_Playing;
        [NonSerialized] bool m_Paused;
        [NonSerialized] float m_Time;

        public float duration { get { return m_Duration; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float time { get { return m_Time; } set { m_Time = value; } }

        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (!ps.m_Paused) ps.m_Time = 0f;
                ps.m_Playing = true;
                ps.m_Paused = false;
            }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) { ps.m_Playing = false; ps.m_Paused = false; }
        }

        public void Pause() { Pause(true); }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
                if (ps.m_Playing) ps.m_Paused = true;
        }

        public void Clear() { Clear(true); }

        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) ps.m_Time = 0f;
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
        }

        void Awake()
        {
            if (m_PlayOnAwake) { m_Playing = true; m_Time = 0f; }
        }

        void Update()
        {
            if (!m_Playing || m_Paused) return;
            // A looping system's time keeps growing past its duration in this stub, whereas
            // Unity's playback time wraps back to zero at each new loop.
            m_Time += Time.deltaTime;
            if (!m_Loop && m_Time >= m_Duration) m_Playing = false;
        }
    }
}
