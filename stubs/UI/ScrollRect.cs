// Stand-in for UnityEngine.UI.ScrollRect: keeps its content, viewport, scrollbars and scrolling settings; there is no dragging.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        /// <summary>
        /// Here Elastic is 0 and Clamped is 1; Unity's enum starts with Unrestricted, so its
        /// numbers run one higher.
        /// </summary>
        public enum MovementType
        {
            Elastic,
            Clamped
        }

        /// <summary>
        /// Here AutoHideAndExpandViewport is 1; Unity has AutoHide between the two, making it 2.
        /// </summary>
        public enum ScrollbarVisibility
        {
            Permanent,
            AutoHideAndExpandViewport
        }

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1;
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public ScrollbarVisibility horizontalScrollbarVisibility { get; set; }
        public ScrollbarVisibility verticalScrollbarVisibility { get; set; }
        public float horizontalScrollbarSpacing { get; set; }
        public float verticalScrollbarSpacing { get; set; }
    }
}
