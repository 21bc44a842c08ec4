// Stand-in for Unity's PhysicMaterial: a named surface asset.
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public PhysicMaterial(string name)
        {
            this.name = name;
        }
    }
}
