// Stand-in for Unity's CharacterController: a capsule moved by Move, with no collision response.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        [SerializeField] private Vector3 _center = Vector3.zero;
        [SerializeField] private float _radius = 0.5f;
        [SerializeField] private float _height = 2f;

        public Vector3 center { get { return _center; } set { _center = value; } }
        public float height { get { return _height; } set { _height = value; } }

        /// <summary>Moves the transform by motion; nothing stops it.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            return CollisionFlags.None;
        }

        internal override Bounds LocalBox()
        {
            return CapsuleBox(_center, _radius, _height);
        }
    }

    public enum CollisionFlags
    {
        None = 0
    }
}
