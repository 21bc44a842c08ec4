// Stand-in for UnityEngine.UI.HorizontalLayoutGroup: children in a row.
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
