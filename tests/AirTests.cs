// Aircraft and air drops, called from their buttons in the test battle that the store's trial opens (three standing
// enemy tanks 150 to 250 ahead of the player), and the maps' healing point.
using System.Collections.Generic;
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

    /// <summary>With a pitch step that does not divide the 90 degrees of the dive (4), the last step passes level: the
    /// bombers still pull out level and circle, draining the cooldown bar.</summary>
    [Fact]
    public void DiveBombersPullOutWhenTheLastPitchStepPassesLevel()
    {
        var player = TestBattle("air-dive-pullout");
        var dive = Me().GetComponent<Tank_Weapon_Controler>().DiveBombing_Support;
        dive.BalanceSpeed = 4;
        player.Run("drag TouchScreen 0 15");
        player.Wait(1f);
        Assert.Equal("", player.Run("click DiveBomberButton"));
        player.Wait(4f);
        Assert.Equal(0f, Mathf.DeltaAngle(0, dive.transform.eulerAngles.x), 2);
        Assert.InRange(dive.abilitycd.CountdownImage.fillAmount, 0.1f, 0.99f);
    }

    /// <summary>The dive bombers' guns fire one round each FireSpeed (0.2 s), also across the switch to hunting targets
    /// when the bombs drop: no second firing loop runs beside the first.</summary>
    [Fact]
    public void DiveBombersGunsFireNoFasterThanTheirFireSpeed()
    {
        var player = TestBattle("air-dive-guns");
        var dive = Me().GetComponent<Tank_Weapon_Controler>().DiveBombing_Support;
        player.Run("drag TouchScreen 0 15");
        player.Wait(1f);
        Assert.Equal("", player.Run("click DiveBomberButton"));
        // A round stands at its gun's muzzle only in the frame it is fired; after it, it has flown on.
        var shots = dive.AutoMachineGun.Select(g => new List<float>()).ToArray();
        for (float t = 0; t < 4.5f; t += 0.02f)
        {
            player.Wait(0.02f);
            foreach (var round in Object.FindObjectsOfType<APDS_Engine_V2>().Where(r => r.name.StartsWith("FighterAP")))
                for (int g = 0; g < shots.Length; g++)
                    if (Vector3.Distance(round.transform.position, dive.AutoMachineGun[g].transform.position) < 4) shots[g].Add(Time.time);
        }
        // At most five rounds a second, and one more where a new burst starts at once.
        Assert.All(shots, s => Assert.True(s.Count > 10));
        Assert.All(shots, s => Assert.All(s, at => Assert.InRange(s.Count(t => t >= at && t < at + 1f), 1, 6)));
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
