// J19: aircraft and air drops, called from their buttons in the test battle that the store's trial opens (three standing
// enemy tanks 150 to 250 ahead of the player), and the maps' healing point.
using System.Linq;
using UnityEngine;
using Xunit;

public class AirTests
{
    static Player TestBattle(string name)
    {
        var player = Run.Start(name);
        PlayerPrefs.SetString("NATION_NAME", "USA");
        player.Wait(1f);
        player.Run("click Store");
        player.Wait(1f);
        player.Run("click Trial");
        player.Run("click ConfirmTestMode");
        player.Wait(5f);
        return player;
    }

    static TankData Target(string name) { return GameObject.Find(name + "(Clone)").GetComponent<TankInstaller>().MainBody.GetComponent<TankData>(); }
    static TankData Me() { return GamePlay_Manager.Instance.Player.GetComponent<TankData>(); }
    static int AircraftOnRadar() { return UIRadar_Engine.Instance.FightersPack.Cast<Transform>().Count(t => t.gameObject.activeInHierarchy); }

    /// <summary>The dive bombers go where the camera looks (the enemy 200 ahead), shown on the radar, and bomb the enemy
    /// there; the bombs hurt either side, but only within 20 of where they fall.</summary>
    [Fact]
    public void DiveBombersBombTheEnemyTheCameraLooksAt()
    {
        var player = TestBattle("air-dive");
        var there = Target("TestTarget1");
        float health = there.Health;
        player.Run("drag TouchScreen 0 15");
        player.Wait(1f);
        Assert.Equal("", player.Run("click DiveBomberButton"));
        player.Wait(1f);
        Assert.Equal(3, AircraftOnRadar());
        player.Wait(3f);
        Assert.True(there.Health < health);
        Assert.Equal(Me().MaxHealth, Me().Health);
    }

    /// <summary>The repair plane drops two crates where the camera looks (45 ahead); they come down on parachutes and
    /// wait on the ground; driving over them heals 300 each, and each crate goes once it has healed.</summary>
    [Fact]
    public void RepairDropHealsThePlayerWhoDrivesOverTheCrates()
    {
        var player = TestBattle("air-repair");
        var me = Me();
        me.TakeDamage(700, Vector3.forward);
        Assert.Equal(500, me.Health);
        Assert.Equal("", player.Run("click RepairDropButton"));
        player.Wait(7f);
        var crates = Object.FindObjectsOfType<RepairCore_Engine>();
        Assert.Equal(2, crates.Length);
        Assert.All(crates, c => Assert.InRange(c.transform.position.y, 0f, 1f));
        Assert.Equal(500, me.Health);

        player.Run("press Joystick");
        player.Run("drag Joystick 0 100");
        player.Wait(4f);
        Assert.Equal(1100, me.Health);
        Assert.Empty(Object.FindObjectsOfType<RepairCore_Engine>());
    }

    /// <summary>The healing point by the allies' base mends the allies inside it (10 to 20 a second), not an enemy beside
    /// them, and stops once the tank leaves it.</summary>
    [Fact]
    public void HealingPointMendsOnlyTheAlliesInsideIt()
    {
        var player = CaptureVictoryTests.Battle("air-healing", 2, "EASY");
        GameObject.Find("AllyRocketLauncher").SetActive(false);   // it would fire at the enemy by the base
        foreach (var ally in Object.FindObjectsOfType<AI_Weapon_Engine>().Where(w => w.CompareTag("ally"))) ally.ViewDistance = 0;   // so would the allies' tanks
        var me = Me();
        var allyBase = Object.FindObjectOfType<VictoryPoint_Manager>().AllyBase_Capture_Point.transform.position;
        var between = Vector3.Lerp(me.transform.position, allyBase, 0.5f);
        var enemy = Assets.Standing("enemyStanding", null, "enemy", new Vector3(between.x, Assets.TankHeight, between.z));
        enemy.MainBody.GetComponent<AI_Weapon_Engine>().ViewDistance = 0;
        enemy.gameObject.SetActive(true);
        var foe = enemy.MainBody.GetComponent<TankData>();
        player.Wait(0.5f);
        me.TakeDamage(300, Vector3.forward);
        foe.TakeDamage(300, Vector3.forward);
        float mine = me.Health, its = foe.Health;
        player.Wait(2f);
        Assert.InRange(me.Health - mine, 10f * 2, 20f * 3);
        Assert.Equal(its, foe.Health);

        me.transform.position = new Vector3(0, Assets.TankHeight, 0);
        player.Wait(0.5f);
        mine = me.Health;
        player.Wait(2f);
        Assert.Equal(mine, me.Health);
        Assert.False(me.SeftRepairing);
    }
}
