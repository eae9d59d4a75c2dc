// Stand-in for UnityEngine.RaycastHit2D (Unity 5): the answer of a 2D ray or line cast; true when something was hit.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        internal Collider2D m_Collider;
        internal Vector2 m_Point;
        internal Vector2 m_Normal;
        internal float m_Distance;

        public Collider2D collider { get { return m_Collider; } }
        public Vector2 point { get { return m_Point; } set { m_Point = value; } }
        public Vector2 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.m_Collider != null; }
    }
}
