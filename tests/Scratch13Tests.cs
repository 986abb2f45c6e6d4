using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class Scratch13Tests
{
    readonly ITestOutputHelper o;
    public Scratch13Tests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Explore() { }
    static string Tank = "challenger2";
    [Fact]
    public void Explore2()
    {
        var player = Run.Start("scratch13");
        PlayerPrefs.SetString("NATION_NAME", "USA");
        PlayerPrefs.SetString("TEST_CURRENT_TANK", Tank);
        player.Wait(1f);
        SaveLoadSystem.SaveSceneLoadDB(Scenes.TestMode);
        SceneManager.LoadScene(Scenes.Loader);
        player.Wait(2f);
        o.WriteLine("scene " + SceneManager.GetActiveScene().name + " t=" + Time.time);
        var aim = UnityEngine.Object.FindObjectOfType<Tank_Weapon_Controler>();
        var move = aim.GetComponent<Tank_Movement_Controler>();
        for (int i = 0; i < 12; i++) { player.Wait(0.5f); o.WriteLine(Time.time + " hud " + (GameObject.Find("CrushButton") != null) + " pos " + aim.transform.position); }
        foreach (var t in UnityEngine.Object.FindObjectsOfType<TankData>()) o.WriteLine(t.transform.parent.name + " " + t.tag + " " + t.transform.position + " " + t.Health);
        var mat = aim.transform.Find("Body").GetComponent<MeshRenderer>();
        o.WriteLine("allies " + CombatManager_System.AllyTransList.Count + " speed " + move.MaxSpeed + " mat " + mat.material);
        o.WriteLine(player.Run("click DisappearButton"));
        player.Wait(0.5f);
        aim.ShootMainGun(); aim.ShootMainGunStop();
        player.Wait(0.5f);
        o.WriteLine("allies " + CombatManager_System.AllyTransList.Count + " speed " + move.MaxSpeed + " mat " + mat.material + " active " + aim.Disappear_Ability.activeSelf);
    }
}
