// Stand-in for UnityEngine.Collision2D and ContactPoint2D (Unity 5): what OnCollision*2D receives, seen from the
// receiving side (collider/gameObject/transform are the other object's).
namespace UnityEngine
{
    public struct ContactPoint2D
    {
        internal Vector2 m_Point;
        internal Vector2 m_Normal;
        internal Collider2D m_Collider;
        internal Collider2D m_OtherCollider;

        public Vector2 point { get { return m_Point; } }
        public Vector2 normal { get { return m_Normal; } }
        public Collider2D collider { get { return m_Collider; } }
    }

    public class Collision2D
    {
        internal Collider2D m_Collider;
        internal Collider2D m_OtherCollider;
        internal Vector2 m_RelativeVelocity;
        internal ContactPoint2D[] m_Contacts = new ContactPoint2D[0];

        public Collider2D collider { get { return m_Collider; } }
        public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public ContactPoint2D[] contacts { get { return m_Contacts; } }
        public bool enabled { get { return true; } }
    }
}
