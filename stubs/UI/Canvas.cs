// Stand-in for UnityEngine.Canvas: keeps its render mode and sorting order; there is no drawing.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
    }
}
