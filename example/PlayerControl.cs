using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's hands: steers the movement joystick toward an object and turns the camera to one.
/// </summary>
public static class PlayerControl
{
    const int MaxFrames = 1800;

    /// <summary>
    /// Pushes the movement stick toward the named active object, a frame at a time, until the player
    /// touches its collider (or stands at it), then runs two more frames so that its trigger fires.
    /// </summary>
    public static string Walk(string name)
    {
        var target = Find(name);
        var player = Singleton<LoadGameplayComponent>.GetInstance().PlayerGO.GetComponent<CharacterController>();
        var stick = UnityEngine.Object.FindObjectsOfType<Joystick>().First(j => j.ControllerType == Joystick.JoystickType.Movement);
        if (!stick.isActiveAndEnabled || Time.timeScale == 0)
        {
            return "cannot walk now: moving is off or the game is paused";
        }
        var collider = target.GetComponent<Collider>();
        int frames = 0;
        for (; frames < MaxFrames; frames++)
        {
            Vector3 way = target.transform.position - player.transform.position;
            way.y = 0;
            if (way.magnitude < 0.2f || (collider != null && collider.enabled && collider.bounds.Intersects(player.bounds))) break;
            if (!stick.isActiveAndEnabled || Time.timeScale == 0) break;
            Transform cam = Camera.main.transform;
            Vector3 forward = cam.forward, right = cam.right;
            forward.y = 0;
            right.y = 0;
            way = way.normalized;
            stick.Vertical = Vector3.Dot(way, forward.normalized);
            stick.Horizontal = Vector3.Dot(way, right.normalized);
            EngineLoop.Frame();
        }
        stick.Vertical = 0;
        stick.Horizontal = 0;
        EngineLoop.Run(2);
        return (frames < MaxFrames ? "stopped by " : "did not reach ") + name + " after " + frames + " frames";
    }

    /// <summary>
    /// Turns the player's camera to the named active object.
    /// </summary>
    public static void Look(string name)
    {
        var target = Find(name);
        Transform cam = Camera.main.transform;
        cam.rotation = Quaternion.LookRotation(target.transform.position - cam.position);
    }

    static GameObject Find(string name)
    {
        var target = GameObject.Find(name);
        if (target == null) throw new ArgumentException("no active object named " + name);
        return target;
    }
}
