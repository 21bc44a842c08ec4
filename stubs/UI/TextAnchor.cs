// Stand-in for UnityEngine's TextAnchor and VerticalWrapMode text enums.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public enum VerticalWrapMode
    {
        Truncate
    }
}
