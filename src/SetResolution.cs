/*
 * On Awake, halves the resolution in full screen, so 1920x1080 becomes 960x540, and sets 4x MSAA.
 */
using UnityEngine;

public class SetResolution : MonoBehaviour
{
    void Awake()
    {
        Screen.SetResolution(Screen.width / 2, Screen.height / 2, true);
        QualitySettings.antiAliasing = 4;
    }
}
