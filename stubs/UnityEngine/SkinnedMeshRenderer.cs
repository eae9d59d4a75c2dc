// Stand-in for UnityEngine.SkinnedMeshRenderer (Unity 5): a Renderer (see Renderer.cs); nothing is drawn.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
