// Stand-in for Unity's LightProbes: a baked lighting asset, no data.
namespace UnityEngine
{
    public class LightProbes : Object
    {
    }
}
