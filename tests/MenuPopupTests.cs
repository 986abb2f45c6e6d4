/*
 * Checks the menu's one-time prompts, the purchase of SPEC shells and the clear-data action. Menu
 * saves nation, coins, 30 SPEC shells and an optional profile, then waits for the menu. The tests
 * read the shown notes, the saved coin and SPEC counts, the URLs the run recorded as opened, and
 * whether the data folder and nation pref still exist.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuPopupTests
{
    static string Shown(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    /// <summary>The menu after the first start, with the given coins saved.</summary>
    static Player Menu(string name, int coins, ProfileData profile = null)
    {
        var player = Run.Start(name);
        PlayerPrefs.SetString("NATION_NAME", "USA");
        SaveLoadSystem.SaveCoinCollected(coins);
        SaveLoadSystem.SaveSPEC(30);
        if (profile != null) SaveLoadSystem.SaveProfileData(profile);
        player.Wait(1f);
        return player;
    }

    [Fact]
    public void UpdateAndCommunityPromptsShowOnceAndSPECShellsAreBoughtWithCoins()
    {
        // A profile with a nickname and four battles shows the update note and a community prompt
        // that uses the nickname.
        var player = Menu("popups-prompts", 300, new ProfileData { NickName = "Bob", NumOfBattle = 4 });
        Assert.Equal("The game has been updated", Shown("UpdateAnnouceNote"));
        Assert.Equal("Bob, join our community!", Shown("JoinCommunityNote"));
        player.Run("click OpenCommunity");
        Assert.Equal(new[] { "https://www.facebook.com/groups/tankbattle" }, Application.openedUrls);

        // A pack costs 150 coins and adds 10 shells: 300 coins become 150 and 30 shells become 40.
        player.Run("click BuySPEC");
        Assert.Equal("150", Shown("SPECPrice"));
        player.Run("click ConfirmBuySPEC");
        Assert.Equal("150", Shown("Coin"));
        Assert.Equal("40", Shown("SPEC"));
        Assert.Equal(40, SaveLoadSystem.LoadSPEC());

        // After the menu reloads neither prompt shows again.
        SceneManager.LoadScene(Scenes.MenuDay);
        player.Wait(1f);
        Assert.Null(GameObject.Find("UpdateAnnouce"));
        Assert.Null(GameObject.Find("JoinCommunity"));
    }

    [Fact]
    public void TooFewCoinsForSPECShowsTheBoardAndSavesNothing()
    {
        // 149 is one coin short of the 150 price.
        var player = Menu("popups-coins", 149);
        player.Run("click BuySPEC");
        player.Run("click ConfirmBuySPEC");
        Assert.Equal("Not enough coins", Shown("NotEnoughCoinNote"));
        Assert.Equal(149, SaveLoadSystem.LoadCoinCollected());
        Assert.Equal(30, SaveLoadSystem.LoadSPEC());
    }

    [Fact]
    public void ClearDataRemovesTheSavesAndPrefsAndQuits()
    {
        var player = Menu("popups-clear", 300);
        player.Run("click Settings");
        player.Wait(1f);
        // Confirming deletes the save folder and the nation pref and asks the application to quit.
        player.Run("click ClearData");
        player.Run("click ConfirmClearData");
        Assert.False(Directory.Exists(SaveLoadSystem.DataPath));
        Assert.False(PlayerPrefs.HasKey("NATION_NAME"));
        Assert.True(player.Quit);
    }
}
