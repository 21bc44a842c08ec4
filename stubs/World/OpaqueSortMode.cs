// Stand-in for Unity's OpaqueSortMode: how a camera would order opaque objects.
namespace UnityEngine.Rendering
{
    public enum OpaqueSortMode
    {
        Default = 0,
        FrontToBack = 1
    }
}
