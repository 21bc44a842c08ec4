// Stand-in for UnityEngine.EventSystems.StandaloneInputModule: kept on the EventSystem; input comes from the host.
namespace UnityEngine.EventSystems
{
    public class StandaloneInputModule : UIBehaviour
    {
    }
}
