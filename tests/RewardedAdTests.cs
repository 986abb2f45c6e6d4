/*
 * Checks rewarded ads in the menu: the coin and SPEC rewards, the daily allowance, the board shown
 * when no ad is ready, and that a single AdverManager remains after scene reloads. Menu writes
 * nation, coins and SPEC shells into the save. Advertisement.ready and DateServer.date are static,
 * so tests that change them reset them in finally blocks and later tests are unaffected.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RewardedAdTests
{
    static string Shown(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    /// <summary>The menu after the first start, with the given coins and SPEC shells saved.</summary>
    static Player Menu(string name, int coins, int spec)
    {
        var player = Run.Start(name);
        PlayerPrefs.SetString("NATION_NAME", "USA");
        SaveLoadSystem.SaveCoinCollected(coins);
        SaveLoadSystem.SaveSPEC(spec);
        player.Wait(1f);
        return player;
    }

    [Fact]
    public void CoinAndSPECAdsAddTheirRewardThroughTheAdsmanagerKeptOnce()
    {
        var player = Menu("ads-rewards", 100, 40);
        // A new day allows 70 ads.
        Assert.Equal("Available: 70", Shown("AdsRemaining"));

        player.Run("click CoinAd");
        // A coin ad adds 25 coins and uses one of the day's ads; a SPEC ad adds 5 shells.
        Assert.Equal("125", Shown("Coin"));
        Assert.Equal(125, SaveLoadSystem.LoadCoinCollected());
        Assert.Equal("Available: 69", Shown("AdsRemaining"));
        player.Run("click SPECAd");
        Assert.Equal("45", Shown("SPEC"));
        Assert.Equal(45, SaveLoadSystem.LoadSPEC());

        SceneManager.LoadScene(Scenes.MenuNight);
        player.Wait(1f);
        // After the scene change only one manager exists, and it still pays out: 125 coins become
        // 150.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AdverManager>());
        player.Run("click CoinAd");
        Assert.Equal("150", Shown("Coin"));
    }

    [Fact]
    public void WithNoAdReadyTheBoardShowsAndNothingIsGranted()
    {
        var player = Menu("ads-none", 100, 40);
        // With no ad ready the note shows and the SPEC count stays at 40.
        Advertisement.ready = false;
        try
        {
            player.Run("click SPECAd");
            Assert.Equal("No ads available, try again later", Shown("NoAdsAvailableNote"));
            Assert.Equal(40, SaveLoadSystem.LoadSPEC());
        }
        finally { Advertisement.ready = true; }
    }

    [Fact]
    public void TheDaysLastAdDisablesTheButtonAndANewDayGivesTheFullCount()
    {
        // Pins the day that the counter reads, so the saved last day matches it and the single
        // remaining ad is kept.
        DateServer.date = new DateTime(2024, 5, 14, 12, 0, 0, DateTimeKind.Utc);
        try
        {
            var player = Run.Start("ads-day");
            PlayerPrefs.SetString("NATION_NAME", "USA");
            PlayerPrefs.SetInt("ADSWATCH_LASTDAY", 14);
            PlayerPrefs.SetInt("ADSWATCH_REMAINING", 1);
            player.Wait(1f);
            Assert.Equal("Available: 1", Shown("AdsRemaining"));
            player.Run("click CoinAd");
            Assert.Equal("Available: 0", Shown("AdsRemaining"));
            Assert.NotNull(GameObject.Find("ComeBackTomorrow"));
            // With no ads left the button is disabled, and Run reports that instead of an empty
            // result.
            Assert.Equal("CoinAd is not interactable", player.Run("click CoinAd"));

            // Moving the date on one day and reloading resets the count to 70 and saves the new
            // day.
            DateServer.date = new DateTime(2024, 5, 15, 12, 0, 0, DateTimeKind.Utc);
            SceneManager.LoadScene(Scenes.MenuDay);
            player.Wait(1f);
            Assert.Equal("Available: 70", Shown("AdsRemaining"));
            Assert.Equal(15, PlayerPrefs.GetInt("ADSWATCH_LASTDAY"));
            Assert.Equal("", player.Run("click CoinAd"));
        }
        finally { DateServer.date = null; }
    }
}
