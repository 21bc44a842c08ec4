/*
 * An on-screen stick. Its input, Horizontal and Vertical from -1 to 1, is set by the touch layer.
 * While enabled, a Movement stick walks the player along the camera's view on the ground, and a
 * Look stick turns the camera, scaled by the saved sensitivity.
 */
using UnityEngine;

public class Joystick : MonoBehaviour
{
    public enum JoystickType
    {
        Movement,
        Look
    }

    public JoystickType ControllerType;

    public float Horizontal;
    public float Vertical;

    /// <summary>
    /// Metres a second for Movement, degrees a second for Look.
    /// </summary>
    public float Speed = 3f;

    void Update()
    {
        Transform cam = Camera.main.transform;
        if (ControllerType == JoystickType.Movement)
        {
            Vector3 forward = cam.forward;
            Vector3 right = cam.right;
            forward.y = 0;
            right.y = 0;
            Vector3 motion = (forward.normalized * Vertical + right.normalized * Horizontal) * Speed * Time.deltaTime;
            Singleton<LoadGameplayComponent>.GetInstance().PlayerGO.GetComponent<CharacterController>().Move(motion);
        }
        else
        {
            float turn = Speed * PlayerBinaryDataManager.SettingsData.SensitivityLevel * Time.deltaTime;
            cam.Rotate(0, Horizontal * turn, 0, Space.World);
            cam.Rotate(-Vertical * turn, 0, 0, Space.Self);
        }
    }
}
