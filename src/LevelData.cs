using System;
using System.Collections.Generic;

/// <summary>
/// Saved progress of one level: its checkpoints (the last one is where the level resumes), stars
/// and completion.
/// </summary>
[Serializable]
public class LevelData
{
    /// <summary>
    /// The player's state at a checkpoint; CheckpointID -1 is the level's start.
    /// </summary>
    [Serializable]
    public class Checkpoint
    {
        public int CheckpointID = -1;
        public int Health;
        public int Batteries;
        public IAPid LightWeapon;
        public int LightWeaponAmmoInClip;
        public IAPid HeavyWeapon;
        public int HeavyWeaponAmmoInClip;
        public int HeavyWeaponAmmo;
        public bool hasExtraWeapon;
        public IAPid ExtraWeapon;
        public int ExtraWeaponAmmoInClip;
        public int ExtraWeaponAmmo;
        public List<string> CollectedItems = new List<string>();
    }

    public List<Checkpoint> Checkpoints = new List<Checkpoint>();
    public int Stars;
    public bool isCompleted;
}
