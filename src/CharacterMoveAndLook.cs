/*
 * Camera moves the level script asks for: turning the player's camera to a point, at once or over
 * about a second, optionally back again, and shaking it. A turn steps the script when it is done.
 * While shaking, the camera is set each frame at a random offset within ShakeAmplitude of where it
 * was when the shake began.
 */
using System.Collections;
using UnityEngine;

public class CharacterMoveAndLook : Singleton<CharacterMoveAndLook>, IDestroyable
{
    public float ShakeAmplitude = 0.1f;

    private bool isShaking;
    private Vector3 ShakeOrigin;

    public void LookAt(Vector3 point, bool slow, bool andBack)
    {
        StartCoroutine(Look(point, slow, andBack));
    }

    IEnumerator Look(Vector3 point, bool slow, bool andBack)
    {
        Transform cam = Camera.main.transform;
        Quaternion from = cam.rotation;
        Quaternion to = Quaternion.LookRotation(point - cam.position);
        yield return Turn(cam, from, to, slow);
        if (andBack)
        {
            yield return new WaitForSeconds(1f);
            yield return Turn(cam, to, from, slow);
        }
        Singleton<ScriptEditor>.GetInstance().NextStep();
    }

    IEnumerator Turn(Transform cam, Quaternion from, Quaternion to, bool slow)
    {
        for (float t = 0; slow && t < 1; t += Time.deltaTime)
        {
            cam.rotation = Quaternion.Lerp(from, to, t);
            yield return null;
        }
        cam.rotation = to;
    }

    public void StartShake()
    {
        if (!isShaking)
            ShakeOrigin = Camera.main.transform.localPosition;
        isShaking = true;
    }

    public void StopShake()
    {
        if (isShaking)
            Camera.main.transform.localPosition = ShakeOrigin;
        isShaking = false;
    }

    void Update()
    {
        if (isShaking)
        {
            Camera.main.transform.localPosition = ShakeOrigin + new Vector3(Random.Range(-ShakeAmplitude, ShakeAmplitude), Random.Range(-ShakeAmplitude, ShakeAmplitude), Random.Range(-ShakeAmplitude, ShakeAmplitude));
        }
    }
}
