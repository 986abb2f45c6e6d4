/*
 * Checks nation choice at first start and later: the nickname step, the nation list, the saved
 * nation prefs and the flags shown for allies and enemies. Flag looks a nation up by name in the
 * Nations asset and Raw reads a RawImage's texture, so the tests compare flags by reference.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class NationTests
{
    static Texture Flag(string nation) { return Assets.Nations.Nation.First(n => n.Name == nation).Flag; }
    static Texture Raw(string name) { return GameObject.Find(name).GetComponent<RawImage>().texture; }

    [Fact]
    public void FirstStartSavesNicknameAndAnyNationAndTheFlagsFollow()
    {
        var player = Run.Start("nation");
        player.Wait(1f);
        player.Run("type NickName Ace");
        player.Run("click NicknameOK");
        player.Wait(1f);
        var listed = Object.FindObjectsOfType<NationItem_Engine>().Select(i => i.transform.GetChild(0).GetComponent<Text>().text);
        // The names are sorted because FindObjectsOfType returns the items in no set order.
        Assert.Equal(new[] { "China", "Germany", "Russia", "USA" }, listed.OrderBy(n => n));

        // The template item lists USA, its clones Russia, Germany and China.
        player.Run("click NationItem(Clone)#3");
        Assert.Equal("You're from China?", GameObject.Find("ConfirmNationText").GetComponent<Text>().text);
        // Confirming saves the nation pref and the nickname and switches to the normal menu
        // buttons, with every flag set to China's.
        player.Run("click ConfirmNation");
        Assert.Equal("China", PlayerPrefs.GetString("NATION_NAME"));
        Assert.Equal("Ace", SaveLoadSystem.LoadProfileData().NickName);
        Assert.NotNull(GameObject.Find("NormalButtons"));
        Assert.All(Object.FindObjectOfType<MainMenu_Manager>().Flags, f => Assert.Same(Flag("China"), f.texture));

        // With nickname and nation saved, a reloaded menu skips the start-up board.
        SceneManager.LoadScene(Scenes.MenuDay);
        player.Wait(1f);
        Assert.Null(GameObject.Find("StartUpBoard"));
        Assert.NotNull(GameObject.Find("NormalButtons"));
    }

    [Fact]
    public void EnemyPickIsForOnePickOnlyThenTheBoardPicksThePlayersNationAgain()
    {
        var player = Run.Start("enemy-nation");
        PlayerPrefs.SetString("NATION_NAME", "USA");
        player.Wait(1f);
        player.Run("click Play");
        player.Wait(2.5f);
        player.Run("click IgnoreTutorial");
        player.Run("click Map0");
        player.Run("click EnemyNation");
        player.Wait(1f);
        // A pick from the enemy board sets only the enemy pref and the enemy flag, then closes the
        // board.
        player.Run("click NationItem(Clone)#3");
        Assert.Equal("China", PlayerPrefs.GetString("NATION_NAME_ENEMY"));
        Assert.Equal("USA", PlayerPrefs.GetString("NATION_NAME"));
        Assert.Same(Flag("China"), Raw("EnemyFlag"));
        Assert.Same(Flag("USA"), Raw("AllyFlag"));
        Assert.Null(GameObject.Find("NationBoard"));

        player.Run("click CloseToMapList");
        player.Run("click CloseBattleMenu");
        player.Wait(1.5f);
        player.Run("click Settings");
        player.Wait(1.5f);
        player.Run("click ChangeNation");
        // The same board opened from settings sets the player's nation again and leaves the enemy
        // pick as it was.
        player.Run("click NationItem(Clone)#2");
        Assert.Equal("Germany", PlayerPrefs.GetString("NATION_NAME"));
        Assert.Equal("China", PlayerPrefs.GetString("NATION_NAME_ENEMY"));
        Assert.Same(Flag("Germany"), Raw("SettingsFlag"));
    }
}
