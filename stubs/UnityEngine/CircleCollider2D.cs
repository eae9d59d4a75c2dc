// Stand-in for UnityEngine.CircleCollider2D (Unity 5): a circle whose radius is scaled by the larger scale axis.
namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override float WorldRadius
        {
            get
            {
                Vector3 s = WorldScale(transform);
                return m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }

        internal override Vector2 HalfExtents
        {
            get
            {
                float r = WorldRadius;
                return new Vector2(r, r);
            }
        }
    }
}
