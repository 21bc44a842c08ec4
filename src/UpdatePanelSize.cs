using UnityEngine;

/// <summary>
/// Sets the panel's height to the sum of its active children's heights.
/// </summary>
public class UpdatePanelSize : MonoBehaviour
{
    public void SetTransform()
    {
        RectTransform rect = transform as RectTransform;
        float height = 0;
        foreach (Transform child in transform)
        {
            RectTransform childRect = child as RectTransform;
            if (childRect != null && child.gameObject.activeSelf)
                height += childRect.sizeDelta.y;
        }
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
    }
}
