// The scenery of a battle map: the tree that falls when the player's tank drives into it, the parked vehicle that blows
// up when the player's shell hits it; the player's health bar, whose colour follows its fill.
using UnityEngine;
using Xunit;

public class SceneObjectTests
{
    static Player Battle(string name) { return Run.Map0(name); }

    /// <summary>The tree or the parked vehicle by the player's spawn (the player starts at either end).</summary>
    static GameObject Near(string name)
    {
        var tankPosition = GamePlay_Manager.Instance.Player.position;
        foreach (var t in Object.FindObjectsOfType<Transform>())
            if (t.name == name && Vector3.Distance(t.position, tankPosition) < 40) return t.gameObject;
        return null;
    }

    /// <summary>A shot straight ahead blows up the vehicle parked on the gun's line; driving on knocks down the tree by the
    /// spawn, which tips over and goes.</summary>
    [Fact]
    public void AShellBlowsUpTheParkedVehicleAndTheTankFellsTheTree()
    {
        var player = Battle("scene-objects");
        var vehicle = Near("ParkedVehicle");
        var explosion = vehicle.transform.GetChild(0).gameObject;
        var tree = Near("Tree");
        Assert.False(explosion.activeSelf);

        player.Run("press Fire");
        player.Run("release Fire");
        player.Wait(0.5f);
        Assert.True(explosion.activeSelf);
        Assert.True(explosion.GetComponent<ParticleSystem>().isPlaying);

        player.Run("press Joystick");
        player.Run("drag Joystick 0 100");
        player.Wait(1.5f);
        Assert.NotNull(tree.transform.parent);
        player.Run("release Joystick");
        player.Wait(1f);
        Assert.True(tree == null);
    }

    /// <summary>The wreck takes no second explosion from a second shot, sinks from 10 s after the hit and is gone by 12 s;
    /// the tree takes no second hit (its box is off) while it falls, and goes though its steps pass 90 degrees.</summary>
    [Fact]
    public void AVehicleBlowsUpOnceAndSinksAwayATreeFallsOnce()
    {
        var player = Battle("scene-objects-once");
        var vehicle = Near("ParkedVehicle");
        var explosion = vehicle.transform.GetChild(0).GetComponent<ParticleSystem>();
        var tree = Near("Tree");
        tree.GetComponent<TreeFallingInteract_Engine>().FallSpeed = 7;
        player.Run("press Fire");
        player.Run("release Fire");
        player.Wait(0.5f);
        Assert.False(vehicle.GetComponent<BoxCollider>().enabled);
        explosion.Stop();
        float height = vehicle.transform.position.y;

        player.Run("press Joystick");
        player.Run("drag Joystick 0 100");
        for (int i = 0; i < 20 && !tree.transform.parent; i++) player.Wait(0.1f);
        Assert.NotNull(tree.transform.parent);
        Assert.False(tree.GetComponent<BoxCollider>().enabled);
        player.Run("release Joystick");

        player.Wait(6.5f);
        player.Run("press Fire");
        player.Run("release Fire");
        player.Wait(0.5f);
        Assert.False(explosion.isPlaying);
        Assert.Equal(height, vehicle.transform.position.y);
        player.Wait(5f);
        Assert.True(vehicle == null);
        Assert.True(tree == null);
    }

    /// <summary>The player's health bar turns yellow below 60 % of the tank's health and red below 30 % (away from the base,
    /// whose healing point would mend the tank, which takes double damage while it is being repaired).</summary>
    [Fact]
    public void TheHealthBarTurnsYellowThenRedAsTheTankLosesHealth()
    {
        var player = Battle("health-colour");
        var td = GamePlay_Manager.Instance.Player.GetComponent<TankData>();
        var fill = td.healthbar.FillImage;
        Assert.Equal(Color.green, fill.color);
        td.transform.position += new Vector3(0, 0, -Mathf.Sign(td.transform.position.z) * 150);
        player.Wait(0.5f);
        td.TakeDamage(td.MaxHealth * 0.5f, Vector3.forward);
        player.Wait(2f);
        Assert.Equal(Color.yellow, fill.color);
        td.TakeDamage(td.MaxHealth * 0.3f, Vector3.forward);
        player.Wait(2f);
        Assert.Equal(Color.red, fill.color);
    }
}
