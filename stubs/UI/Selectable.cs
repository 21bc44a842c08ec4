// Stand-in for UnityEngine.UI.Selectable: the interactable flag and the look of a control's states.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            None,
            ColorTint
        }

        public bool interactable { get; set; } = true;
        public Transition transition { get; set; } = Transition.ColorTint;
        public ColorBlock colors { get; set; }
    }

    public struct ColorBlock
    {
    }
}
