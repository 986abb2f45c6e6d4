/*
 * Plays short battles on the first map to check capture points, the victory result, the enemy-base
 * alarm and the radar. Battle starts each run as the main menu would: it sets the PlayerPrefs the
 * battle reads, saves the scene number and opens the loader scene, then waits until the map is
 * active. Each test then moves the player's tank with DriveTo, lets the game run with player.Wait,
 * and reads the outcome off scene objects found by name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CaptureVictoryTests
{
    /// <summary>
    /// If GameObject.Find finds no object it returns null, and the GetComponent call then throws
    /// and fails the test, so Shown also checks that the label is there.
    /// </summary>
    static string Shown(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    /// <summary>A run with 1000 coins that opens the first map by day the way MainMenu_Manager.EnterScene does, with the
    /// given tactical points and difficulty; its countdown begins.</summary>
    public static Player Battle(string name, int points, string difficulty)
    {
        var player = Run.Start(name);
        PlayerPrefs.SetString("NATION_NAME", "USA");
        SaveLoadSystem.SaveCoinCollected(1000);
        player.Wait(1f);
        PlayerPrefs.SetString("ARCADE_DIFFICULTY", difficulty);
        PlayerPrefs.SetInt("TACTICAL_POINT", points);
        // Saving Maps[0, 0] and then opening the loader repeats what EnterScene does for map 0 by
        // day, as the menu tests check. The loader then switches to the saved scene within the
        // second waited below.
        SaveLoadSystem.SaveSceneLoadDB(Scenes.Maps[0, 0]);
        SceneManager.LoadScene(Scenes.Loader);
        player.Wait(1f);
        Assert.Equal(Scenes.Maps[0, 0], SceneManager.GetActiveScene().buildIndex);
        return player;
    }

    /// <summary>Puts the player's tank on the ground at the given place, as driving there would.</summary>
    static void DriveTo(Vector3 place)
    {
        var tank = GamePlay_Manager.Instance.Player;
        // Only x and z come from the target; the tank keeps its own current height instead of
        // taking the point's y.
        tank.position = new Vector3(place.x, tank.position.y, place.z);
    }

    [Fact]
    public void HoldingThePointDrainsTheEnemyToVictory()
    {
        // With two tactical points, the ally count shown later stays at 2 while the enemy count
        // falls below zero, which is what brings the Victory label.
        var player = Battle("capture-victory", 2, "MEDIUM");
        var victory = Object.FindObjectOfType<VictoryPoint_Manager>();
        var pointB = victory.World_Capture_Point[1];
        DriveTo(pointB.transform.position);
        // Three short of MaxPoint, so the capture completes within the five-second wait while the
        // tank stands on the point.
        pointB.CurrentPoint = pointB.MaxPoint - 3;   // most of the way to ours already
        player.Wait(5f);

        Assert.Equal(CapturePointState.Ally, pointB.state);
        Assert.Equal(FlagState.Ally, pointB.FlagState);
        Assert.Same(Assets.Nations.Nation[CombatManager_System.AllyFlagID].Flag, pointB.Flag.GetComponent<WavySprite>().texture);
        // A local height above 5 shows the flag has been raised after the capture.
        Assert.True(pointB.Flag.localPosition.y > 5f);
        Assert.Equal(victory.AllyColor, GameObject.Find("PointBDisplay").GetComponent<RawImage>().color);
        Assert.Equal(victory.AllyColor, GameObject.Find("RadarPointB").GetComponent<Image>().color);
        // Point A was never visited, so its radar mark keeps the neutral NoneColor.
        Assert.Equal(victory.NoneColor, GameObject.Find("RadarPointA").GetComponent<Image>().color);

        // Three more seconds of holding point B drive the enemy count below zero and end the
        // battle.
        player.Wait(3f);
        Assert.True(int.Parse(victory.EnemyRemainingText.text) < 0);
        Assert.Equal("2", victory.AllyRemainingText.text);
        Assert.Equal("Victory", Shown("Victory"));
        Assert.Null(GameObject.Find("Defeated"));
        Assert.Equal(1004, SaveLoadSystem.LoadCoinCollected());   // 3 for destruction and 20% of it (1) for a Medium victory
    }

    [Fact]
    public void AnAttackedBaseIsAnnouncedShowsItsBarAndCallsItsTanksBackUntilLeft()
    {
        // With 500 points neither side runs out during the test, so only the base alarm changes
        // what is shown.
        var player = Battle("base-attack", 500, "MEDIUM");
        player.Wait(7f);   // the countdown is over and the enemy tanks have left their base
        var victory = Object.FindObjectOfType<VictoryPoint_Manager>();
        var start = GamePlay_Manager.Instance.Player.position;
        // The AI components are collected before the attack so that the same enemies can be
        // checked again after the tank leaves.
        var enemies = CombatManager_System.EnemyTransList.Select(t => t.GetComponent<AI_Move_Engine>()).ToArray();
        Assert.NotEmpty(enemies);
        DriveTo(victory.EnemyBase_Capture_Point.transform.position);
        player.Wait(2.1f);

        Assert.Equal("Enemy base is being captured", Shown("Annouce"));
        Assert.InRange(GameObject.Find("EnemyBaseBar").GetComponent<Image>().fillAmount, 0.8f, 0.96f);
        Assert.All(enemies, ai => Assert.True((bool)Build.Get(ai, "BackToBase")));

        // Going back to the start position leaves the base. After the same wait, the attack marker
        // has to be gone and BackToBase cleared in every enemy AI.
        DriveTo(start);
        player.Wait(2.1f);
        Assert.Null(GameObject.Find("EnemyBaseAttacked"));
        Assert.All(enemies, ai => Assert.False((bool)Build.Get(ai, "BackToBase")));
    }

    [Fact]
    public void RadarShowsTheTanksThePointsAndTheSupportSignals()
    {
        var player = Battle("radar", 500, "MEDIUM");
        player.Wait(4.5f);   // "BATTLE !" shows the radar
        // An icon counts for a tank when it is an active child of the pack and lies within 3 units
        // of the tank's world x and z. The radar uses those two coordinates directly as the icon's
        // anchored position.
        void OnRadar(string pack, Transform tank)
        {
            var icons = GameObject.Find(pack).transform.Cast<RectTransform>().Where(c => c.gameObject.activeSelf);
            Assert.Contains(icons, c => Vector2.Distance(c.anchoredPosition, new Vector2(tank.position.x, tank.position.z)) < 3f);
        }
        Assert.All(CombatManager_System.EnemyTransList, t => OnRadar("RadarEnemies", t));
        Assert.All(CombatManager_System.AllyTransList, t => OnRadar("RadarAllies", t));
        var me = GamePlay_Manager.Instance.Player.position;
        // The player's own mark is compared with Assert.Equal, exactly, rather than within the
        // 3-unit tolerance used for the other tanks.
        Assert.Equal(new Vector2(me.x, me.z), GameObject.Find("RadarPlayer").GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(new Vector2(-100, 0), GameObject.Find("RadarPointA").GetComponent<RectTransform>().anchoredPosition);

        var radar = UIRadar_Engine.Instance;
        // The returned number is used below as the index of the mark among the children of
        // RadarSignals.
        int signal = radar.CreateSupportSignal(2f, Color.green);
        player.Wait(0.2f);
        var mark = GameObject.Find("RadarSignals").transform.GetChild(signal);
        Assert.True(mark.gameObject.activeSelf);
        Assert.Equal(Color.green, mark.GetComponent<Image>().color);

        // Removing the signal has to deactivate the same mark object, since the reference taken
        // above is checked again after the wait.
        radar.RemoveSupportSignal(signal);
        player.Wait(0.2f);
        Assert.False(mark.gameObject.activeSelf);
    }
}
