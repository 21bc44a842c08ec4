// Stand-in for Unity's BoxCollider: a box by center and size.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 _center = Vector3.zero;
        [SerializeField] private Vector3 _size = Vector3.one;

        public Vector3 center { get { return _center; } set { _center = value; } }
        public Vector3 size { get { return _size; } set { _size = value; } }

        internal override Bounds LocalBox()
        {
            return new Bounds(_center, _size);
        }
    }
}
