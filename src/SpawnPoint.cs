using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A place where enemies appear; Spawned holds the living ones that came out of it.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
    public List<AI_Agent_Enemy> Spawned = new List<AI_Agent_Enemy>();
}
