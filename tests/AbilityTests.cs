// The player's own-tank abilities, in the test battle that the store's trial of each tank opens (three standing enemy
// tanks ahead). Each button calls Tank_Weapon_Controler's handler, which starts the ability's engine only while its
// Ability_countdown is Prepared; the engine fills the countdown and recovers it.
using System.Linq;
using UnityEngine;
using Xunit;

public class AbilityTests
{
    /// <summary>A first start, then the trial of the given tank from the store, until the HUD shows.</summary>
    static Player Trial(string name, string tank)
    {
        var player = Run.Start(name);
        PlayerPrefs.SetString("NATION_NAME", "USA");
        player.Wait(1f);
        player.Run("click Store");
        player.Wait(1f);
        player.Run("click ViewTank_" + tank);
        player.Run("click Trial");
        player.Run("click ConfirmTestMode");
        player.Wait(5f);
        return player;
    }

    static T Own<T>() where T : Component { return Object.FindObjectOfType<GamePlay_Manager>().Player.GetComponent<T>(); }
    static TankInstaller Target(string name) { return GameObject.Find(name + "(Clone)").GetComponent<TankInstaller>(); }
    const Ability_countdown.WeaponState Prepared = Ability_countdown.WeaponState.Prepared;

    /// <summary>Self repair (M1A1): the tank stops and says so, takes double damage meanwhile, heals a quarter of its
    /// health after the countdown, and the button is Prepared again.</summary>
    [Fact]
    public void SelfRepairHealsAfterItsCountdownAndComesBackPrepared()
    {
        var player = Trial("ability-repair", "m1a1abrams");
        var td = Own<TankData>();
        var cd = Own<Tank_Weapon_Controler>().selfrepaircd;
        td.TakeDamage(600, Vector3.forward);
        player.Screen();
        Assert.Equal("", player.Run("click SelfRepairButton"));
        Assert.Contains("Annouce: Stopped and repairing !", player.Screen());
        player.Wait(1.5f);
        Assert.Equal(Ability_countdown.WeaponState.Processing, cd.state);
        Assert.True(td._DisableMovementProc);
        td.TakeDamage(100, Vector3.forward);
        Assert.Equal(400f, td.Health);
        player.Wait(5f);
        Assert.Equal(700f, td.Health);
        Assert.Equal(Prepared, cd.state);
        Assert.Equal(0f, cd.CountdownImage.fillAmount);
    }

    /// <summary>T-90: the medic kit appears with engine damage and clears it for 10 repair coins; rapid combat and heavy
    /// defensive multiply the reload, engine power and turret speed once (a second click while Processing does nothing)
    /// and divide them back when they end.</summary>
    [Fact]
    public void MedicKitRapidCombatAndHeavyDefensiveChangeTheTankUntilTheyEnd()
    {
        var player = Trial("ability-t90", "t90");
        var td = Own<TankData>();
        var aim = Own<Tank_Weapon_Controler>();
        var weapon = Own<Weapon_AS_Engine>();
        var move = Own<Tank_Movement_Controler>();
        int repair = CombatRecord_System.GetCoinRepair();
        td.DamageTheEngine(8);
        player.Wait(0.5f);
        Assert.Equal("", player.Run("click MedicKit"));
        player.Wait(0.5f);
        Assert.False(td._DisableMovementProc);
        Assert.False(move.DisableMovement);
        Assert.Null(GameObject.Find("MedicKit"));
        Assert.Equal(repair - 10, CombatRecord_System.GetCoinRepair());

        float reload = weapon.ReloadTime, power = move.EnginePower, turn = aim.TurretRotateSpeed;
        player.Run("click RapidCombatButton");
        player.Run("click HeavyDefensiveButton");
        player.Wait(0.3f);
        player.Run("click RapidCombatButton");
        player.Run("click HeavyDefensiveButton");
        Assert.Equal(reload * 0.25f, weapon.ReloadTime);
        Assert.Equal(power * 1.5f, move.EnginePower);
        Assert.Equal(turn * 2, aim.TurretRotateSpeed);
        Assert.True(td._DisableMovementProc);
        player.Wait(12f);
        Assert.Equal(new[] { reload, power, turn }, new[] { weapon.ReloadTime, move.EnginePower, aim.TurretRotateSpeed });
        Assert.Equal(new[] { Prepared, Prepared }, new[] { aim.rapidcombatcd.state, aim.heavydefensivecd.state });
        Assert.False(td._DisableMovementProc);
    }

    /// <summary>Challenger 2: crush drives the tank at double speed into the tank ahead and wrecks it, then ends; the
    /// invincible area keeps the allies near from damage, but not one gone from the ally list by disappear, which makes
    /// the tank see-through until a shot; a shot before it turned see-through leaves the tank as it was.</summary>
    [Fact]
    public void CrushInvincibleAreaAndDisappear()
    {
        var player = Trial("ability-challenger", "challenger2");
        var td = Own<TankData>();
        var aim = Own<Tank_Weapon_Controler>();
        var move = Own<Tank_Movement_Controler>();
        var body = Own<Transform>().Find("Body").GetComponent<MeshRenderer>();
        var skin = body.material;
        float speed = move.MaxSpeed;
        var target = Target("TestTarget1");
        target.transform.position = new Vector3(0, 0, -80);
        player.Run("click CrushButton");
        player.Wait(0.5f);
        Assert.Equal(speed * 2, move.MaxSpeed);
        player.Wait(3f);
        Assert.True(target.MainBody.GetComponent<TankData>().Destroyed);
        Assert.Equal(speed, move.MaxSpeed);
        Assert.Equal(Prepared, aim.crushcd.state);

        player.Run("click InvincibleButton");
        td.TakeDamage(100, Vector3.forward);
        Assert.Equal(td.MaxHealth, td.Health);
        player.Run("click DisappearButton");
        player.Wait(2f);
        Assert.DoesNotContain(Own<Transform>(), CombatManager_System.AllyTransList);
        Assert.Equal("Transparent", body.material.name);
        player.Wait(1f);
        Assert.False(td.Invincible);
        player.Run("press Fire");
        player.Run("release Fire");
        Assert.Equal(skin, body.material);

        player.Run("click DisappearButton");
        player.Wait(0.5f);
        player.Run("press Fire");
        player.Run("release Fire");
        Assert.Equal(new[] { Own<Transform>() }, CombatManager_System.AllyTransList.ToArray());
        Assert.Equal(speed, move.MaxSpeed, 3);
        Assert.Equal(skin, body.material);
    }

    /// <summary>The smoke launcher throws its grenades ahead, where they make cover smoke; the scope switches to the zoom
    /// camera, hides the machine gun and narrows to a locked target, and goes back.</summary>
    [Fact]
    public void SmokeLandsAheadAndTheScopeZoomsOnTheLockedTarget()
    {
        var player = Trial("ability-smoke-scope", "m1a1abrams");
        var aim = Own<Tank_Weapon_Controler>();
        float z = Own<Transform>().position.z;
        player.Run("click SmokeButton");
        player.Wait(4f);
        var smokes = Object.FindObjectsOfType<SmokeCover_Engine>().Select(s => s.transform.position.z - z).ToArray();
        Assert.Equal(8, smokes.Length);
        Assert.All(smokes, d => Assert.InRange(d, 15f, 60f));

        player.Run("click Scope");
        aim.LockedTarget = Target("TestTarget1").MainBody.gameObject;
        player.Wait(1f);
        Assert.Equal(aim.ZoomCamera, Camera.main);
        Assert.False(((MeshRenderer)Build.Get(aim, "MachineGunRender")).enabled);
        Assert.InRange(aim.ZoomCamera.fieldOfView, 5f, 15f);
        player.Run("click ScopeOff");
        Assert.Equal("Main Camera", Camera.main.name);
        Assert.True(((MeshRenderer)Build.Get(aim, "MachineGunRender")).enabled);
    }
}
