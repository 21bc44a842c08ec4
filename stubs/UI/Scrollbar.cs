// Stand-in for UnityEngine.UI.Scrollbar: keeps its handle, direction and a value within [0, 1].
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        public enum Direction
        {
            LeftToRight,
            BottomToTop
        }

        [SerializeField] private float m_Value;

        public RectTransform handleRect { get; set; }
        public Direction direction { get; set; }

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }
}
