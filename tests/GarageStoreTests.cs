/*
 * Checks the menu garage and tank store: the detail board, the store's stat bars and prices,
 * buying a tank, and the arrows that step through owned tanks. Menu writes nation, coins and an
 * optional profile into the save before the menu loads, and Click asserts that each press went
 * through. The tests read shown text, bar fill amounts, which objects exist, and the saved profile
 * and coins.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageStoreTests
{
    static string Shown(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    static void Click(Player player, string name) { Assert.Equal("", player.Run("click " + name)); }
    static float Fill(string name) { return GameObject.Find(name).GetComponent<Image>().fillAmount; }

    /// <summary>A run whose first start is done, with these coins and this profile, in the menu.</summary>
    static Player Menu(string name, int coins, ProfileData profile = null)
    {
        var player = Run.Start(name);
        PlayerPrefs.SetString("NATION_NAME", "USA");
        SaveLoadSystem.SaveCoinCollected(coins);
        if (profile != null) SaveLoadSystem.SaveProfileData(profile);
        player.Wait(1f);
        return player;
    }

    [Fact]
    public void DetailAndStoreShowTheTankAndCoinsBuyIt()
    {
        var player = Menu("garage-store", 3000);
        // With only the default tank owned, neither arrow is shown.
        Assert.Null(GameObject.Find("NextTank"));
        Assert.Null(GameObject.Find("PreviousTank"));
        Click(player, "Detail");
        Assert.Equal("M1A1 Abrams", Shown("TankName"));
        Assert.Equal("54 Tons", Shown("Weight"));
        Assert.Equal(new Vector3(0, 1.5f, 3), GameObject.Find("ArmourPoint0").transform.localPosition);
        Click(player, "CloseDetail");

        Click(player, "Store");
        player.Wait(1f);
        Assert.Equal("1200", Shown("Health"));
        Assert.Equal("Self Repair", Shown("Ability1Name"));
        Assert.NotNull(GameObject.Find("Owned_m1a1abrams"));
        // Manoeuvre: speed + power / 10 + acceleration * 1000, over 1.2 times the best tank's.
        Assert.Equal(267f / 320.4f, Fill("ManeuverBar"), 2);
        Click(player, "ViewTank_t90");
        // Just after switching, the bar sits between the two values, so it moves over time; a
        // second later it reaches 205 / 320.4, about 0.640.
        Assert.InRange(Fill("ManeuverBar"), 205f / 320.4f + 0.02f, 267f / 320.4f - 0.02f);
        player.Wait(1f);
        Assert.Equal(205f / 320.4f, Fill("ManeuverBar"), 2);
        Assert.Equal("2500", Shown("Price"));
        Assert.Equal("7s", Shown("ReloadTime"));
        Assert.Null(GameObject.Find("Owned_t90"));

        // Buying the 2500 tank with 3000 coins leaves 500, marks it owned, appends it after the
        // default tank in the unlocked list and makes it current.
        Click(player, "BuyTank");
        Click(player, "ConfirmBuy");
        Assert.Equal("500", Shown("Coin"));
        Assert.NotNull(GameObject.Find("Owned_t90"));
        var profile = SaveLoadSystem.LoadProfileData();
        Assert.Equal(new[] { "m1a1abrams", "t90" }, profile.TankUnlocked);
        Assert.Equal("t90", profile.CurrentTank);
        Assert.Equal(500, SaveLoadSystem.LoadCoinCollected());

        Click(player, "CloseStore");
        // After the store closes, the garage shows the bought tank and an arrow back to the
        // default one.
        player.Wait(1.5f);
        Assert.Null(GameObject.Find("Shop"));
        Assert.NotNull(GameObject.Find("t90"));
        Assert.Null(GameObject.Find("m1a1abrams"));
        Assert.NotNull(GameObject.Find("PreviousTank"));
    }

    [Fact]
    public void TooFewCoinsBuyNothingAndAnOwnedTankIsNotSoldAgain()
    {
        // 2499 coins is one short of the t90's 2500.
        var player = Menu("store-no-coins", 2499);
        Click(player, "Store");
        player.Wait(1f);
        // The store opens on the owned default tank, so Buy shows the already-owned board instead
        // of a confirm.
        Click(player, "BuyTank");
        Assert.NotNull(GameObject.Find("OwnedThisTank"));
        Assert.Null(GameObject.Find("BuyConfirm"));
        Click(player, "CloseOwned");

        Click(player, "ViewTank_t90");
        Click(player, "BuyTank");
        Click(player, "ConfirmBuy");
        // The failed purchase leaves coins, the unlocked list and the owned marker unchanged.
        Assert.NotNull(GameObject.Find("NotEnoughCoin"));
        Assert.Equal(2499, SaveLoadSystem.LoadCoinCollected());
        Assert.Equal(new[] { "m1a1abrams" }, SaveLoadSystem.LoadProfileData().TankUnlocked);
        Assert.Null(GameObject.Find("Owned_t90"));
    }

    [Fact]
    public void ArrowsStopAtTheEndsOfTheOwnedTanks()
    {
        // A new ProfileData already lists the default tank, as SaveLoadTests shows, so this
        // profile owns two.
        var twoTanks = new ProfileData();
        twoTanks.TankUnlocked.Add("t90");
        var player = Menu("garage-arrows", 0, twoTanks);
        Assert.Null(GameObject.Find("PreviousTank"));
        Click(player, "NextTank");
        Assert.NotNull(GameObject.Find("t90"));
        Assert.Null(GameObject.Find("NextTank"));
        Assert.NotNull(GameObject.Find("PreviousTank"));

        // Calling ChangeToNextTank on the last owned tank keeps the t90 current instead of going
        // past the end.
        Object.FindObjectOfType<MainMenu_Manager>().ChangeToNextTank();
        Assert.Equal("t90", SaveLoadSystem.LoadProfileData().CurrentTank);
        Click(player, "PreviousTank");
        Assert.NotNull(GameObject.Find("m1a1abrams"));
        Assert.Null(GameObject.Find("PreviousTank"));
        Assert.NotNull(GameObject.Find("NextTank"));
    }
}
