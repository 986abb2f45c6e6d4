// The battle's set-up: CombatManager_System reads the nations, the difficulty and the time of day, builds the combat
// paths and spawns both sides; TankInstaller builds each tank; the 3-2-1 banner; BattleArrangement_Engine.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BattleSetupTests
{
    /// <summary>A first start (USA against Russia), then the first map at the given time and difficulty, opened as the
    /// menu's Battle button does (MainMenu_Manager.EnterScene), through the loader.</summary>
    static Player Battle(string name, string time, string difficulty, int xp = 0)
    {
        var player = Run.Start(name);
        PlayerPrefs.SetString("NATION_NAME", "USA");
        SaveLoadSystem.SaveMaxPoint(xp);
        player.Wait(1f);
        PlayerPrefs.SetString("NATION_NAME_ENEMY", "Russia");
        PlayerPrefs.SetString("ARCADE_TIMECONDITION", time);
        PlayerPrefs.SetString("ARCADE_DIFFICULTY", difficulty);
        Object.FindObjectOfType<MainMenu_Manager>().EnterScene(0);
        player.Wait(1f);
        return player;
    }

    static TankInstaller Installer(Transform mainBody) { return mainBody.parent.GetComponent<TankInstaller>(); }

    [Fact]
    public void BothSidesSpawnOnTheirPathsWithTheirFlagsAndTheBannerCountsDown()
    {
        var player = Battle("battle-setup", "NIGHT", "MEDIUM");
        Assert.Equal(Scenes.Maps[0, 1], SceneManager.GetActiveScene().buildIndex);
        var banner = GameObject.Find("Annouce").GetComponent<Text>();
        var hud = GamePlay_Manager.Instance.MainCanvas;
        var shown = new List<string>();
        for (int i = 0; i < 10 && banner.text != "BATTLE !"; i++)
        {
            Assert.False(hud.activeSelf);
            player.Wait(0.5f);
            if (banner.text != "" && !shown.Contains(banner.text)) shown.Add(banner.text);
        }
        Assert.Equal(new[] { "3", "2", "1", "BATTLE !" }, shown);
        Assert.True(hud.activeSelf);

        // The player's tank and the allies start at one end, the enemies at the other; the arrangement puts the player at
        // the end that the allies' paths start from.
        var tank = GamePlay_Manager.Instance.Player;
        float side = Mathf.Sign(tank.position.z);
        Assert.True(Vector3.Distance(side < 0 ? new Vector3(-50, 1, -400) : new Vector3(50, 1, 400), tank.position) < 0.1f);
        Assert.Equal(side < 0 ? 0f : 180f, tank.eulerAngles.y, 3);
        Assert.Same(Assets.Nations.Nation[0].Flag, Installer(tank).Flag.texture);
        Assert.Contains(tank, CombatManager_System.AllyTransList);
        // A wave waits a second where its spawn point is still taken.
        for (int i = 0; i < 6 && (CombatManager_System.NumOfAlly < 3 || CombatManager_System.NumOfEnemy < 2); i++) player.Wait(0.5f);
        var allies = CombatManager_System.AllyTransList.Where(t => t != tank).ToArray();
        var enemies = CombatManager_System.EnemyTransList.ToArray();
        Assert.Equal(2, allies.Length);
        Assert.Equal(2, enemies.Length);
        foreach (var ai in allies.Concat(enemies))
        {
            var inst = Installer(ai);
            bool ally = allies.Contains(ai);
            var data = Assets.Tanks[inst.AIIndex];
            Assert.Equal(ally ? "ally" : "enemy", inst.tag);
            Assert.Same(Assets.Nations.Nation[ally ? 0 : 1].Flag, inst.Flag.texture);
            Assert.Equal(data.DisplayData.TankName, inst.TankName.text);
            Assert.Equal(data.MaxHealth / 2, ai.GetComponent<TankData>().MaxHealth);
            Assert.Equal(data.Thickness_BodyFront, inst.Armor_BodyFront[0].Thickness);
            Assert.Equal(data.LeftWheelColliderPos[2], inst.LeftWheelPos.GetChild(1).localPosition);
            Assert.Equal(195, ai.GetComponent<AI_Weapon_Engine>().ViewDistance);
            // On its lane, heading from its end toward the middle.
            var move = ai.GetComponent<AI_Move_Engine>();
            Assert.Contains(Mathf.Round(ai.position.x), new[] { -100f, 0f, 100f });
            Assert.Equal(ai.position.x, move.Destination.x, 1);
            Assert.Equal(ally ? side : -side, Mathf.Sign(ai.position.z));
            Assert.True(Mathf.Abs(move.Destination.z) < Mathf.Abs(ai.position.z));
        }
    }

    /// <summary>Easy gives the allies two more tanks and the enemies two fewer, Hard the other way round; the player's
    /// tank counts among the allies. The first wave brings two tanks a side, within the caps.</summary>
    [Fact]
    public void DifficultyShiftsTheCapsOfBothSides()
    {
        foreach (var (difficulty, allyCap, enemyCap, allies) in new[] { ("EASY", 6, 3, 3), ("MEDIUM", 4, 5, 3), ("HARD", 2, 7, 2) })
        {
            var player = Battle("battle-" + difficulty, "DAY", difficulty);
            for (int i = 0; i < 10 && (CombatManager_System.NumOfAlly < allies || CombatManager_System.NumOfEnemy < 2); i++) player.Wait(0.5f);
            var combat = Object.FindObjectOfType<CombatManager_System>();
            Assert.Equal(difficulty, CombatManager_System.Difficulty.ToString().ToUpperInvariant());
            Assert.Equal(allyCap, combat.MaxNumOfAlly);
            Assert.Equal(enemyCap, combat.MaxNumOfEnemy);
            Assert.Equal(allies, CombatManager_System.NumOfAlly);
            Assert.Equal(2, CombatManager_System.NumOfEnemy);
        }
    }

    /// <summary>Rank 3 (4000 XP, here 4500): reload 6 % shorter rounded to a tenth of a second, 6 % more manoeuvre
    /// (first gear, turret), 9 % more health and 8 % more gun damage (APDS 320, HE 480); the AI tanks get no bonus.</summary>
    [Fact]
    public void RankBonusesImproveThePlayersTankOnly()
    {
        Battle("battle-rank", "DAY", "MEDIUM", 4500);
        var tank = GamePlay_Manager.Instance.Player;
        var data = tank.GetComponent<TankData>();
        Assert.Equal(1200 * 1.09f, data.MaxHealth, 3);
        Assert.Equal(data.MaxHealth, data.Health);
        Assert.Equal(6.1f, tank.GetComponent<Weapon_AS_Engine>().ReloadTime, 4);
        Assert.Equal(345, tank.GetComponent<Weapon_AS_Engine>().APDam);
        Assert.Equal(518, tank.GetComponent<Weapon_AS_Engine>().HEDam);
        Assert.Equal(15 * 1.06f, tank.GetComponent<Tank_Movement_Controler>().FirstGearMaximumSpeed, 4);
        Assert.Equal(2 * 1.06f, tank.GetComponent<Tank_Weapon_Controler>().TurretRotateSpeed, 4);
        var ai = CombatManager_System.EnemyTransList[0];
        Assert.Equal(Assets.Tanks[Installer(ai).AIIndex].MaxHealth / 2, ai.GetComponent<TankData>().MaxHealth);
    }
}
