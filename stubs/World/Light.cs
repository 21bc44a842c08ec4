// Stand-in for Unity's Light: a Behaviour that can be switched, lighting nothing.
namespace UnityEngine
{
    public class Light : Behaviour
    {
    }
}
