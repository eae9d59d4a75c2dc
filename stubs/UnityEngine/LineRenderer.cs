// Stand-in for UnityEngine.LineRenderer (Unity 5): keeps its points and widths; nothing is drawn.
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        // Replaced, never changed in place, so a clone never shares its points with the original.
        [SerializeField] Vector3[] m_Positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };
        [SerializeField] float m_StartWidth = 1f;
        [SerializeField] float m_EndWidth = 1f;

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

        public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }
    }
}
