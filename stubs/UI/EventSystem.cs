// Stand-in for UnityEngine.EventSystems.EventSystem: marks the scene's input dispatcher; input comes from the host.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
    }
}
