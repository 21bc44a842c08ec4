/*
 * Serves as the base for the hit zones of one zombie: Init finds the owning enemy agent and adds a
 * kinematic rigidbody, and OnEnable restores the part's scale and waits for the agent's AI id.
 * GetShootOff decides whether a hit tears the part off. Pelvis and projectile weapons never do,
 * and sniper and melee weapons always do. Otherwise a chance is set per part and weapon class,
 * scaled again per class and rolled against 0 to 100, or the part comes off when damage exceeds
 * four times the agent's remaining health. The achievement flags are static, so every damager
 * shares them.
 */
using System.Collections;
using UnityEngine;

public abstract class Zombie_Damager : MonoBehaviour
{
    //Мозг для взаимодействия с пулями и каллбеками
    protected static bool achiev_Head_Shot;
    protected AI_Agent_Enemy Agent;
    protected Agent_Human Player;
    protected int AIUnitId;
    protected Vector3 ScaleCache;
    /// <summary>
    /// This value is kept between calls, so a part and weapon class pair that sets no new value
    /// rolls against the last one, which is 0 at first.
    /// </summary>
    protected int ShootOffChanse;

    /// <summary>
    /// Scale used to hide a part while its object stays active; OnEnable puts back ScaleCache.
    /// </summary>
    protected Vector3 Epsilon = new Vector3(0.00001f, 0.00001f, 0.00001f);

    public abstract void Hit(int damage);

    public abstract void BlowIt();

    //взрывоопасность
    public abstract void Explosion(Vector3 position);

    protected static bool achiev_Break_It;

    public void Init()
    {
        // The search includes inactive parents, and indexing [0] throws if no AI_Agent_Enemy lies
        // above this zone.
        Agent = transform.GetComponentsInParent<AI_Agent_Enemy>(true)[0];
        ScaleCache = Vector3.one;
        Rigidbody rb = gameObject.AddComponent<Rigidbody>();
        // Kinematic, so gravity and forces do not move the body.
        rb.isKinematic = true;
    }

    private void OnEnable()
    {
        if (Camera.main != null)
            Player = Camera.main.GetComponent<Agent_Human>();
        // Before Init runs, ScaleCache holds the default zero vector rather than one.
        transform.localScale = ScaleCache;
        if (isActiveAndEnabled)
            StartCoroutine(GetAIid());
    }

//запуск корутины
    private IEnumerator GetAIid()
    {
        // Checks once per frame until the agent exists and has a non-negative id.
        while (Agent == null || Agent.NewAIid < 0)
            yield return null;
        AIUnitId = Agent.NewAIid;
    }

//взятие выбивания
    protected bool GetShootOff(int damage, Zombie_Damager damager)
    {
//если игрок не равен 0 то 
        if (Player != null)
        {
            //выбивание
            if (damager is Zombie_Pelvis) return false;
            //тип оружии равен снаряду то не взоываем
            if (Player.CurrentWeapon.WeaponClass == Weapon.WeaponClassType.Projectile)
                return false;

            //если тип оружия равен снайперу или рукопашке взрываем
            if (Player.CurrentWeapon.WeaponClass == Weapon.WeaponClassType.SniperRifle ||
                Player.CurrentWeapon.WeaponClass == Weapon.WeaponClassType.Melee) return true;

            if (damager is Zombie_Arm)
            {
                switch (Player.CurrentWeapon.WeaponClass)
                {
                    // Example, arm with an assault rifle: 60 here is doubled below to 120, so any
                    // roll below 120 passes. With a shotgun, 15 times 1 stays 15.
                    case Weapon.WeaponClassType.AssaultRifle: ShootOffChanse = 60;
                        break;
                    case Weapon.WeaponClassType.Shotgun: ShootOffChanse = 15;
                        break;
                    case Weapon.WeaponClassType.Mashinegun: return true;
                    case Weapon.WeaponClassType.SMG: ShootOffChanse = 5;
                        break;
                    case Weapon.WeaponClassType.Pistol: 
                        ShootOffChanse = 10;
                        // Caliber squared over 100, cast down and at least 1: caliber 9 gives
                        // 0.81, so 1; caliber 15 gives 2.25, so 2 and 20 before the second scaling
                        // below.
                        ShootOffChanse *= Mathf.Max((int) (Player.CurrentWeapon.Caliber*Player.CurrentWeapon.Caliber/100.0f),1);
                        break;
                }
            }

            if (damager is Zombie_Leg)
            {
                switch (Player.CurrentWeapon.WeaponClass)
                {
                    case Weapon.WeaponClassType.AssaultRifle: ShootOffChanse = 45;
                        break;
                    case Weapon.WeaponClassType.Shotgun: ShootOffChanse = 10;
                        break;
                    case Weapon.WeaponClassType.Mashinegun: return true;
                    case Weapon.WeaponClassType.SMG: ShootOffChanse = 5;
                        break;
                    case Weapon.WeaponClassType.Pistol:
                        ShootOffChanse = 5;
                        ShootOffChanse *= Mathf.Max((int)(Player.CurrentWeapon.Caliber * Player.CurrentWeapon.Caliber / 100.0f), 1);
                        break;
                }
            }

            if (damager is Zombie_Body)
            {
                switch (Player.CurrentWeapon.WeaponClass)
                {
                    case Weapon.WeaponClassType.AssaultRifle: ShootOffChanse = 5;
                        break;
                    case Weapon.WeaponClassType.Shotgun: ShootOffChanse = 25;
                        break;
                    // Body with a Mashinegun: 60 is tripled below to 180.
                    case Weapon.WeaponClassType.Mashinegun: ShootOffChanse = 60;
                        break;
                    case Weapon.WeaponClassType.SMG: return false;
                    case Weapon.WeaponClassType.Pistol: return false;
                }
            }

            if (damager is Zombie_Head)
            {
                switch (Player.CurrentWeapon.WeaponClass)
                {
                    // Head with an assault rifle: 10 is doubled to 20; with an SMG, 10 becomes 2
                    // below.
                    case Weapon.WeaponClassType.AssaultRifle: ShootOffChanse = 10;
                        break;
                    case Weapon.WeaponClassType.Shotgun: return true;
                    case Weapon.WeaponClassType.Mashinegun: return true;
                    case Weapon.WeaponClassType.SMG: ShootOffChanse = 10;
                        break;
                    case Weapon.WeaponClassType.Pistol:
                        ShootOffChanse = 5;
                        ShootOffChanse *= Mathf.Max((int)(Player.CurrentWeapon.Caliber * Player.CurrentWeapon.Caliber / 100.0f), 1);
                        break;
                }
            }
        }

        // Class multiplier on the base chance. Pistol scales by caliber again, so caliber 20 on an
        // arm goes 40 to 160, which always succeeds. SMG uses integer division, so 5 / 4 = 1.
        // Without a player only the damage rule below decides.
        if (Player != null)
        switch (Player.CurrentWeapon.WeaponClass)
        {
            case Weapon.WeaponClassType.AssaultRifle:
                ShootOffChanse *= 2;
                break;
            case Weapon.WeaponClassType.Shotgun:
                ShootOffChanse *= 1;
                break;
            case Weapon.WeaponClassType.Mashinegun:
                ShootOffChanse *= 3;
                break;
            case Weapon.WeaponClassType.SMG:
                ShootOffChanse = ShootOffChanse / 4;
                break;
            case Weapon.WeaponClassType.Pistol:
                ShootOffChanse *= Mathf.Max((int)(Player.CurrentWeapon.Caliber * Player.CurrentWeapon.Caliber / 100.0f), 1);
                break;
            case Weapon.WeaponClassType.SniperRifle:
                return true;
            case Weapon.WeaponClassType.Melee:
                return true;
            case Weapon.WeaponClassType.Projectile:
                return false;
        }

        // The second test amounts to damage greater than four times health: health 25 needs damage
        // 101, since 101 - 75 = 26 > 25. Zombie_Leg passes tripled damage.
        return Utils.RandomRange(0, 100) < ShootOffChanse || damage - Agent.Health * 3 > Agent.Health;
    }
}
