// Stand-in for Unity's SphereCollider: a sphere, taken as its bounding box.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 _center = Vector3.zero;
        [SerializeField] private float _radius = 0.5f;

        public Vector3 center { get { return _center; } set { _center = value; } }
        public float radius { get { return _radius; } set { _radius = value; } }

        internal override Bounds LocalBox()
        {
            return new Bounds(_center, Vector3.one * (_radius * 2f));
        }
    }
}
