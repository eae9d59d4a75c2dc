// Stand-in for UnityEngine.BoxCollider2D (Unity 5): a box of the given size (scaled by the object's scale).
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        internal override Vector2 HalfExtents
        {
            get
            {
                Vector3 s = WorldScale(transform);
                return new Vector2(Mathf.Abs(m_Size.x * s.x) / 2f, Mathf.Abs(m_Size.y * s.y) / 2f);
            }
        }
    }
}
