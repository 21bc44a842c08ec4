/*
 * Medkit weapon whose ammo is the persisted medkit count and whose firing heals the owning human
 * instead of shooting. Fire checks the count, FireNow consumes one medkit and heals through
 * AnimateStatAmmo, then ends the fire. The reload and clip hooks do nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class Weapon_Medkit : Weapon
{
    private Agent_Human Player;

    public override int Ammo
    {
        get { return PlayerBinaryDataManager.WeaponsData.Medkits; }
        // Every assignment, including each decrement, saves the binary prefs and notifies
        // listeners.
        set
        {
            PlayerBinaryDataManager.WeaponsData.Medkits = value;
            PlayerBinaryDataManager.SaveBinaryPrefs();

            if (onAmmoChanged != null)
                onAmmoChanged();
        }
    }

    protected override void Init()
    {
        Player = Player ?? GetComponentInParent<Agent_Human>();
        // For the medkit, BaseDamage is the amount healed.
        BaseDamage = 100;
    }

    public override void CalculateWeaponParameters()
    {
    }

    protected override void ReloadAnimation()
    {
    }

    protected override void Fire()
    {
        if (Ammo > 0)
            FireNow();
    }

    protected override void FireNow()
    {
        AnimateStatAmmo();
        EndFire();
    }

    protected override void LoadAmmoIntoClip(int count, int AmmoDecrement)
    {
    }

    protected override void ReloadIfEmpty()
    {
    }

    protected override void AnimateStatAmmo()
    {
        Debug.Log("Medkit Use");
        // The medkit is consumed before the heal; this method does not check the count, Fire does.
        Ammo--;

        if (Player == null)
            Init();

        Camera.main.SendMessage("PlaySound", "Medkit_use");

        // At or above full health, each use adds 20 with no upper cap, so 100 becomes 120, then
        // 140. Below it, 40 plus 100 is clamped to a BaseHealth of 100.
        if (Player.Health >= Player.BaseHealth)
        {
            Debug.Log("Overheal");
            Player.Health += 20;
            Singleton<MessageBox>.GetInstance().ShowMessage(Singleton<LocalizationManager>.GetInstance().Localize("<Overheal>"), MessageBox.MessageType.Info, 2,0.3f);
        }
        else
        {
            Debug.Log("Heal");
            Player.Health = Mathf.Clamp(Player.Health + BaseDamage, 0, Player.BaseHealth);
            Debug.Log(Player.Health);
        }

        PlayerBinaryDataManager.UpdateUI.Invoke();
    }

    protected override void OnAmmoCollected()
    {
        PlayerBinaryDataManager.UpdateUI.Invoke();
    }
}
