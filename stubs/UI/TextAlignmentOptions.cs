// Stand-in for TMPro's TextAlignmentOptions and TextOverflowModes enums.
namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft,
        Top,
        TopRight,
        MidlineLeft,
        Center,
        MidlineRight,
        BottomLeft,
        Bottom,
        BottomRight
    }

    public enum TextOverflowModes
    {
        Overflow,
        Truncate
    }
}
