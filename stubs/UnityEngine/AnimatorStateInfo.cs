// Stand-in for UnityEngine.AnimatorStateInfo (Unity 5): the Animator's current state, by name, with its progress.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string m_Name;
        readonly float m_Length;
        readonly float m_NormalizedTime;
        readonly float m_Speed;

        internal AnimatorStateInfo(string name, float length, float normalizedTime, float speed)
        {
            m_Name = name;
            m_Length = length;
            m_NormalizedTime = normalizedTime;
            m_Speed = speed;
        }

        // Matches the state's name or "Layer.Name".
        public bool IsName(string name)
        {
            if (name == null || m_Name == null) return false;
            return name == m_Name || name.EndsWith("." + m_Name);
        }

        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public float speed { get { return m_Speed; } }
    }
}
