/*
 * The player: an AI_Agent on the main camera. It holds the weapon slots (light 0, heavy 1, an
 * extra weapon last), the medkit, the grenade and the flashlight, which LoadGameplayComponent
 * fills at the level's start. Bites lower its health, every health change refreshes the HUD, and
 * at zero health the level fails. It also plays the sounds other objects ask the camera for.
 */
using System.Collections.Generic;
using UnityEngine;

public class Agent_Human : AI_Agent
{
    [System.Serializable]
    public class WeaponSlot
    {
        public Weapon SlotWeapon;

        public WeaponSlot(Weapon SlotWeapon)
        {
            this.SlotWeapon = SlotWeapon;
        }
    }

    /// <summary>
    /// The weapon the HUD fires; its rounds show on the HUD's weapon panel while it is current.
    /// </summary>
    public Weapon CurrentWeapon
    {
        get { return _CurrentWeapon; }
        set
        {
            if (_CurrentWeapon != null)
                _CurrentWeapon.onAmmoChanged -= ShowAmmo;
            _CurrentWeapon = value;
            _CurrentWeapon.onAmmoChanged += ShowAmmo;
            ShowAmmo();
        }
    }

    public List<WeaponSlot> WeaponSlots = new List<WeaponSlot>();
    public bool HasExtraWeapon;

    public Weapon_Medkit Medkit;
    public Weapon Grenade;
    public Weapon_Flashlight Flashlight;

    /// <summary>
    /// Items picked up in this level; checkpoints save it with the rest of the player.
    /// </summary>
    public List<string> Collected = new List<string>();

    private Weapon _CurrentWeapon;
    private AudioSource Source;
    private bool isDead;

    public override void Init()
    {
        base.Init();
        AIType = _AI_Type.Human_AI;
        Source = gameObject.AddComponent<AudioSource>();
        OnHealthChanged += CheckHealth;
    }

    void CheckHealth()
    {
        PlayerBinaryDataManager.UpdateUI.Invoke();
        if (Health <= 0)
            Die();
    }

    /// <summary>
    /// A zombie's bite: counted in the run statistics, then taken as damage.
    /// </summary>
    public void Bite(int damage)
    {
        Singleton<StatisticsManager>.GetInstance().Bites++;
        TakeDamage(damage);
    }

    /// <summary>
    /// The level fails once, however many bites follow.
    /// </summary>
    public override void Die()
    {
        if (isDead)
            return;
        isDead = true;
        Singleton<RuntimeUIManager>.GetInstance().LevelFailed();
    }

    /// <summary>
    /// Makes the next slot's weapon current: light, heavy, the extra weapon when there is one, then
    /// light again.
    /// </summary>
    public void SwitchWeapon()
    {
        int current = WeaponSlots.FindIndex(slot => slot.SlotWeapon == CurrentWeapon);
        CurrentWeapon = WeaponSlots[(current + 1) % WeaponSlots.Count].SlotWeapon;
    }

    /// <summary>
    /// The HUD's weapon panel: rounds in the clip, the reserve, and how full the clip is (a weapon
    /// without a clip shows it full).
    /// </summary>
    void ShowAmmo()
    {
        UIData hud = FindObjectOfType<UIData>();
        if (hud == null)
            return;
        hud.ClipSize.text = CurrentWeapon.Clip.ToString();
        hud.Ammo.text = CurrentWeapon.Ammo.ToString();
        hud.Clip.value = CurrentWeapon.ClipSize > 0 ? CurrentWeapon.Clip / CurrentWeapon.ClipSize : 1;
    }

    /// <summary>
    /// type is the int of Weapon.AmmoType: 1 heavy ammo, -1 medkit, -2 battery, 9 grenade. Every
    /// weapon the player carries of that type gets one pickup.
    /// </summary>
    public void CollectAmmo(int type)
    {
        foreach (Weapon w in GetComponentsInChildren<Weapon>(true))
        {
            if ((int)w.CollectableClipID == type)
                w.CollectAmmo();
        }
    }

    /// <summary>
    /// Sent to the main camera by name; plays the loaded AudioClip of that name, if there is one.
    /// </summary>
    public void PlaySound(string name)
    {
        AudioClip clip = new List<AudioClip>(Resources.FindObjectsOfTypeAll<AudioClip>()).Find(query => query.name == name);
        if (clip != null)
            Source.PlayOneShot(clip);
    }

    /// <summary>
    /// Broadcast by the script's EndOfLevel: marks the level completed and opens the level-end
    /// window.
    /// </summary>
    public void LevelComplete()
    {
        Singleton<Levels_Manager>.GetInstance().CompleteLevel();
        Singleton<RuntimeUIManager>.GetInstance().LevelComplete();
    }
}
