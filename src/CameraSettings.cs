/*
 * Sets this camera to draw opaque objects front to back when it starts.
 */
using UnityEngine;

public class CameraSettings : MonoBehaviour
{
	void Start ()
	{
        Camera cam = GetComponent<Camera>();
        cam.opaqueSortMode = UnityEngine.Rendering.OpaqueSortMode.FrontToBack;
	}
}
