// Stand-in for UnityEngine.UI.VerticalLayoutGroup: children in a column.
namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
