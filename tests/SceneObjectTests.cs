// J23: the scenery of a battle map: the tree that falls when the player's tank drives into it, the parked vehicle that blows
// up when the player's shell hits it.
using UnityEngine;
using Xunit;

public class SceneObjectTests
{
    /// <summary>The first map by day, opened as MainMenu_Manager.EnterScene does, waited until the HUD shows.</summary>
    static Player Battle(string name)
    {
        var player = Run.Start(name);
        PlayerPrefs.SetString("NATION_NAME", "USA");
        player.Wait(1f);
        PlayerPrefs.SetString("ARCADE_TIMECONDITION", "DAY");
        PlayerPrefs.SetString("ARCADE_DIFFICULTY", "MEDIUM");
        Object.FindObjectOfType<MainMenu_Manager>().EnterScene(0);
        player.Wait(1f);
        for (int i = 0; i < 12 && !GamePlay_Manager.Instance.MainCanvas.activeSelf; i++) player.Wait(0.5f);
        return player;
    }

    /// <summary>A shot straight ahead blows up the vehicle parked on the gun's line; driving on knocks down the tree by the
    /// spawn, which tips over and goes.</summary>
    [Fact]
    public void AShellBlowsUpTheParkedVehicleAndTheTankFellsTheTree()
    {
        var player = Battle("scene-objects");
        var vehicle = GameObject.Find("ParkedVehicle");
        var explosion = vehicle.transform.GetChild(0).gameObject;
        var tree = GameObject.Find("Tree");
        Assert.False(explosion.activeSelf);

        player.Run("press Fire");
        player.Run("release Fire");
        for (int k = 0; k < 25; k++) { player.Wait(0.02f); var sh = GameObject.Find("APDS(Clone)"); System.IO.File.AppendAllText("/tmp/p18/dbg.txt", Time.time + " " + (sh ? sh.transform.position.ToString() + sh.activeInHierarchy : "none") + " tank " + GamePlay_Manager.Instance.Player.position + " " + GamePlay_Manager.Instance.Player.eulerAngles + " w " + GamePlay_Manager.Instance.Player.GetComponent<Weapon_AS_Engine>().shelltype + "\n"); }
        Assert.True(explosion.activeSelf);
        Assert.True(explosion.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(vehicle.GetComponent<BoxCollider>().enabled);

        player.Run("press Joystick");
        player.Run("drag Joystick 0 100");
        player.Wait(1.5f);
        Assert.False(tree.GetComponent<BoxCollider>().enabled);
        Assert.NotNull(tree.transform.parent);
        player.Run("release Joystick");
        player.Wait(1f);
        Assert.True(tree == null);
    }
}
