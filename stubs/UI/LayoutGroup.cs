// Stand-in for UnityEngine.UI.LayoutGroup: keeps the padding and child alignment; there is no layout pass.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
    }
}
