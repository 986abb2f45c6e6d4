/*
 * Drives the main menu by named clicks and checks that a battle's choices end up where the battle
 * reads them: the profile, PlayerPrefs and the saved scene number that the loader scene then
 * opens. The first test walks the whole menu path from Play to Battle. The second calls
 * MainMenu_Manager.EnterScene directly to see which column of a map's row in Scenes.Maps it saves:
 * 0 for day and 1 for night, or by the clock for AUTO.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BattleChoiceTests
{
    [Fact]
    public void BattleChoicesReachTheSavedSceneAndThePrefsTheBattleReads()
    {
        var player = Run.Start("battle-choice");
        PlayerPrefs.SetString("NATION_NAME", "USA");
        player.Wait(1f);
        player.Run("click Play");
        player.Wait(2.5f);
        Assert.NotNull(GameObject.Find("TutorialAsk"));
        player.Run("click IgnoreTutorial");
        // Skipping the tutorial has to be written to the profile at once, before any map is
        // picked.
        Assert.True(SaveLoadSystem.LoadProfileData().FinishTutorial);

        player.Run("click Map1");
        player.Run("click CloseBattleOptionHelp");
        player.Run("click DifficultyLeftArrow");
        player.Run("click TimeRightArrow");
        player.Run("click TacticalLeftArrow");
        player.Run("click EnemyNation");
        player.Wait(1f);
        // Unity names an instantiated copy of a prefab after the prefab with "(Clone)" appended,
        // so this clicks one of the nation entries built for the enemy choice; the test expects
        // that entry to be Russia.
        player.Run("click NationItem(Clone)");
        player.Run("click Battle");

        // Map1 picks row 1 of Scenes.Maps, and the DAY condition left by the time arrow picks
        // column 0 of that row.
        Assert.Equal(Scenes.Maps[1, 0], SaveLoadSystem.LoadSceneLoadDB());
        Assert.Equal("DAY", PlayerPrefs.GetString("ARCADE_TIMECONDITION"));
        Assert.Equal("HARD", PlayerPrefs.GetString("ARCADE_DIFFICULTY"));
        Assert.Equal(1000, PlayerPrefs.GetInt("TACTICAL_POINT"));
        Assert.Equal(1, PlayerPrefs.GetInt("CURRENT_MAP"));
        Assert.Equal("Russia", PlayerPrefs.GetString("NATION_NAME_ENEMY"));
        Assert.Equal(1, SaveLoadSystem.LoadProfileData().NumOfBattle);
        // Battle opens the loader scene first and the map only becomes active a second later, so
        // this check has to come before the wait.
        Assert.Equal(Scenes.Loader, SceneManager.GetActiveScene().buildIndex);
        player.Wait(1f);
        Assert.Equal(Scenes.Maps[1, 0], SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void EnterSceneTakesNightOrTheHourForAuto()
    {
        var player = Run.Start("battle-time");
        PlayerPrefs.SetString("NATION_NAME", "USA");
        player.Wait(1f);
        var mm = UnityEngine.Object.FindObjectOfType<MainMenu_Manager>();

        PlayerPrefs.SetString("ARCADE_TIMECONDITION", "NIGHT");
        // With NIGHT, map 0 has to resolve to column 1 of its row.
        mm.EnterScene(0);
        Assert.Equal(Scenes.Maps[0, 1], SaveLoadSystem.LoadSceneLoadDB());

        PlayerPrefs.SetString("ARCADE_TIMECONDITION", "AUTO");
        int hour = DateTime.Now.Hour;
        mm.EnterScene(1);
        // Hours 6 through 17 count as day: at 17:59 the day map Maps[1, 0] is expected, and at
        // 18:00 or at 05:59 the night map Maps[1, 1].
        Assert.Equal(Scenes.Maps[1, hour >= 6 && hour <= 17 ? 0 : 1], SaveLoadSystem.LoadSceneLoadDB());
    }
}
