// Stand-in for UnityEngine.Camera (Unity 5): keeps its settings and maps points with a plain orthographic projection
// (camera position at the viewport centre, orthographicSize half the view height, no rotation). Nothing is drawn.
namespace UnityEngine
{
    /// <summary>
    /// Maps points with an unrotated orthographic projection even when orthographic is false,
    /// unlike Unity, which then projects in perspective; depth only stores its value, since nothing
    /// renders.
    /// </summary>
    public class Camera : Behaviour
    {
        [SerializeField] bool m_Orthographic = true;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_Depth;
        [SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        [SerializeField] float m_NearClipPlane = 0.3f;

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera"))
                        return c;
                return null;
            }
        }

        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }

        public int pixelWidth { get { return Mathf.RoundToInt(Screen.width * m_Rect.width); } }
        public int pixelHeight { get { return Mathf.RoundToInt(Screen.height * m_Rect.height); } }

        public float aspect
        {
            get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float h = m_OrthographicSize * 2f, w = h * aspect;
            return new Vector3((position.x - c.x) / w + 0.5f, (position.y - c.y) / h + 0.5f, position.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float h = m_OrthographicSize * 2f, w = h * aspect;
            return new Vector3(c.x + (position.x - 0.5f) * w, c.y + (position.y - 0.5f) * h, c.z + position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            float pw = pixelWidth > 0 ? pixelWidth : 1, ph = pixelHeight > 0 ? pixelHeight : 1;
            return new Vector3((position.x - Screen.width * m_Rect.x) / pw, (position.y - Screen.height * m_Rect.y) / ph, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 p = ScreenToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            // Always aims along world +z from the near-plane point, whereas Unity's ray follows
            // the camera's rotation.
            return new Ray(p, Vector3.forward);
        }
    }
}
