using UnityEngine;

/// <summary>
/// A group of spawn points: its own are the SpawnPoints among its children.
/// </summary>
public class SpawnArea : MonoBehaviour
{
    public SpawnPoint GetRandomPoint()
    {
        SpawnPoint[] points = GetComponentsInChildren<SpawnPoint>();
        if (points.Length == 0)
            return null;
        return points[Utils.RandomRange(0, points.Length - 1)];
    }
}
