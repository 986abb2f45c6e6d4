/*
 * Seeds coins, SPEC shells, max points and a profile, then checks the menu's status line, the rank
 * that 1600 points give with its reload bonus, the one-time promotion board, the profile board and
 * the ranks list. FindObjectsOfType returns the rank rows in no set order, so they are sorted by
 * their XP number before comparing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuStatusTests
{
    static string Shown(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    [Fact]
    public void MenuShowsSavedStatusRankPromotionOnceAndProfile()
    {
        var player = Run.Start("menu-status");
        PlayerPrefs.SetString("NATION_NAME", "USA");
        SaveLoadSystem.SaveCoinCollected(777);
        SaveLoadSystem.SaveSPEC(12);
        SaveLoadSystem.SaveMaxPoint(1600);
        SaveLoadSystem.SaveProfileData(new ProfileData { Killed = 7, Death = 2, DamCause = 1234567, ShotMade = 10, ShotHit = 5, NumOfBattle = 3 });
        player.Wait(1f);

        Assert.Equal("777", Shown("Coin"));
        Assert.Equal("12", Shown("SPEC"));
        Assert.Equal("1600", Shown("Points"));
        // 1600 points lies between the 1500 and 4000 XP thresholds listed below, giving Sergeant
        // and a 4% shorter reload.
        Assert.Equal("Sergeant", Shown("RankName"));
        Assert.Equal("-4%", Shown("ReloadPerc"));
        Assert.Equal("Sergeant", Shown("PromoteRankName"));

        player.Run("click ClosePromote");
        // After the board is closed, a reloaded menu no longer shows the promotion.
        SceneManager.LoadScene(Scenes.MenuDay);
        player.Wait(0.5f);
        Assert.Null(GameObject.Find("PromoteRankName"));

        player.Run("click Profile");
        player.Wait(1f);
        Assert.Equal("7", Shown("Kill"));
        // Damage is grouped in threes with spaces, and accuracy is 5 hits out of 10 shots, so 50%.
        Assert.Equal("1 234 567", Shown("DamageCaused"));
        Assert.Equal("50%", Shown("Accuracy"));
        Assert.Equal("3", Shown("Battles"));
        Assert.Equal("Sergeant", Shown("ProfileRankName"));

        player.Run("click Ranks");
        var rows = Object.FindObjectsOfType<RankBoard_Child_Engine>();
        Assert.Equal(new[] { "0XP", "500XP", "1500XP", "4000XP", "10000XP" }, rows.Select(r => r.XP.text).OrderBy(x => int.Parse(x.Replace("XP", ""))).ToArray());
    }
}
