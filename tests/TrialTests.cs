/*
 * Checks the store's trial battles: each tank gets one trial, counted in its own PlayerPrefs key,
 * and a trial opens the test mode scene through the loader with the viewed tank. Quitting a trial
 * leaves coins, deaths and owned tanks unsaved. Store writes the nation and 3000 coins, then opens
 * the store.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TrialTests
{
    static string Shown(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    static void Click(Player player, string name) { Assert.Equal("", player.Run("click " + name)); }
    static int Scene() { return SceneManager.GetActiveScene().buildIndex; }

    /// <summary>A run whose first start is done, with 3000 coins, in the store.</summary>
    static Player Store(string name)
    {
        var player = Run.Start(name);
        PlayerPrefs.SetString("NATION_NAME", "USA");
        SaveLoadSystem.SaveCoinCollected(3000);
        player.Wait(1f);
        Click(player, "Store");
        player.Wait(1f);
        return player;
    }

    [Fact]
    public void TrialOpensTheTestBattleWithThatTankAndSavesNothing()
    {
        var player = Store("trial-battle");
        Click(player, "ViewTank_t90");
        Assert.Equal("Trial (1)", Shown("TrialText"));
        Click(player, "Trial");
        Click(player, "ConfirmTestMode");
        Assert.Equal(Scenes.Loader, Scene());
        player.Wait(2f);
        Assert.Equal(Scenes.TestMode, Scene());
        // The battle uses the t90's maximum health of 1100, so the viewed tank is the one fielded.
        Assert.Equal(1100f, Object.FindObjectOfType<GamePlay_Manager>().Player.GetComponent<TankData>().MaxHealth);

        player.Wait(5f);
        Click(player, "PauseButton");
        Click(player, "QuitBattle");
        player.Wait(1f);
        Assert.Equal("Defeated", Shown("Defeated"));
        // A quit trial shows a defeat with no coins and saves no change to coins, deaths or owned
        // tanks.
        Assert.Equal("+0", Shown("CoinsCollected"));
        Assert.Equal(3000, SaveLoadSystem.LoadCoinCollected());
        Assert.Equal(0f, SaveLoadSystem.LoadProfileData().Death);
        Assert.Equal(new[] { "m1a1abrams" }, SaveLoadSystem.LoadProfileData().TankUnlocked);
    }

    [Fact]
    public void EachTankHasOneTrialAndTheLastOneLocksTheButton()
    {
        var player = Store("trial-last");
        Click(player, "Trial");
        Click(player, "CancelTestMode");
        // Cancel keeps the trial, so the counter stays at 1.
        Assert.Equal(1, PlayerPrefs.GetInt("TCTm1a1abrams"));
        Click(player, "Trial");
        Click(player, "ConfirmTestMode");
        // Confirming uses up the trial, taking the counter to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("TCTm1a1abrams"));
        player.Wait(2f);

        SceneManager.LoadScene(Scenes.MenuDay);
        player.Wait(1f);
        Click(player, "Store");
        player.Wait(1f);
        // With the counter at 0 the button reads out of trial and cannot be clicked, while the t90
        // keeps its own trial.
        Assert.Equal("Out of trial!", Shown("TrialText"));
        Assert.Equal("Trial is not interactable", player.Run("click Trial"));
        Click(player, "ViewTank_t90");
        Assert.Equal("Trial (1)", Shown("TrialText"));
        // Viewing a tank stores it in prefs as the current test tank.
        Assert.Equal("t90", PlayerPrefs.GetString("TEST_CURRENT_TANK"));
    }
}
