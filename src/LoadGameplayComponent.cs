/*
 * Equips the player when a level starts and then reports isLoaded, which the script and the
 * interaction targets wait for. The equipment comes from the level's last checkpoint when that
 * holds a saved player, otherwise from the saved weapons at full health. Weapons are cloned from
 * the prefabs under Resources "Weapons/<SKU>" and put under the main camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadGameplayComponent : Singleton<LoadGameplayComponent>, IDestroyable
{
    /// <summary>
    /// The player object with the CharacterController; the main camera sits under it.
    /// </summary>
    public GameObject PlayerGO;

    public bool isLoaded = false;

    private void InitOnAwake()
    {
        PlayerGO = PlayerGO ?? GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>
    /// Waits a frame so that the player has run its Init. Each weapon reads its data and fills
    /// its clip and ammo as it is cloned, so the checkpoint's figures are put back afterwards.
    /// </summary>
    private IEnumerator Start()
    {
        yield return null;
        Agent_Human player = Camera.main.GetComponent<Agent_Human>();
        List<LevelData.Checkpoint> c = PlayerBinaryDataManager.GetLevelData(Singleton<Levels_Manager>.GetInstance().currentLevel.ID).Checkpoints;
        LevelData.Checkpoint last = c[c.Count - 1];
        // The blank checkpoint of a new or cleared level holds no player: its health is 0.
        bool fromCheckpoint = last.Health > 0;

        player.WeaponSlots.Clear();
        player.WeaponSlots.Add(new Agent_Human.WeaponSlot(AddWeapon(player, fromCheckpoint ? last.LightWeapon.ToString() : PlayerBinaryDataManager.WeaponsData.LightWeapon)));
        player.WeaponSlots.Add(new Agent_Human.WeaponSlot(AddWeapon(player, fromCheckpoint ? last.HeavyWeapon.ToString() : PlayerBinaryDataManager.WeaponsData.HeavyWeapon)));
        player.HasExtraWeapon = fromCheckpoint && last.hasExtraWeapon;
        if (player.HasExtraWeapon)
        {
            player.WeaponSlots.Add(new Agent_Human.WeaponSlot(AddWeapon(player, last.ExtraWeapon.ToString())));
        }
        player.Medkit = AddWeapon(player, IAPid.defaultMedkit.ToString()) as Weapon_Medkit;
        player.Grenade = AddWeapon(player, IAPid.defaultGrenade.ToString());
        player.Flashlight = AddWeapon(player, IAPid.defaultFlashlight.ToString()) as Weapon_Flashlight;

        if (fromCheckpoint)
        {
            player.Health = last.Health;
            player.Flashlight.Clip = last.Batteries;
            player.WeaponSlots[0].SlotWeapon.Clip = last.LightWeaponAmmoInClip;
            player.WeaponSlots[1].SlotWeapon.Clip = last.HeavyWeaponAmmoInClip;
            player.WeaponSlots[1].SlotWeapon.Ammo = last.HeavyWeaponAmmo;
            if (player.HasExtraWeapon)
            {
                player.WeaponSlots[2].SlotWeapon.Clip = last.ExtraWeaponAmmoInClip;
                player.WeaponSlots[2].SlotWeapon.Ammo = last.ExtraWeaponAmmo;
            }
            player.Collected = last.CollectedItems;
        }
        else
        {
            player.Health = player.BaseHealth;
        }

        player.CurrentWeapon = player.WeaponSlots[0].SlotWeapon;

        Singleton<StatisticsManager>.GetInstance().ResetStatistics();
        PlayerBinaryDataManager.UpdateUI.Invoke();
        isLoaded = true;
    }

    /// <summary>
    /// A weapon's try lasts one level: it ends as the weapon is equipped.
    /// </summary>
    Weapon AddWeapon(Agent_Human player, string SKU)
    {
        SingletonShop<OfflineShop>.GetInstance().CleanupTrial(SKU);
        GameObject go = Instantiate(Resources.Load<GameObject>("Weapons/" + SKU));
        go.transform.SetParent(player.transform, false);
        return go.GetComponent<Weapon>();
    }
}
