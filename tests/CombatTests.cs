/*
 * Drives combat in Level2 through the game's text commands and checks the results on the zombies,
 * the player, the weapons and the statistics singleton. Each test first calls Play. Play loads the
 * menu, writes the saved weapons, consumables and level data, loads Level2 and clicks through
 * dialogue until Police4 exists. Zombie and Hidden then look up spawned objects by name or
 * hierarchy path. The tests aim with "look" at a body-part path, fire with "click" and let game
 * time pass with "wait" before asserting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
    /// <summary>
    /// Starts Level2 from its beginning with the default weapons, these medkits and grenades and the
    /// fire button, past its first dialogue: its script then spawns Doctor1 to Police4.
    /// </summary>
    internal static Agent_Human Play(int medkits = 0, int grenades = 0, IAPid heavy = IAPid.defaultHeavyWeapon)
    {
        // The menu is loaded before the saved data below is written, and LoadLevel comes only
        // after all of it is set.
        Game.Menu();
        PlayerBinaryDataManager.WeaponsData.Medkits = medkits;
        PlayerBinaryDataManager.WeaponsData.Grenades = grenades;
        // With AutoFire off, the tests expect their shot and hit counts to come from their own
        // Fire clicks.
        PlayerBinaryDataManager.SettingsData.AutoFire = false;
        // A level record holding one default checkpoint replaces whatever an earlier test saved
        // for Level2, so the level starts from its beginning.
        var start = new LevelData();
        start.Checkpoints.Add(new LevelData.Checkpoint());
        PlayerBinaryDataManager.SetLevelData("Level2", start);
        PlayerBinaryDataManager.WeaponsData.LightWeapon = IAPid.defaultLightWeapon.ToString();
        PlayerBinaryDataManager.WeaponsData.HeavyWeapon = heavy.ToString();
        Levels_Manager.GetInstance().LoadLevel("Level2");
        // At most six dialogue confirmations are clicked, stopping as soon as Police4 exists; the
        // assertion after the loop fails the test if it still does not.
        for (int i = 0; i < 6 && Game.Find("Police4") == null; i++)
        {
            Game.Do("click DialogueOK");
        }
        Assert.NotNull(Game.Find("Police4"));
        // The player's Agent_Human sits on the main camera object.
        return Camera.main.GetComponent<Agent_Human>();
    }

    internal static AI_Agent_Enemy Zombie(string name)
    {
        // Game.Find returns null when no active object has this name, so GetComponent then throws
        // a NullReferenceException.
        return Game.Find(name).GetComponent<AI_Agent_Enemy>();
    }

    internal static bool Hidden(string part)
    {
        // A part counts as hidden once its local X scale drops below 0.001; only the X axis is
        // checked.
        return Game.Find(part).transform.localScale.x < 0.001f;
    }

    [Fact]
    public void C1_PartsDealTheirDamageAndCountTheirShots()
    {
        var player = Play();
        var stats = StatisticsManager.GetInstance();
        var doctor = Zombie("Doctor1");
        // The expected leg damage is three times the weapon's BaseDamage: with a BaseDamage of 5,
        // Doctor1 goes from 27 to 12.
        Assert.Equal(27, doctor.Health);
        Game.Do("look Doctor1/Hips/LeftLeg");
        Game.Do("click Fire");
        Assert.Equal(27 - 3 * player.CurrentWeapon.BaseDamage, doctor.Health);
        Assert.Equal(1, stats.LegShots);
        Game.Do("look Doctor1/Hips/Head");
        Game.Do("click Fire");
        // The head shot must leave health at exactly 0, not below it.
        Assert.Equal(0, doctor.Health);
        Assert.Equal(1, stats.HeadShots);
    }

    [Fact]
    public void C2_AKilledZombieIsCountedEarnsXPAndGoesBackToItsPool()
    {
        Play();
        var stats = StatisticsManager.GetInstance();
        var worker = Zombie("Worker2");
        Game.Do("look Worker2/Hips/Head");
        Game.Do("click Fire");
        Assert.Equal(1, stats.Kills);
        // One kill must give exactly one KillXP of gained XP.
        Assert.Equal(StatisticsManager.KillXP, stats.GetXPGained());
        // Right after the kill, SpawnPoint2's Spawned list is already empty while the zombie
        // object is still active. It is deactivated only after about two more seconds of game
        // time.
        Assert.Empty(Game.Find("SpawnPoint2").GetComponent<SpawnPoint>().Spawned);
        Assert.True(worker.gameObject.activeSelf);
        Game.Do("wait 2");
        Assert.False(worker.gameObject.activeSelf);
    }

    [Fact]
    public void C3_ABystanderLuresAZombieThatEatsIt()
    {
        Play();
        var bystander = Game.Find("Bystander").GetComponent<AI_Agent_Neutral>();
        var doctor = Zombie("Doctor1");
        // After 4.5 seconds Doctor1 must have no combat target and be in the Eat state on the
        // bystander's root bone. One more second must leave the bystander dead with its
        // NavMeshAgent disabled.
        Game.Do("wait 4.5");
        Assert.Null(doctor.CurrentTarget);
        Assert.Equal(bystander.root_bone, doctor.EatTarget);
        Assert.Equal(NewAI.AIUnitState.Eat, doctor.GetUnit().State);
        Game.Do("wait 1");
        Assert.Equal(0, bystander.Health);
        Assert.False(bystander.GetComponent<NavMeshAgent>().enabled);
    }

    [Fact]
    public void C4_TheRespawnerSpawnsByTypeAndMobsAndDespawnsAll()
    {
        Play();
        Assert.True(Zombie("Doctor1").isDoctor);
        Assert.True(Zombie("Police4").isPolice);
        // Single throws if SpawnPoint3 holds none or more than one spawned zombie, so this also
        // checks the count.
        Assert.Equal(Zombie("Office3"), Game.Find("SpawnPoint3").GetComponent<SpawnPoint>().Spawned.Single());
        var respawner = Dispather.GetInstance().Respawner;
        // With Mob set, spawning for 0.2 seconds must leave exactly MobSize zombies across every
        // SpawnPoint under SpawnArea. They are counted after StopSpawn.
        respawner.Mob = true;
        respawner.StartSpawn();
        Game.Do("wait 0.2");
        respawner.StopSpawn();
        var mob = Game.Find("SpawnArea").GetComponentsInChildren<SpawnPoint>().SelectMany(p => p.Spawned).ToList();
        Assert.Equal(RespawnManagerMain.GetInstance().MobSize, mob.Count);
        // FindObjectsOfType returns only active objects, so deactivated zombies do not count here.
        respawner.DespawnAll();
        Assert.Empty(Object.FindObjectsOfType<AI_Agent_Enemy>());
    }

    [Fact]
    public void C5_WeaponsSpendRoundsCountHitsReloadAndThrowGrenades()
    {
        var player = Play(grenades: 3);
        var stats = StatisticsManager.GetInstance();
        var gun = player.CurrentWeapon;
        Game.Do("look Office3/Hips/Spine");
        Game.Do("click Fire");
        // ClipSize is cast to int to compare with Clip. One shot must take one round from the clip
        // and show the new clip count in the on-screen "ClipSize" text.
        Assert.Equal((int)gun.ClipSize - 1, gun.Clip);
        Assert.Equal(gun.Clip.ToString(), UITests.Text("ClipSize"));
        Assert.Equal(1, stats.Shots);
        Assert.Equal(1, stats.Hits);
        Assert.Equal(27 - gun.BaseDamage, Zombie("Office3").Health);

        // A shot at Exit with one round left empties the clip without adding a hit. Two seconds
        // later the reload must refill the clip and take a full ClipSize from Ammo even though one
        // round was spent: Ammo 90 with ClipSize 30 becomes 60.
        gun.Clip = 1;
        int ammo = gun.Ammo;
        Game.Do("look Exit");
        Game.Do("click Fire");
        Assert.Equal(0, gun.Clip);
        Assert.Equal(1, stats.Hits);
        Game.Do("wait 2");
        Assert.Equal((int)gun.ClipSize, gun.Clip);
        Assert.Equal(ammo - (int)gun.ClipSize, gun.Ammo);

        // Throwing the grenade lowers the count at once, but Worker2 keeps its 27 health until 1.5
        // seconds later. By then it must be dead with its left arm hidden.
        Game.Do("wait 4");
        Game.Do("look Worker2/Hips/Spine");
        Game.Do("click Grenade");
        Assert.Equal(2, PlayerBinaryDataManager.WeaponsData.Grenades);
        Assert.Equal(27, Zombie("Worker2").Health);
        Game.Do("wait 1.5");
        Assert.Equal(0, Zombie("Worker2").Health);
        Assert.True(Hidden("Worker2/Hips/LeftArm"));
    }

    [Fact]
    public void C5_TheSwitchButtonMakesTheNextSlotCurrent()
    {
        // The AK-47 goes into slot 1. One SwitchWeapon click makes it current and shows its Ammo;
        // a second click makes slot 0 current again.
        var player = Play(heavy: IAPid.weapon_ar_ak47);
        var heavy = player.WeaponSlots[1].SlotWeapon;
        Game.Do("click SwitchWeapon");
        Assert.Equal(heavy.Ammo.ToString(), UITests.Text("Ammo"));
        Game.Do("look Office3/Hips/Spine");
        Game.Do("click Fire");
        Assert.Equal((int)heavy.ClipSize - 1, heavy.Clip);
        Assert.Equal(27 - heavy.BaseDamage, Zombie("Office3").Health);
        Game.Do("click SwitchWeapon");
        Assert.Same(player.WeaponSlots[0].SlotWeapon, player.CurrentWeapon);
    }

    [Fact]
    public void C6_EffectsArePlacedAndReturnedAfterTheirTime()
    {
        Play();
        // 3.5 seconds of play with no shot must produce no Blood object. The reference is kept
        // because Game.Find cannot find the blood once it is deactivated.
        Game.Do("wait 3.5");
        Assert.Null(Game.Find("Blood"));
        Game.Do("look Police4/Hips/Spine");
        Game.Do("click Fire");
        var blood = Game.Find("Blood");
        // The blood must appear within 0.5 units of the spine that was hit, and it must be
        // inactive 3.5 seconds later.
        Assert.True(Vector3.Distance(blood.transform.position, Game.Find("Police4/Hips/Spine").transform.position) < 0.5f);
        Game.Do("wait 3.5");
        Assert.False(blood.activeSelf);
    }

    [Fact]
    public void C7_ZombiesWalkToThePlayerAndBite()
    {
        var player = Play();
        var stats = StatisticsManager.GetInstance();
        var office = Zombie("Office3");
        // Office3 must close more than one unit of distance in one second. It is then moved to (0,
        // 0, 1), and 1.5 seconds later one or two bites are expected at 5 health each: two bites
        // leave 90 of 100.
        float before = Vector3.Distance(office.transform.position, player.transform.position);
        Game.Do("wait 1");
        Assert.True(Vector3.Distance(office.transform.position, player.transform.position) < before - 1f);
        Assert.Equal(0, stats.Bites);
        office.transform.position = new Vector3(0, 0, 1);
        Game.Do("wait 1.5");
        Assert.InRange(stats.Bites, 1, 2);
        Assert.Equal(100 - 5 * stats.Bites, player.Health);
    }
}
