// Stand-in for Unity's NavMeshAgent (namespace UnityEngine, as in the scripts' Unity 5 era): walks straight to the destination, no path finding.
namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        [SerializeField] private float _speed = 3.5f;
        private Vector3 _destination;
        private bool hasDestination;

        public float speed { get { return _speed; } set { _speed = value; } }

        public Vector3 destination
        {
            get { return hasDestination ? _destination : transform.position; }
            set
            {
                _destination = value;
                hasDestination = true;
            }
        }

        /// <summary>Moves speed * dt straight toward the destination and faces the way it walks.</summary>
        internal void Step(float dt)
        {
            if (!hasDestination || dt <= 0f)
            {
                return;
            }
            Vector3 position = transform.position;
            Vector3 to = _destination - position;
            float distance = to.magnitude;
            if (distance < 1e-5f)
            {
                return;
            }
            Vector3 direction = to / distance;
            transform.position = position + direction * Mathf.Min(_speed * dt, distance);
            Vector3 flat = new Vector3(direction.x, 0f, direction.z);
            if (flat.sqrMagnitude > 1e-8f)
            {
                transform.rotation = Quaternion.LookRotation(flat);
            }
        }
    }
}
