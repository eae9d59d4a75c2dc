// Stand-in for UnityEngine.Sprite: a blank placeholder for a picture file under Assets/Resources; no picture is made.
namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Sprite(string name) { this.name = name; }
    }
}
