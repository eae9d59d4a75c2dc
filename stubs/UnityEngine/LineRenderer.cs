// Stand-in for UnityEngine.LineRenderer (Unity 5): keeps its points, widths and colours; nothing is drawn.
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        // Replaced, never changed in place, so a clone never shares its points with the original.
        [SerializeField] Vector3[] m_Positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };
        [SerializeField] float m_StartWidth = 1f;
        [SerializeField] float m_EndWidth = 1f;
        [SerializeField] Color m_StartColor = Color.white;
        [SerializeField] Color m_EndColor = Color.white;
        [SerializeField] bool m_UseWorldSpace = true;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set
            {
                Vector3[] points = new Vector3[Math.Max(value, 0)];
                Array.Copy(m_Positions, points, Math.Min(points.Length, m_Positions.Length));
                m_Positions = points;
            }
        }

        public float startWidth { get { return m_StartWidth; } set { m_StartWidth = value; } }
        public float endWidth { get { return m_EndWidth; } set { m_EndWidth = value; } }
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public Color endColor { get { return m_EndColor; } set { m_EndColor = value; } }
        public bool useWorldSpace { get { return m_UseWorldSpace; } set { m_UseWorldSpace = value; } }

        public void SetVertexCount(int count) { positionCount = count; }

        // As in Unity, an index outside the point count is an error and sets nothing.
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds: " + index);
                return;
            }
            Vector3[] points = (Vector3[])m_Positions.Clone();
            points[index] = position;
            m_Positions = points;
        }

        public Vector3 GetPosition(int index) { return m_Positions[index]; }

        public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }

        public void SetColors(Color start, Color end) { m_StartColor = start; m_EndColor = end; }
    }
}
