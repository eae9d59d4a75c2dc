// Stand-in for UnityEngine.Renderer (Unity 5): keeps enabled, sorting and material; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] int m_SortingOrder;
        [NonSerialized] Material m_Material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

        // The renderer's own material (made on first use, as Unity makes an instance).
        public Material material
        {
            get
            {
                if (m_Material == null) m_Material = new Material(gameObject.name + " (Instance)");
                return m_Material;
            }
            set { m_Material = value; }
        }
    }
}
