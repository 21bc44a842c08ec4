// Stand-in for UnityEngine.UI.GraphicRaycaster: marks a canvas whose graphics take clicks; clicks come from the host.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
