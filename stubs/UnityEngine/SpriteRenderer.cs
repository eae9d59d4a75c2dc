// Stand-in for UnityEngine.SpriteRenderer (Unity 5): keeps sprite and colour; nothing is drawn.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }
}
