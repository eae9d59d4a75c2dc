// Stand-in for UnityEngine.Texture and Texture2D: blank placeholders for picture files under Assets/Resources.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal Texture() { }
    }

    public class Texture2D : Texture
    {
        internal Texture2D(string name) { this.name = name; }
    }
}
