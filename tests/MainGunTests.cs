// The main gun, its shells and the damage they deal, in the test battle that the store's trial opens (three
// standing enemy tanks ahead of the player).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainGunTests
{
    /// <summary>A first start with the given SPEC stock, then the trial of the current tank: the test battle, waited
    /// for from its start.</summary>
    static Player TestBattle(string name, int spec, float wait)
    {
        var player = Run.Start(name);
        PlayerPrefs.SetString("NATION_NAME", "USA");
        SaveLoadSystem.SaveSPEC(spec);
        player.Wait(1f);
        player.Run("click Store");
        player.Wait(1f);
        player.Run("click Trial");
        player.Run("click ConfirmTestMode");
        while (SceneManager.GetActiveScene().buildIndex != Scenes.TestMode) player.Wait(0.1f);
        player.Wait(wait);
        return player;
    }

    static TankData Target(string name) { return GameObject.Find(name + "(Clone)").GetComponent<TankInstaller>().MainBody.GetComponent<TankData>(); }
    static string Shown(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    /// <summary>Lifts the view onto the tank straight ahead, loads SPEC and fires, a reload apart, until the tank is
    /// destroyed: a SPEC shell deals 1.5 to 2 times the gun's damage (320), so one or two shots. The test battle
    /// replaces its destroyed tanks every 10 s from its start, so the first shot goes just after the check at 10 s and
    /// the wreck is seen before the one at 20 s.</summary>
    [Fact]
    public void PlayersShotsDestroyAnEnemyTankCountedInTheRecord()
    {
        var player = TestBattle("main-gun", 30, 9f);
        var target = Target("TestTarget1");
        Assert.Equal("", player.Run("drag TouchScreen 0 15"));
        player.Wait(1.1f);
        Assert.Equal("198m", Shown("Distance"));
        Assert.Equal("", player.Run("click APDS"));
        Assert.Equal("", player.Run("click SPEC"));
        int shots = 0;
        while (!target.Destroyed && shots < 2)
        {
            if (shots++ > 0) player.Wait(6.5f);
            Assert.Equal("", player.Run("press Fire"));
            Assert.Equal("", player.Run("release Fire"));
            player.Wait(0.5f);
        }

        Assert.True(target.Destroyed);
        Assert.Equal(shots, CombatRecord_System.GetShotMake());
        Assert.Equal(shots, CombatRecord_System.GetShotHit());
        Assert.Equal(1, CombatRecord_System.GetDestroyed());
        Assert.Equal(target.MaxHealth - target.Health, CombatRecord_System.GetDamdeal(), 2);
        Assert.Equal(30 - shots, SaveLoadSystem.LoadSPEC());
        Assert.Equal((30 - shots).ToString(), Shown("SPECCount"));
        // The wreck (2 s on): its hull no longer hit, off the enemy list.
        for (int i = 0; i < 30 && target.GetComponent<BoxCollider>().enabled; i++) player.Wait(0.1f);
        Assert.False(target.GetComponent<BoxCollider>().enabled);
        Assert.DoesNotContain(target.transform, CombatManager_System.EnemyTransList);
    }

    /// <summary>Two minutes into the battle: the reload after the SPEC shot still takes its 6.5 s (and one 0.1 s step
    /// more, as the count of tenths ends just above zero).</summary>
    [Fact]
    public void SpecShotsSpendTheSavedStockThenTheGunFallsBackToApds()
    {
        var player = TestBattle("spec-stock", 1, 120f);
        var weapon = UnityEngine.Object.FindObjectOfType<GamePlay_Manager>().Player.GetComponent<Weapon_AS_Engine>();
        player.Run("click APDS");
        player.Run("click SPEC");
        player.Run("press Fire");
        player.Run("release Fire");
        Assert.Equal(0, SaveLoadSystem.LoadSPEC());
        Assert.Equal("0", Shown("SPECCount"));
        Assert.Equal(ShellType.SPEC, weapon.shelltype);

        player.Wait(6.6f);
        Assert.Equal(GunState.Ready, weapon.state);
        player.Run("press Fire");
        player.Run("release Fire");
        Assert.Equal(ShellType.APDS, weapon.shelltype);
        Assert.Equal(0, SaveLoadSystem.LoadSPEC());
        Assert.Equal(2, CombatRecord_System.GetShotMake());
    }

    /// <summary>Volleys of ten player APDS shells (damage 10, penetration 200) from 5 m at the turret front plate of
    /// the tank ahead, made 100 thick: every shell goes through the plate that faces the gun; turned 88 degrees, the
    /// plate throws nearly all of them off; five at the rear plate from behind, as thick, go through for double damage;
    /// through a cover smoke their damage is halved. A shell that bounces counts as a hit and deals nothing.</summary>
    [Fact]
    public void ShellsPenetrateByThicknessAndSlopeRearsTakeDoubleAndSmokeHalvesThem()
    {
        var player = TestBattle("penetration", 30, 1f);
        var target = Target("TestTarget1");
        Amor_Engine Plate(string name) { return UnityEngine.Object.FindObjectsOfType<Amor_Engine>().Single(a => a.tankdata == target && a.name == name); }
        var plate = Plate("TurretArmorsFront");
        plate.Thickness = Plate("TurretArmorsRear").Thickness = 100;
        var gun = new GameObject("TestGun").transform;
        gun.position = plate.transform.position - Vector3.forward * 5;
        var rearGun = new GameObject("TestRearGun").transform;
        rearGun.position = Plate("TurretArmorsRear").transform.position + Vector3.forward * 5;
        rearGun.eulerAngles = new Vector3(0, 180, 0);
        float Volley(Transform from, int count)
        {
            float before = target.Health;
            for (int i = 0; i < count; i++) Assets.Amunation.ShootAPDS(from, 10, 200, true, "ally", 50);
            player.Wait(0.5f);
            return before - target.Health;
        }

        // 200 / 100 = 2: each shell deals 12 (the most) times 0.8 to 1.2.
        Assert.InRange(Volley(gun, 10), 96f, 144f);
        plate.transform.Rotate(0, 88, 0);
        // 2 * cos 88 = 0.07: a shell that does go through deals 8 times 0.8 to 1.2.
        Assert.True(Volley(gun, 10) < 64f);
        plate.transform.Rotate(0, -88, 0);
        Assert.InRange(Volley(rearGun, 5), 96f, 144f);
        Assets.Amunation.ShootCoverSmoke(gun.position);
        Assert.InRange(Volley(gun, 10), 48f, 72f);

        Assert.Equal(35, CombatRecord_System.GetShotHit());
        Assert.Equal(target.MaxHealth - target.Health, CombatRecord_System.GetDamdeal(), 2);
    }

    /// <summary>The player's HE shell (range 10, damage 500: 30 to 40 % of it at the blast), fired from 20 m at the gun's
    /// speed, and a barrage shell (range 10, damage 150), dropped from 1 m, burst on the ground beside the tank ahead:
    /// the nearer the blast, the more damage; out of range, none. The record takes each hit once.</summary>
    [Fact]
    public void SplashFallsOffWithDistanceFromTheBlast()
    {
        var player = TestBattle("splash", 30, 1f);
        var target = Target("TestTarget1");
        var gun = new GameObject("TestGun").transform;
        float Blast(float x, bool barrage)
        {
            float before = target.Health;
            var ground = new Vector3(target.transform.position.x + x, 0, target.transform.position.z);
            gun.position = ground + new Vector3(0, 3, -20);
            gun.LookAt(ground);
            if (barrage) Assets.Amunation.ShootHEBarrage(ground + Vector3.up, gun.rotation, 150, 10);
            else Assets.Amunation.ShootHE(gun, 500, 10, AIType.Enemy, true, 1500);
            player.Wait(1f);
            return before - target.Health;
        }

        float near = Blast(3, false), far = Blast(8, false);
        Assert.True(near > far && far > 0, near + " " + far);
        Assert.Equal(0, Blast(12, false));
        near = Blast(3, true);
        far = Blast(8, true);
        Assert.True(near > far && far > 0, near + " " + far);
        Assert.Equal(0, Blast(14, true));
        Assert.Equal(target.MaxHealth - target.Health, CombatRecord_System.GetDamdeal(), 2);
    }

    /// <summary>An HE shell in flight gathers no thrust while the battle is paused (the pause menu nearly stops time, not the
    /// frames): after the pause it flies on as before it.</summary>
    [Fact]
    public void HEShellGathersNoThrustWhileTheBattleIsPaused()
    {
        var player = TestBattle("he-pause", 30, 1f);
        var gun = new GameObject("TestGun").transform;
        gun.position = new Vector3(0, 50, -300);
        gun.eulerAngles = new Vector3(0, 180, 0);
        Assets.Amunation.ShootHE(gun, 500, 10, AIType.Enemy, true, 50);
        player.Wait(0.1f);
        var shell = GameObject.Find("HE(Clone)").GetComponent<Rigidbody>();
        float speed = shell.velocity.magnitude;
        Assert.Equal("", player.Run("click PauseButton"));
        player.Wait(0.0002f);
        Assert.Equal("", player.Run("click Resume"));
        player.Wait(0.1f);
        Assert.InRange(shell.velocity.magnitude, speed, 3 * speed);
    }
}
