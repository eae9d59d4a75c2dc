// Stand-in for UnityEngine.Animation (Unity 5 legacy animation): keeps its states and plays them in time; nothing is
// posed. Clip lengths come from the prefab's m_Clips entries ("Name=seconds"), else 1 s; any name asked for exists.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        [SerializeField] string[] m_Clips = new string[0];
        [SerializeField] string m_Clip = "";
        [SerializeField] bool m_PlayAutomatically = true;
        [SerializeField] WrapMode m_WrapMode = WrapMode.Default;

        [NonSerialized] readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!m_States.TryGetValue(name, out state))
                {
                    state = new AnimationState(name, Animator.ClipLength(m_Clips, name), m_WrapMode);
                    m_States[name] = state;
                }
                return state;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States.Values)
                    if (s.enabled) return true;
                return false;
            }
        }

        public bool Play() { return !string.IsNullOrEmpty(m_Clip) && Play(m_Clip); }

        // Plays the state from its start and stops the others.
        public bool Play(string animation)
        {
            foreach (AnimationState s in m_States.Values) s.enabled = false;
            AnimationState state = this[animation];
            state.time = 0f;
            state.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States.Values) { s.enabled = false; s.time = 0f; }
        }

        public void Stop(string name)
        {
            AnimationState s;
            if (m_States.TryGetValue(name, out s)) { s.enabled = false; s.time = 0f; }
        }

        // Poses the object at the states' current times: nothing to pose here.
        public void Sample() { }

        void Start()
        {
            if (m_PlayAutomatically) Play();
        }

        void Update()
        {
            if (!enabled) return;
            foreach (AnimationState s in m_States.Values)
            {
                if (!s.enabled) continue;
                s.time += Time.deltaTime * s.speed;
                if (s.time >= s.length && s.wrapMode != WrapMode.Loop && s.wrapMode != WrapMode.PingPong && s.wrapMode != WrapMode.ClampForever)
                {
                    s.enabled = false;
                    s.time = 0f;
                }
            }
        }
    }
}
