/// <summary>
/// Zombie spawning contract, implemented by RespawnManagerMain: single or mob spawns at points,
/// timed spawning, arena pace and despawning.
/// </summary>
public interface IRespawner
{
    bool Mob { get; set; }
    void Spawn(SpawnPoint point, string type);
    void SpawnMob(SpawnPoint point);
    void StartSpawn();
    void StopSpawn();
    void ArenaOn();
    void ArenaOff();
    void Despawn(AI_Agent_Enemy enemy);
    void DespawnAll();
}
