// Stand-in for Unity's SkinnedMeshRenderer: a Renderer with a root bone, no skinning.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Transform rootBone;
    }
}
