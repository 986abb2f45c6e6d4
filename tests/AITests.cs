// The AI tanks of a battle drive their combat paths, choose their targets and fire; they go back to base on order.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AITests
{
    /// <summary>A run that opens the first map by day as MainMenu_Manager.EnterScene does; the first tanks spawn.</summary>
    static Player Battle(string name)
    {
        var player = Run.Start(name);
        PlayerPrefs.SetString("NATION_NAME", "USA");
        player.Wait(1f);
        SaveLoadSystem.SaveSceneLoadDB(Scenes.Maps[0, 0]);
        SceneManager.LoadScene(Scenes.Loader);
        player.Wait(1f);
        Assert.Equal(Scenes.Maps[0, 0], SceneManager.GetActiveScene().buildIndex);
        return player;
    }

    /// <summary>An AI tank of the battle's own prefab, set out off the lanes as CombatManager_System.CreateAI does: with a
    /// path it drives along it, else it stands and looks for no target.</summary>
    static AI_Move_Engine Tank(bool enemy, Vector3 at, params Vector3[] path)
    {
        var combat = Object.FindObjectOfType<CombatManager_System>();
        var tank = Object.Instantiate(enemy ? combat.EnemyAI : combat.AllyAI, at, Quaternion.identity).GetComponent<TankInstaller>();
        var move = tank.aimoveengine;
        if (path.Length > 0) move.ReceiveCombatPath(new CombatPath { Node = path });
        else
        {
            move.StateOfMovement = AI_Move_Engine.MovementOrder.None;
            move.StateOfSpeed = AI_Move_Engine.SpeedState.None;
            move.GetComponent<AI_Weapon_Engine>().ViewDistance = 0;
        }
        tank.gameObject.SetActive(true);
        return move;
    }

    [Fact]
    public void EnemyTanksDriveTheirPathAndHitThePlayersTank()
    {
        var player = Battle("ai-battle");
        var enemies = CombatManager_System.EnemyTransList.ToArray();
        Assert.NotEmpty(enemies);
        var spawns = enemies.Select(e => e.position).ToArray();
        // The player has driven to the middle, on the first enemy's lane.
        var tank = GamePlay_Manager.Instance.Player;
        tank.position = new Vector3(spawns[0].x, tank.position.y, 0);
        var td = tank.GetComponent<TankData>();
        for (int i = 0; i < 30 && td.Health == td.MaxHealth; i++) player.Wait(1f);

        Assert.True(td.Health < td.MaxHealth);
        for (int i = 0; i < enemies.Length; i++)
        {
            var move = enemies[i].GetComponent<AI_Move_Engine>();
            Assert.True(Vector3.Distance(spawns[i], enemies[i].position) > 80);
            Assert.Equal(spawns[i].x, enemies[i].position.x, 1);
            Assert.Equal(spawns[i].x, move.Destination.x, 1);
            Assert.True(Mathf.Abs(move.Destination.z) < Mathf.Abs(spawns[i].z) - 100);
        }
        Assert.Contains(enemies, e => e.GetComponent<AI_Weapon_Engine>().Target == tank);
    }

    /// <summary>An enemy tank takes the nearest tank of the other side within its view, passing over its own side.</summary>
    [Fact]
    public void TheTargetIsTheNearestOfTheOtherSideInView()
    {
        var player = Battle("ai-target");
        var enemy = Tank(true, new Vector3(500, 1, 0)).GetComponent<AI_Weapon_Engine>();
        enemy.ViewDistance = 200;
        Tank(true, new Vector3(500, 1, -30));
        var near = Tank(false, new Vector3(500, 1, -60));
        var far = Tank(false, new Vector3(500, 1, -150));
        player.Wait(2.5f);
        Assert.Same(near.transform, enemy.Target);

        near.transform.position = new Vector3(500, 1, -250);
        player.Wait(2f);
        Assert.Same(far.transform, enemy.Target);
    }

    /// <summary>A tank rolled on a side slope aims at an enemy just left of straight ahead (world yaw near 0): the turret's
    /// yaw reads just under 360 while the aim's reads just over 0, and it fires.</summary>
    [Fact]
    public void ATankOnASlopeFiresAtAnEnemyStraightAhead()
    {
        var player = Battle("ai-fire-ahead");
        var ally = Tank(false, new Vector3(500, 1, 0));
        ally.transform.rotation = Quaternion.Euler(0, 0, 20);
        ally.GetComponent<AI_Weapon_Engine>().ViewDistance = 200;
        Tank(true, new Vector3(499.8f, 1, 100));
        var gun = ally.GetComponent<Weapon_AS_Engine>();
        Run.Until(player, () => gun.state != GunState.Ready, 5f);
    }

    /// <summary>While the player takes the enemy base, VictoryPoint_Manager calls the enemies back: a tank on its way to
    /// the last node turns back there, goes node by node to the first and stays; once the base is left, it heads out again.</summary>
    [Fact]
    public void EnemiesGoBackToTheirFirstNodeWhileTheirBaseIsTakenAndOutAgain()
    {
        var player = Battle("ai-back");
        var victory = Object.FindObjectOfType<VictoryPoint_Manager>();
        var tank = GamePlay_Manager.Instance.Player;
        var home = tank.position;
        var enemyBase = victory.EnemyBase_Capture_Point;
        // The first enemies leave their base (while one is in range, it stays theirs); then the player drives onto it.
        for (int i = 0; i < 20 && CombatManager_System.EnemyTransList.Any(e => Vector3.Distance(e.position, enemyBase.transform.position) < 40); i++) player.Wait(0.5f);
        tank.position = enemyBase.transform.position + Vector3.up * home.y;
        tank.GetComponent<TankData>().Invincible = true;   // the enemies called back would destroy it, and a wreck takes no base
        for (int i = 0; i < 8 && !enemyBase.BeingCapture; i++) player.Wait(0.5f);
        Assert.True(enemyBase.BeingCapture);

        // A path from its base end (z 200) to its front (z 160); the tank stands short of the front and heads there.
        Vector3[] nodes = { new Vector3(500, 1, 200), new Vector3(500, 1, 190), new Vector3(500, 1, 160) };
        var enemy = Tank(true, new Vector3(500, 1, 125), nodes);
        player.Wait(0.1f);
        Assert.Equal(nodes[2], enemy.Destination);
        for (int i = 0; i < 20 && enemy.Destination == nodes[2]; i++) player.Wait(0.5f);
        Assert.Equal(nodes[1], enemy.Destination);
        for (int i = 0; i < 20 && enemy.Destination == nodes[1]; i++) player.Wait(0.5f);
        Assert.Equal(nodes[0], enemy.Destination);
        player.Wait(1f);
        Assert.Equal(nodes[0], enemy.Destination);

        tank.position = home;
        for (int i = 0; i < 8 && enemy.Destination != nodes[2]; i++) player.Wait(0.5f);
        Assert.Equal(nodes[2], enemy.Destination);
    }
}
