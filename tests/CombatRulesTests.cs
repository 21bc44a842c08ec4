/*
 * Checks combat rules in a running level set up by CombatTests.Play: which hits take a zombie part
 * off, what losing legs does, death and reuse of a pooled zombie, a bystander luring zombies,
 * clearing effects on the results screen, medkits, ammo pickups and the player's death. Each test
 * drives the scene through Game.Do commands such as look, click and wait, finds objects by path
 * with Game.Find, and checks components, statistics and saved player data. The ShotOff helper sets
 * the player's current weapon class and caliber before every hit, because the tests show the
 * outcome changes with that weapon.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class CombatRulesTests
{
    /// <summary>
    /// Hits a part as a shot of that weapon class and caliber does; true when the part came off.
    /// </summary>
    static bool ShotOff(Agent_Human player, string part, Weapon.WeaponClassType type, float caliber, int damage = 1)
    {
        // Both values are set before Hit, since the hit is judged by the player's current weapon
        // at that moment.
        player.CurrentWeapon.WeaponClass = type;
        player.CurrentWeapon.Caliber = caliber;
        Game.Find(part).GetComponent<Zombie_Damager>().Hit(damage);
        return CombatTests.Hidden(part);
    }

    [Fact]
    public void GetShootOffByWeaponClassCaliberAndDamage()
    {
        var p = CombatTests.Play();
        Assert.False(ShotOff(p, "Doctor1/Hips/LeftArm", Weapon.WeaponClassType.Projectile, 64));
        Assert.True(ShotOff(p, "Doctor1/Hips/RightArm", Weapon.WeaponClassType.SniperRifle, 7));
        Assert.True(ShotOff(p, "Doctor1/Hips/LeftLeg", Weapon.WeaponClassType.Melee, 0));
        Assert.True(ShotOff(p, "Worker2/Hips/LeftArm", Weapon.WeaponClassType.Mashinegun, 7));
        Assert.True(ShotOff(p, "Worker2/Hips/Head", Weapon.WeaponClassType.Shotgun, 18));
        // 60 % on an arm, doubled for assault rifles; a pistol's 10 % times (20 * 20 / 100) twice.
        Assert.True(ShotOff(p, "Office3/Hips/RightArm", Weapon.WeaponClassType.AssaultRifle, 5.56f));
        // A caliber of 20 gives a factor of 20 * 20 / 100 = 4, so 10 % × 4 × 4 = 160 %; with the
        // assault rifle's 60 % × 2 = 120 % above, both chances are past certain and neither assert
        // depends on a roll.
        Assert.True(ShotOff(p, "Office3/Hips/LeftArm", Weapon.WeaponClassType.Pistol, 20));
        // An SMG's 10 % on a head is quartered, but damage above four times the health decides.
        Assert.True(ShotOff(p, "Police4/Hips/Head", Weapon.WeaponClassType.SMG, 9, 27 * 4 + 1));
    }

    [Fact]
    public void TheLastLegStaysUnlessItMayGoAndACrawlerHitUnlocksStayAway()
    {
        var p = CombatTests.Play();
        var doctor = CombatTests.Zombie("Doctor1").GetUnit();
        var worker = CombatTests.Zombie("Worker2").GetUnit();
        // Doctor1 may not lose its second leg and Worker2 may, so the same machine gun hits below
        // end differently.
        doctor.CanShootSecondLeg = false;
        worker.CanShootSecondLeg = true;
        Assert.True(ShotOff(p, "Doctor1/Hips/LeftLeg", Weapon.WeaponClassType.Mashinegun, 7));
        Assert.False(ShotOff(p, "Doctor1/Hips/RightLeg", Weapon.WeaponClassType.Mashinegun, 7));
        Assert.Equal(1, doctor.LegsCount);
        Assert.True(ShotOff(p, "Worker2/Hips/LeftLeg", Weapon.WeaponClassType.Mashinegun, 7));
        Assert.True(ShotOff(p, "Worker2/Hips/RightLeg", Weapon.WeaponClassType.Mashinegun, 7));
        Assert.Equal(0, worker.LegsCount);
        // The short wait gives the game time to apply the state change before it is read.
        Game.Do("wait 0.1");
        Assert.Equal(NewAI.AIUnitState.Crawl, doctor.State);

        // The achievement shows only as a line written to Console.Error, so the stream is swapped
        // for a StringWriter and restored in finally, even if the block throws.
        TextWriter error = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try
        {
            // Office3 still has both legs in this test, so only the hit on the crawling Doctor1
            // may unlock the achievement.
            CombatTests.Zombie("Office3").TakeDamage(1);
            CombatTests.Zombie("Doctor1").TakeDamage(1);
            // The loop polls for up to 50 × 20 ms = 1 s. The 100 ms after it gives a second,
            // unwanted line time to appear before Single counts the lines.
            for (int i = 0; i < 50 && !log.ToString().Contains("stay_away"); i++)
            {
                Thread.Sleep(20);
            }
            Thread.Sleep(100);
        }
        finally
        {
            Console.SetError(error);
        }
        Assert.Single(log.ToString().Split('\n'), line => line.Contains("achievement_stay_away"));
    }

    [Fact]
    public void DieRunsOncePerLifeAndAPooledZombieComesBackWhole()
    {
        var p = CombatTests.Play();
        var stats = StatisticsManager.GetInstance();
        var doctor = CombatTests.Zombie("Doctor1");
        ShotOff(p, "Doctor1/Hips/LeftLeg", Weapon.WeaponClassType.Mashinegun, 7);
        // The leg's Transform is taken now so that the same object can be checked after the
        // respawn.
        Transform leg = Game.Find("Doctor1/Hips/LeftLeg").transform;
        // A second Die and damage after death must not add kills; Kills stays 1.
        doctor.Die();
        doctor.Die();
        doctor.TakeDamage(5);
        Assert.Equal(1, stats.Kills);
        Game.Do("wait 2");
        Assert.False(doctor.gameObject.activeSelf);
        Assert.InRange(doctor.ZombieMaterials[0].GetFloat("_Value"), 0.9f, 1f);

        // Spawn reuses the inactive Doctor1 object itself, so its health, material value, leg
        // scale and leg count must all be back to their start values.
        Dispather.GetInstance().Respawner.Spawn(Game.Find("SpawnPoint1").GetComponent<SpawnPoint>(), "Doctor");
        Assert.True(doctor.gameObject.activeSelf);
        Assert.Equal(27, doctor.Health);
        Assert.Equal(0f, doctor.ZombieMaterials[0].GetFloat("_Value"));
        Assert.Equal(Vector3.one, leg.localScale);
        Assert.Equal(2, doctor.GetUnit().LegsCount);
        // The next life counts its own death, which brings Kills to 2.
        doctor.Die();
        Assert.Equal(2, stats.Kills);
    }

    [Fact]
    public void ABystanderLuresOnlyAnIdleLivingZombie()
    {
        CombatTests.Play();
        var bystander = Game.Find("Bystander").GetComponent<AI_Agent_Neutral>();
        AI_Agent_Enemy chasing = CombatTests.Zombie("Doctor1"), dead = CombatTests.Zombie("Worker2"), idle = CombatTests.Zombie("Office3");
        chasing.CurrentTarget = Camera.main.GetComponent<Agent_Human>();
        dead.Health = 0;
        foreach (var zombie in new[] { chasing, dead, idle })
        {
            // OnTriggerEnter is sent directly with each zombie's spine collider instead of moving
            // the zombies into range.
            bystander.SendMessage("OnTriggerEnter", Game.Find(zombie.name + "/Hips/Spine").GetComponent<Collider>());
        }
        Assert.Null(chasing.EatTarget);
        Assert.Null(dead.EatTarget);
        Assert.Equal(bystander.root_bone, idle.EatTarget);
        Assert.Equal(NewAI.AIUnitState.Eat, idle.GetUnit().State);
    }

    [Fact]
    public void TheResultsScreenPutsBackEveryEffectShown()
    {
        // One grenade is granted, so the Grenade click has something to throw.
        CombatTests.Play(grenades: 1);
        Game.Do("look Police4/Hips/Spine");
        Game.Do("click Fire");
        Game.Do("click Grenade");
        Game.Do("wait 1.6");
        Assert.NotNull(Game.Find("Blood"));
        Assert.NotNull(Game.Find("Explosion"));
        // Turning the Statistics object on removes the effects within the same call, with no wait.
        Game.Find("UI").GetComponent<UIManager>().Statistics.SetActive(true);
        Assert.Null(Game.Find("Explosion"));
        Assert.Null(Game.Find("Blood"));
    }

    [Fact]
    public void TheMedkitHealsUpToBaseHealthThenOverhealsAndSavesItsCount()
    {
        var player = CombatTests.Play(medkits: 2);
        // Health starts below base, so the first medkit only fills the gap. The second medkit,
        // used at full health, adds 20 on top.
        player.Health = 50;
        Game.Do("click Medkit");
        Assert.Equal(player.BaseHealth, player.Health);
        Assert.Equal(1, PlayerBinaryDataManager.WeaponsData.Medkits);
        Game.Do("wait 1");
        Game.Do("click Medkit");
        Assert.Equal(player.BaseHealth + 20, player.Health);
        // The saved WeaponsData string already holds the count of 0, so the count is saved as it
        // is used.
        Assert.Contains("\"Medkits\":0", PlayerPrefs.GetString("WeaponsData"));
        Game.Do("wait 1");
        // With no medkits left, the click changes neither health nor the count.
        Game.Do("click Medkit");
        Assert.Equal(player.BaseHealth + 20, player.Health);
        Assert.Equal(0, PlayerBinaryDataManager.WeaponsData.Medkits);
    }

    [Fact]
    public void CollectAmmoGoesByAmmoTypeAndInfiniteAmmoNeverRunsOut()
    {
        var player = CombatTests.Play();
        Weapon pistol = player.WeaponSlots[0].SlotWeapon, shotgun = player.WeaponSlots[1].SlotWeapon;
        int pistolAmmo = pistol.Ammo, shotgunAmmo = shotgun.Ammo;
        // Heavy ammo fills one clip of the shotgun and leaves the pistol alone. Grenade ammo adds
        // one grenade.
        player.CollectAmmo((int)Weapon.AmmoType.Heavy);
        player.CollectAmmo((int)Weapon.AmmoType.Grenade);
        Assert.Equal(pistolAmmo, pistol.Ammo);
        Assert.Equal(shotgunAmmo + (int)shotgun.ClipSize, shotgun.Ammo);
        Assert.Equal(1, PlayerBinaryDataManager.WeaponsData.Grenades);

        // With no collectable ammo type, the pistol counts as having endless ammo. After its last
        // round the reload fills the clip even though Ammo is 0.
        pistol.CollectableClipID = Weapon.AmmoType.None;
        pistol.Ammo = 0;
        pistol.Clip = 1;
        Game.Do("look Exit");
        Game.Do("click Fire");
        Game.Do("wait 2");
        Assert.Equal((int)pistol.ClipSize, pistol.Clip);
        Assert.Equal(0, pistol.Ammo);
    }

    [Fact]
    public void ThePlayerAtNoHealthFailsTheLevelOnce()
    {
        var player = CombatTests.Play();
        player.Health = 5;
        // The second bite lands at zero health. It still counts as a bite (Bites is 2), but the
        // level is failed only once, with a single GameOver object and every enemy removed.
        player.Bite(5);
        player.Bite(5);
        Game.Do("wait 0.1");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "<GameOver>");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<AI_Agent_Enemy>());
        Assert.Equal(2, StatisticsManager.GetInstance().Bites);
    }
}
