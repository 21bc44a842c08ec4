// Stand-in for Unity's NavMeshObstacle: keeps its settings; agents here do not avoid it.
namespace UnityEngine
{
    public class NavMeshObstacle : Behaviour
    {
        [SerializeField] private bool _carving;

        public bool carving { get { return _carving; } set { _carving = value; } }
    }
}
