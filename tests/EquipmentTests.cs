/*
 * Exercises the equipment shop of the menu's current tank: choosing a part previews its stats and
 * model, buying spends coins, applying saves the choice, and the saved part is fitted in battle.
 * OpenShop writes nation and coins into the save before the menu starts, then opens the shop.
 * Saved loads the equipment save and finds the default tank's row in it. The tests compare shown
 * text, saved part IDs, unlock flags and the coin save, and check that nothing is saved without
 * enough coins or without applying.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EquipmentTests
{
    static string Shown(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    static bool Active(string name) { return GameObject.Find(name) != null; }

    /// <summary>The menu after the first start, with the given coins saved, and the equipment shop of the current tank open.</summary>
    static Player OpenShop(string name, int coins)
    {
        var player = Run.Start(name);
        PlayerPrefs.SetString("NATION_NAME", "USA");
        SaveLoadSystem.SaveCoinCollected(coins);
        player.Wait(1f);
        player.Run("click Equipment");
        return player;
    }

    /// <summary>The saved equipment row of the default tank.</summary>
    static (TankEquipSaveData data, int row) Saved()
    {
        var data = SaveLoadSystem.LoadEquip();
        // IndexOf returns -1 when the tank has no row, and the tests' index lookups would then
        // throw.
        return (data, data.IdentifyName.IndexOf("m1a1abrams"));
    }

    [Fact]
    public void ChosenPartIsPreviewedBoughtAppliedSavedAndInstalledInBattle()
    {
        var player = OpenShop("equip-apply", 1000);
        // Only two main guns are listed, and the first has no buy button.
        Assert.Equal("120mm M256 (improved)", Shown("MainGun1Name"));
        Assert.False(Active("MainGun2"));
        Assert.False(Active("BuyMainGun0"));

        player.Run("click MainGun1");
        var apDam = GameObject.Find("APDam").GetComponent<Text>();
        // Each stat shows the new value with its change against the fitted part, green for a gain;
        // the shorter reload shows as a negative change.
        Assert.Equal("350 (+9.4%)", apDam.text);
        Assert.Equal(new Color(0.2f, 0.8f, 0.2f), apDam.color);
        Assert.Equal("6 (-7.7%)", Shown("Reload"));
        var gun = GameObject.Find("m1a1abrams").transform.Find("Body/Turret/MainGun").GetComponent<MeshFilter>();
        // The turret's gun mesh is swapped to preview the part before it is bought.
        Assert.Equal("120mm M256 (improved)", gun.mesh.name);

        player.Run("click BuyMainGun1");
        Assert.Equal("400", Shown("PartPrice"));
        // Confirming takes the 400 price from 1000 coins, leaving 600, and removes the part's buy
        // button.
        player.Run("click ConfirmBuyPart");
        Assert.Equal("600", Shown("Coin"));
        Assert.False(Active("BuyMainGun1"));
        player.Run("click ApplyEquipment");
        player.Run("click ConfirmApply");
        // Applying closes the board and writes the gun choice and its unlock into the equipment
        // save.
        Assert.False(Active("EquipmentBoard"));

        var (saved, row) = Saved();
        Assert.Equal(1, saved.MainGunID[row]);
        Assert.True(saved.MainGunState[row].Unlocked[1]);
        Assert.Equal(600, SaveLoadSystem.LoadCoinCollected());

        // Loading the first map shows the weapon using the saved part's 350 AP damage.
        SceneManager.LoadScene(Scenes.Maps[0, 0]);
        player.Wait(1f);
        Assert.Equal(350, GameObject.Find("PlayerTank").GetComponentInChildren<Weapon_AS_Engine>().APDam);
    }

    [Fact]
    public void LockedChoicesArePricedTogetherAndBoughtAllOnlyWithEnoughCoins()
    {
        var player = OpenShop("equip-buy-all", 800);
        player.Run("click MainGun1");
        player.Run("click Engine1");
        player.Run("click Smoke1");
        player.Run("click ApplyEquipment");
        // Three locked parts, chosen and then applied, are priced together at 1050.
        Assert.Equal("1050", Shown("TotalPrice"));

        player.Run("click ConfirmPurchaseAll");
        // With 800 coins nothing is bought: the save keeps gun 0 and the engine stays locked.
        Assert.True(Active("NotEnoughCoin"));
        Assert.Equal(800, SaveLoadSystem.LoadCoinCollected());
        var (saved, row) = Saved();
        Assert.Equal(0, saved.MainGunID[row]);
        Assert.False(saved.EngineState[row].Unlocked[1]);

        // The confirm reads the saved coins again, so 1100 now buys all three parts and leaves 50.
        SaveLoadSystem.SaveCoinCollected(1100);
        player.Run("click ConfirmPurchaseAll");
        Assert.False(Active("EquipmentBoard"));
        Assert.Equal("50", Shown("Coin"));
        (saved, row) = Saved();
        // The radio stays on part 0 because it was never chosen.
        Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { saved.MainGunID[row], saved.EngineID[row], saved.SmokeID[row], saved.RadioID[row] });
        Assert.True(saved.MainGunState[row].Unlocked[1] && saved.EngineState[row].Unlocked[1] && saved.SmokeState[row].Unlocked[1]);
        Assert.False(saved.RadioState[row].Unlocked[1]);
    }

    [Fact]
    public void DenyNotEnoughCoinsOrLeavingWithoutApplyingSavesNothing()
    {
        var player = OpenShop("equip-deny", 200);
        player.Run("click Radio1");
        // Radio part 1 previews a signal range of 450, half again the fitted 300.
        Assert.Equal("450 (+50%)", Shown("SignalRange"));
        player.Run("click BuyRadio1");
        // Deny closes the board without buying.
        player.Run("click DenyBuyPart");
        Assert.False(Active("BuyPartBoard"));
        player.Run("click BuyRadio1");
        player.Run("click ConfirmBuyPart");
        // 200 coins cannot pay for the radio, so the not-enough board shows and the save keeps
        // 200.
        Assert.True(Active("NotEnoughCoin"));
        Assert.Equal(200, SaveLoadSystem.LoadCoinCollected());

        // Closing without applying saves nothing; reopening shows the fitted range of 300 and the
        // buy button again.
        player.Run("click CloseEquipment");
        var (saved, row) = Saved();
        Assert.Equal(0, saved.RadioID[row]);
        Assert.False(saved.RadioState[row].Unlocked[1]);

        player.Run("click Equipment");
        Assert.Equal("300", Shown("SignalRange"));
        Assert.True(Active("BuyRadio1"));
    }
}
