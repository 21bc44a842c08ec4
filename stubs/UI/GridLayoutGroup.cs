// Stand-in for UnityEngine.UI.GridLayoutGroup: keeps the cell size, start axis and column constraint.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public enum Constraint
        {
            Flexible,
            FixedColumnCount
        }

        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Axis startAxis { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
    }
}
