/*
 * Plays mission one from a first start through the menu, then steps through its stages by driving
 * the player's tank and killing squad tanks directly, checking the objective text, which squad is
 * active, where the air raid starts and the victory screen's destroyed count. Drive holds the
 * stick straight up for some game seconds; Destroy kills a slice of a squad; Until waits in
 * half-second steps and fails the test if its condition never holds.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MissionTests
{
    /// <summary>
    /// Any non-empty reply from Run fails the assertion, so a click that does not go through stops
    /// the test here.
    /// </summary>
    static void Click(Player player, string name) { Assert.Equal("", player.Run("click " + name)); }
    static string Objective() { return GameObject.Find("ObjectiveText").GetComponent<Text>().text; }

    /// <summary>
    /// Run.Until checks every 0.5 s, so a limit of 3 allows six waits before the final assertion.
    /// </summary>
    static void Until(Player player, Func<bool> done, float seconds) { Run.Until(player, done, seconds); }

    static void Drive(Player player, float seconds)
    {
        player.Run("press Joystick");
        player.Run("drag Joystick 0 100");
        player.Wait(seconds);
        player.Run("release Joystick");
    }

    /// <summary>A squad's tanks fall as to the player's shells (TankData.TakeDamage).</summary>
    static void Destroy(Transform squad, int from, int count)
    {
        // Picks tanks by their order under the squad: from 1 and count 1 gives the second tank.
        foreach (var t in squad.GetComponentsInChildren<TankData>().Skip(from).Take(count))
        {
            // Set before the damage lands, so the kill is counted as the player's toward the 12
            // checked at victory.
            t.LastHitByPlayer = true;
            // 5000 is taken to destroy a squad tank in one call, which the kill counts below
            // depend on.
            t.TakeDamage(5000, Vector3.forward);
        }
    }

    [Fact]
    public void MissionOneGoesFromTheTigerThroughBothSquadsAndTheAirRaidToVictory()
    {
        var player = Run.Start("mission");
        PlayerPrefs.SetString("NATION_NAME", "USA");
        player.Wait(1f);
        Click(player, "Play");
        player.Wait(2.5f);
        Click(player, "IgnoreTutorial");
        Click(player, "Map2");
        Click(player, "CloseBattleOptionHelp");
        Click(player, "Battle");
        Until(player, () => SceneManager.GetActiveScene().buildIndex == Scenes.Mission1 && Objective() == "Find the enemy", 8);
        var mission = UnityEngine.Object.FindObjectOfType<Mission1Manager>();
        var td = mission.Player.GetComponent<TankData>();

        // The first zone brings the Tiger out; once the camera is back, the zone on the way to it sends it off in smoke.
        Drive(player, 1.5f);
        Until(player, () => mission.TigerACE.activeSelf, 3);
        Until(player, () => Objective() == "Destroy the TIGER" && !mission.CineCamera.gameObject.activeSelf, 15);
        Until(player, () => !td._DisableMovementProc, 10);
        Drive(player, 1.2f);
        Until(player, () => !mission.TigerACE.activeSelf, 3);
        Assert.False(mission.TigerDisappearEventGet.activeSelf);

        // Squad 1 comes out with its count (the last count shows, however close the kills); once it is gone, squad 2.
        Assert.True(mission.Squad1Parent.gameObject.activeSelf);
        Until(player, () => Objective() == "Destroy Enemy (0/6)", 15);
        Destroy(mission.Squad1Parent, 0, 1);
        // Gives the objective time to show the first kill.
        player.Wait(1.5f);
        Assert.Equal("Destroy Enemy (1/6)", Objective());
        Assert.False(mission.Squad2Parent.gameObject.activeSelf);
        // Kills the other five tanks, the second through the sixth, 0.3 s apart.
        for (int i = 1; i < 6; i++)
        {
            Destroy(mission.Squad1Parent, i, 1);
            player.Wait(0.3f);
        }
        Until(player, () => mission.Squad2Parent.gameObject.activeSelf, 2);
        player.Wait(1f);
        Assert.Equal("Destroy Enemy (6/6)", Objective());

        // Squad 2 gone, the air raid comes over the player, then victory.
        Until(player, () => !mission.CineCamera.gameObject.activeSelf && mission.PlayerCanvas.activeSelf, 15);
        Destroy(mission.Squad2Parent, 0, 6);
        Until(player, () => mission.AirRaidOrigin.gameObject.activeSelf, 2);
        Assert.True(Vector3.Distance(mission.Player.position, mission.AirRaidOrigin.position) < 1);
        Until(player, () => GameObject.Find("Victory") != null, 30);
        // Twelve is the six tanks of each squad.
        Assert.Equal("12", GameObject.Find("Destroyed").GetComponent<Text>().text);
    }
}
