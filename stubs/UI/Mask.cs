// Stand-in for UnityEngine.UI.Mask: clips its children to its graphic; keeps whether that graphic shows.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Mask : UIBehaviour
    {
        public bool showMaskGraphic { get; set; } = true;
    }
}
