// Stand-in for UnityEngine.MeshRenderer (Unity 5): a Renderer (see Renderer.cs); nothing is drawn.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
