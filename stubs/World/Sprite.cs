// Stand-in for Unity's Sprite: a named image asset, no pixels.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
