using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J22: the network player's tank on the UNET host stand-in, spawned in the test battle when NETWORK_HOST is set.</summary>
public class NetworkTankTests : IDisposable
{
    public NetworkTankTests() { Environment.SetEnvironmentVariable("NETWORK_HOST", "1"); }
    public void Dispose() { Environment.SetEnvironmentVariable("NETWORK_HOST", null); }

    /// <summary>A run whose first start is done; the profile is set up, then the test battle loads as the menu loads it.</summary>
    static Player Battle(string name, Action profile = null)
    {
        var player = Run.Start(name);
        PlayerPrefs.SetString("NATION_NAME", "USA");
        player.Wait(1f);
        profile?.Invoke();
        SaveLoadSystem.SaveSceneLoadDB(Scenes.TestMode);
        SceneManager.LoadScene(Scenes.Loader);
        player.Wait(2f);
        Assert.Equal(Scenes.TestMode, SceneManager.GetActiveScene().buildIndex);
        return player;
    }

    [Fact]
    public void TheHostsTankIsInstalledAimsFiresDiesAndRespawns()
    {
        var player = Battle("net-tank");
        player.Wait(6f);
        var td = UnityEngine.Object.FindObjectOfType<Net_TankData>();
        var spawn = GameObject.FindWithTag("spawnpos").transform;
        Assert.Equal(spawn.position.x, td.transform.position.x, 2);
        Assert.Equal(spawn.position.z, td.transform.position.z, 2);
        Assert.Equal(1200f, td.Health);

        // The view turned up onto the middle target: the tank locks it and turns its turret to it.
        Assert.Equal("", player.Run("drag TouchScreen 0 14"));
        player.Wait(1f);
        var aim = td.GetComponent<Net_Tank_Weapon_Controller>();
        Assert.Equal("TestTarget1(Clone)", aim.LockedTarget.transform.parent.parent.name);
        var turret = td.transform.Find("Body/Turret");
        var toTarget = aim.LockedTarget.transform.position - turret.position;
        Assert.InRange(Vector3.Angle(turret.forward, new Vector3(toTarget.x, 0, toTarget.z)), 0f, 1f);

        // One press, one shell: on the host the shot's ClientRpc runs here too and finds the gun no longer ready.
        Assert.Equal("", player.Run("press NetFire"));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<APDS_Engine_V2>(), s => s.name == "APDS(Clone)");
        Assert.Equal("", player.Run("release NetFire"));
        Assert.Equal(GunState.Reloading, td.GetComponent<Net_Weapon_AS_Engine>().state);

        td.TakeDamage(500, Vector3.forward);
        Assert.Equal(700f, td.Health);
        td.TakeDamage(800, Vector3.forward);
        player.Wait(0.5f);
        Assert.True(td.Destroyed);
        Assert.False(td.enabled);
        Assert.False(aim.enabled);
        Assert.True(td.rb.isKinematic);

        td.StartCoroutine(td.RespawnProc(spawn.position, spawn.eulerAngles));
        player.Wait(1f);
        Assert.False(td.Destroyed);
        Assert.Equal(1200f, td.Health);
        Assert.True(aim.enabled);
        Assert.False(td.rb.isKinematic);
    }

    [Fact]
    public void InstallTakesTheCurrentTankItsSavedEquipmentAndTheRankBonuses()
    {
        Battle("net-install", () =>
        {
            var profile = SaveLoadSystem.LoadProfileData();
            profile.CurrentTank = "t90";
            SaveLoadSystem.SaveProfileData(profile);
            var equip = SaveLoadSystem.LoadEquip();
            int i = equip.LoadOrCreate("t90");
            equip.MainGunID[i] = 1;
            equip.BodyFrontID[i] = 1;
            SaveLoadSystem.SaveEquip(equip);
            SaveLoadSystem.SaveMaxPoint(4000); // rank 3: reload -6%, maneuver +6%, protection +9%
        });
        var inst = UnityEngine.Object.FindObjectOfType<Net_TankInstaller>();
        var main = inst.MainBody;
        Assert.Equal(1199f, main.GetComponent<Net_TankData>().MaxHealth, 3);
        Assert.Equal(1199f, main.GetComponent<Net_TankData>().Health, 3);
        Assert.Equal(370, main.GetComponent<Net_Weapon_AS_Engine>().APDam);
        Assert.Equal(6.1f, main.GetComponent<Net_Weapon_AS_Engine>().ReloadTime, 3);
        Assert.Equal(2.12f, main.GetComponent<Net_Tank_Weapon_Controller>().TurretRotateSpeed, 3);
        Assert.Equal(15.9f, main.GetComponent<Tank_Movement_Controler>().FirstGearMaximumSpeed, 3);
        Assert.Equal(540f, inst.Armor_BodyFront[0].Thickness);
    }
}
