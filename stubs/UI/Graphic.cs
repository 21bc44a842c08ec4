// Stand-in for UnityEngine.UI.Graphic: a UI element's colour, material and raycast flag; there is no drawing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
    }
}
