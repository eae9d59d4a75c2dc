// Stand-in for UnityEngine.Collider2D (Unity 5): the base of the 2D colliders. Shapes are plain world-space boxes
// and circles (rotation is not applied); Physics2D.cs steps them and answers queries.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

        // The Rigidbody2D on this object or the nearest parent, as in Unity.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // World-space axis-aligned box of the collider (z = the object's z, no depth).
        public Bounds bounds
        {
            get
            {
                Vector2 half = HalfExtents;
                Vector2 c = WorldCenter;
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(half.x * 2f, half.y * 2f, 0f));
            }
        }

        public bool IsTouching(Collider2D collider)
        {
            return collider != null && Physics2D.Touching(this, collider, 0.01f);
        }

        internal bool IsActive { get { return enabled && gameObject.activeInHierarchy; } }

        internal Vector2 WorldCenter
        {
            get
            {
                Vector3 s = WorldScale(transform);
                Vector3 p = transform.position;
                return new Vector2(p.x + m_Offset.x * s.x, p.y + m_Offset.y * s.y);
            }
        }

        // Half size of the world box.
        internal abstract Vector2 HalfExtents { get; }

        // Circle radius in world units, or a negative number for a box.
        internal virtual float WorldRadius { get { return -1f; } }

        internal static Vector3 WorldScale(Transform t)
        {
            Vector3 s = Vector3.one;
            for (; t != null; t = t.parent)
                s = Vector3.Scale(s, t.localScale);
            return s;
        }
    }
}
