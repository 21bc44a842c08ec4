// Stand-in for Unity's RaycastHit: what a ray struck.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        /// <summary>The collider struck; null where the ray met the floor plane.</summary>
        public Collider collider { get; internal set; }
    }
}
