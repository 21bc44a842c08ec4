// Stand-in for Unity's CapsuleCollider: an upright capsule, taken as its bounding box.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 _center = Vector3.zero;
        [SerializeField] private float _radius = 0.5f;
        [SerializeField] private float _height = 2f;

        public Vector3 center { get { return _center; } set { _center = value; } }
        public float radius { get { return _radius; } set { _radius = value; } }
        public float height { get { return _height; } set { _height = value; } }

        /// <summary>
        /// Always Y-aligned here; Unity's direction property, which picks the axis, is absent.
        /// </summary>
        internal override Bounds LocalBox()
        {
            return CapsuleBox(_center, _radius, _height);
        }
    }
}
