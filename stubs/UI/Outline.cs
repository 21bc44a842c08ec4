// Stand-in for UnityEngine.UI.Outline: a Shadow drawn on every side of a graphic.
namespace UnityEngine.UI
{
    public class Outline : Shadow
    {
    }
}
