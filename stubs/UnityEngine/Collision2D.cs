// Stand-in for UnityEngine.Collision2D (Unity 5): what OnCollision*2D receives, seen from the receiving side
// (collider/gameObject/transform are the other object's).
namespace UnityEngine
{
    public class Collision2D
    {
        internal Collider2D m_Collider;

        public Collider2D collider { get { return m_Collider; } }
        public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }
}
