// Stand-in for UnityEngine.UI.HorizontalOrVerticalLayoutGroup: keeps the spacing and expand flags.
namespace UnityEngine.UI
{
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
    }
}
