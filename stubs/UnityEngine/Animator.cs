// Stand-in for UnityEngine.Animator (Unity 5): keeps the current state, its time and the parameters the code sets.
// A state changes by Play/CrossFade, and by the prefab's m_Transitions entries ("Param=State"): while the bool Param
// is true the Animator goes to State, and back to m_DefaultState once it is false. State lengths come from the
// prefab's m_Clips entries ("Name=seconds"), else 1 s; m_DefaultState is the state it starts in. A state's clip moves
// a child by m_Moves entries ("State=Child:x,y"): over the clip's length the child's local position goes to (x, y).
// Animation events come from m_Events entries ("State=Method"): the message is sent to the object when that state's
// clip passes its end.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [SerializeField] string[] m_Clips = new string[0];
        [SerializeField] string m_DefaultState = "";
        [SerializeField] float m_Speed = 1f;
        [SerializeField] string[] m_Events = new string[0];
        [SerializeField] string[] m_Transitions = new string[0];
        [SerializeField] string[] m_Moves = new string[0];

        [NonSerialized] readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        [NonSerialized] string m_State;
        [NonSerialized] float m_Time;

        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        string State { get { return m_State ?? m_DefaultState; } }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

        // Like Unity: a normalizedTime given starts the state there; otherwise a new state starts at 0 and
        // the state already playing carries on.
        public void Play(string stateName, int layer, float normalizedTime)
        {
            string name = StripLayer(stateName);
            if (!float.IsNegativeInfinity(normalizedTime)) m_Time = normalizedTime * ClipLength(m_Clips, name);
            else if (name != State) m_Time = 0f;
            m_State = name;
        }

        public void CrossFade(string stateName, float transitionDuration) { CrossFade(stateName, transitionDuration, -1, float.NegativeInfinity); }

        public void CrossFade(string stateName, float transitionDuration, int layer) { CrossFade(stateName, transitionDuration, layer, float.NegativeInfinity); }

        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
        {
            string name = StripLayer(stateName);
            m_Time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * ClipLength(m_Clips, name);
            m_State = name;
        }

        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public bool GetBool(string name) { object v; return m_Parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public float GetFloat(string name) { object v; return m_Parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = ClipLength(m_Clips, State);
            return new AnimatorStateInfo(State, length, length > 0f ? m_Time / length : 0f, m_Speed);
        }

        void Update()
        {
            if (!enabled) return;
            foreach (string entry in m_Transitions)
            {
                int eq = entry.IndexOf('=');
                string state = entry.Substring(eq + 1).Trim();
                bool on = GetBool(entry.Substring(0, eq).Trim());
                if (on && State != state) Play(state);
                else if (!on && State == state) Play(m_DefaultState);
            }
            float length = ClipLength(m_Clips, State);
            bool wasPlaying = m_Time < length;
            float step = Time.deltaTime * m_Speed;
            foreach (string entry in m_Moves)
            {
                // "State=Child:x,y": the child covers what is left of its way in what is left of the clip.
                int eq = entry.IndexOf('='), colon = entry.LastIndexOf(':');
                if (!wasPlaying || entry.Substring(0, eq).Trim() != State) continue;
                Transform child = transform.Find(entry.Substring(eq + 1, colon - eq - 1).Trim());
                string[] xy = entry.Substring(colon + 1).Split(',');
                Vector3 to = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), child.localPosition.z);
                child.localPosition = Vector3.Lerp(child.localPosition, to, step / (length - m_Time));
            }
            m_Time += step;
            if (!wasPlaying || m_Time < length) return;
            foreach (string entry in m_Events)
            {
                int eq = entry.IndexOf('=');
                if (eq > 0 && entry.Substring(0, eq).Trim() == State)
                    gameObject.SendMessage(entry.Substring(eq + 1).Trim(), SendMessageOptions.DontRequireReceiver);
            }
        }

        static string StripLayer(string stateName)
        {
            int dot = stateName.LastIndexOf('.');
            return dot >= 0 ? stateName.Substring(dot + 1) : stateName;
        }

        // Length of a clip from "Name=seconds" entries; 1 s if not listed.
        internal static float ClipLength(string[] clips, string name)
        {
            if (clips != null)
            {
                foreach (string entry in clips)
                {
                    int eq = entry.IndexOf('=');
                    float length;
                    if (eq > 0 && entry.Substring(0, eq).Trim() == name
                        && float.TryParse(entry.Substring(eq + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out length))
                        return length;
                }
            }
            return 1f;
        }
    }
}
