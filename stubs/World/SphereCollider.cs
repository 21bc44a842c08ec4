// Stand-in for Unity's SphereCollider: a sphere, taken as its bounding box.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 _center = Vector3.zero;
        [SerializeField] private float _radius = 0.5f;

        internal override Bounds LocalBox()
        {
            return new Bounds(_center, Vector3.one * (_radius * 2f));
        }
    }
}
