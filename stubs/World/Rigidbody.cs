// Stand-in for Unity's Rigidbody: keeps its settings; nothing is simulated.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField] private bool _isKinematic;

        public bool isKinematic { get { return _isKinematic; } set { _isKinematic = value; } }
    }
}
