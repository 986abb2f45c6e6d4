/*
 * Drives the tutorial from start to finish through a scripted Player that sends text commands
 * (click, press, drag, release) and waits in game time, checking UI text and game state along the
 * way. Small helpers wrap those commands, and Until polls a condition through Run.Until with a
 * time limit in seconds. The first test must go through the steps in order, because each step's
 * Next button only appears after the one before it. The second test starts the tutorial straight
 * from the Loader scene and checks what happens when the player's tank is destroyed.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// A click passes only when the command's reply is an empty string, so any message back from
    /// the player fails the test.
    /// </summary>
    static void Click(Player player, string name) { Assert.Equal("", player.Run("click " + name)); }
    /// <summary>
    /// GameObject.Find returns only active objects, so this also tells whether a tutorial panel is
    /// currently shown.
    /// </summary>
    static bool On(string name) { return GameObject.Find(name) != null; }
    static int Scene() { return SceneManager.GetActiveScene().buildIndex; }

    static void Until(Player player, Func<bool> done, float seconds) { Run.Until(player, done, seconds); }

    /// <summary>
    /// Holds the joystick dragged dy units along the vertical axis for the given seconds, then lets
    /// go. The return trip passes a negative dy.
    /// </summary>
    static void Drive(Player player, int dy, float seconds)
    {
        player.Run("press Joystick");
        player.Run("drag Joystick 0 " + dy);
        player.Wait(seconds);
        player.Run("release Joystick");
    }

    [Fact]
    public void TutorialStepsRunInOrderAndEndInTheMainMenu()
    {
        var player = Run.Start("tutorial");
        PlayerPrefs.SetString("NATION_NAME", "USA");
        player.Wait(1f);
        Click(player, "Play");
        player.Wait(2.5f);
        Click(player, "EnterTutorial");
        player.Wait(6f);
        Assert.Equal(Scenes.Tutorial, Scene());
        Assert.True(On("Focus"));

        // Move into the zone, then shoot the target with APDS until the record holds 800 damage.
        Click(player, "StartTutorial");
        Assert.Equal("Now, move to the target position", GameObject.Find("Annouce").GetComponent<Text>().text);
        Drive(player, 100, 1.5f);
        Until(player, () => On("Shoot3DUI"), 10);
        // The shell button must refuse clicks at this step.
        Assert.Equal("APDS is not interactable", player.Run("click APDS"));
        player.Run("press Fire");
        Until(player, () => On("ArmorTutNext"), 30);
        player.Run("release Fire");
        Assert.True(CombatRecord_System.GetDamdeal() >= 800);
        Assert.Equal("T-90", GameObject.Find("TankName").GetComponent<Text>().text);

        // The S.P.E.C shell destroys it; the tutorial camera shows the bases and the tactical point.
        var tutorial = UnityEngine.Object.FindObjectOfType<Tutorial_Engine>();
        Click(player, "ArmorTutNext");
        Click(player, "APDS");
        Click(player, "SPEC");
        player.Run("press Fire");
        // Fire stays held until the target's Destroyed flag is set.
        Until(player, () => tutorial.TargetTankData.Destroyed, 20);
        Assert.True(SaveLoadSystem.LoadSPEC() < 30);
        Until(player, () => On("AllyFlagNext"), 10);
        Click(player, "AllyFlagNext");
        Until(player, () => On("EnemyFlagNext"), 5);
        Click(player, "EnemyFlagNext");
        Until(player, () => On("TacticalNext"), 5);
        Click(player, "TacticalNext");

        // Capture the flag, then destroy the four tanks that come out.
        Drive(player, 100, 2.5f);
        Until(player, () => On("CaptureNext"), 10);
        Click(player, "CaptureNext");
        var enemies = tutorial.CombatTanksPack.GetComponentsInChildren<TankInstaller>().Select(t => t.MainBody.GetComponent<TankData>()).ToArray();
        Assert.Equal(4, enemies.Length);
        // Each round holds fire until at least that many enemies are down, in any order. For
        // example, round 3 waits for 3 destroyed tanks, then drives forward briefly before the
        // next round.
        for (int kills = 1; kills <= 4; kills++)
        {
            player.Run("press Fire");
            Until(player, () => enemies.Count(e => e.Destroyed) >= kills, 20);
            player.Run("release Fire");
            Drive(player, 100, 0.6f);
        }

        // Back to base, where the tutorial ends and the loader opens the main menu.
        Until(player, () => On("RepairNext"), 10);
        Click(player, "RepairNext");
        player.Wait(5f);
        player.Run("press Joystick");
        player.Run("drag Joystick 0 -100");
        Until(player, () => On("FinishTutorial"), 20);
        player.Run("release Joystick");
        Click(player, "FinishTutorial");
        player.Wait(2f);
        int hour = DateTime.Now.Hour;
        // The expected menu depends on the local hour, with hours 6 through 17 giving MenuDay. For
        // example, 18 gives MenuNight.
        Assert.Equal(hour >= 6 && hour <= 17 ? Scenes.MenuDay : Scenes.MenuNight, Scene());
        Assert.True(SaveLoadSystem.LoadProfileData().FinishTutorial);
    }

    [Fact]
    public void InTheTutorialADestroyedPlayerComesBackWithoutDefeat()
    {
        var player = Run.Start("tutorial-respawn");
        player.Wait(1f);
        // Tutorial is saved as the scene to load before the Loader scene opens, so the menu is
        // skipped.
        SaveLoadSystem.SaveSceneLoadDB(Scenes.Tutorial);
        SceneManager.LoadScene(Scenes.Loader);
        player.Wait(6f);
        Drive(player, 100, 2f);
        var gm = UnityEngine.Object.FindObjectOfType<GamePlay_Manager>();
        var td = gm.Player.GetComponent<TankData>();
        td.TakeDamage(5000, Vector3.forward);
        Assert.True(td.Destroyed);
        // One second after the 5000 damage, the tank must have come back at full health, within 2
        // units of its start, with its controls enabled and the game not ended.
        player.Wait(1f);
        Assert.False(td.Destroyed);
        Assert.Equal(td.MaxHealth, td.Health);
        Assert.True(Vector3.Distance(gm.InitiatePosition, gm.Player.position) < 2);
        Assert.True(td.enabled && gm.Player.GetComponent<Tank_Movement_Controler>().enabled);
        Assert.False(gm.GameEnded);
        Assert.False(gm.RespawnCheckBoard.activeSelf);
    }
}
