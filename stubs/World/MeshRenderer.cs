// Stand-in for Unity's MeshRenderer: a Renderer, no mesh drawn.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
