// Stand-in for Unity's Collider: enabled, trigger flag, surface material and an axis-aligned world box.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool _enabled = true;
        [SerializeField] private bool _isTrigger;
        [SerializeField] private PhysicMaterial _sharedMaterial;

        public bool enabled { get { return _enabled; } set { _enabled = value; } }
        public bool isTrigger { get { return _isTrigger; } set { _isTrigger = value; } }
        public PhysicMaterial sharedMaterial { get { return _sharedMaterial; } set { _sharedMaterial = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        /// <summary>The collider's box in world space: its local box turned and scaled by the transform.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBox();
                Transform t = transform;
                Vector3 s = t.lossyScale;
                Vector3 h = new Vector3(Mathf.Abs(local.extents.x * s.x), Mathf.Abs(local.extents.y * s.y), Mathf.Abs(local.extents.z * s.z));
                Quaternion r = t.rotation;
                Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
                Vector3 e = new Vector3(
                    Mathf.Abs(ax.x) * h.x + Mathf.Abs(ay.x) * h.y + Mathf.Abs(az.x) * h.z,
                    Mathf.Abs(ax.y) * h.x + Mathf.Abs(ay.y) * h.y + Mathf.Abs(az.y) * h.z,
                    Mathf.Abs(ax.z) * h.x + Mathf.Abs(ay.z) * h.y + Mathf.Abs(az.z) * h.z);
                return new Bounds(t.TransformPoint(local.center), e * 2f);
            }
        }

        /// <summary>The box in the collider's own space.</summary>
        internal virtual Bounds LocalBox()
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }

        /// <summary>The local box of an upright capsule.</summary>
        internal static Bounds CapsuleBox(Vector3 center, float radius, float height)
        {
            return new Bounds(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f));
        }
    }
}
