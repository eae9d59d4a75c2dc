// Stand-in for UnityEngine.GUIStyle and GUIStyleState (Unity 5): keep the settings the code makes; nothing is drawn.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }
}
