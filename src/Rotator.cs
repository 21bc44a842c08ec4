using UnityEngine;

/// <summary>
/// Turns its transform by Rotate degrees a second in unscaled time, so it also spins while the game
/// is paused.
/// </summary>
public class Rotator : MonoBehaviour
{
    public Vector3 Rotate;

    private void Update()
    {
        transform.Rotate(Rotate * Time.unscaledDeltaTime);
    }
}
