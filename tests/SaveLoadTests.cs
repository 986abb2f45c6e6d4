/*
 * Saves coins, a profile, a setting and an equipment row, then loads each back to check the round
 * trip. The unlocked list of a new profile starts with the default tank, and LoadOrCreate finds
 * the t90 row again with its gun. The last check ties the save path to the PERSISTENT_DATA_PATH
 * environment variable.
 */
using System.Collections.Generic;
using Xunit;

public class SaveLoadTests
{
    [Fact]
    public void SavedDataLoadsBackFromTheDataFolder()
    {
        Run.Start("saveload");
        SaveLoadSystem.SaveCoinCollected(1234);
        var profile = new ProfileData { NickName = "Rook", Killed = 3 };
        profile.TankUnlocked.Add("t90");
        SaveLoadSystem.SaveProfileData(profile);
        var setting = new SettingDatabase();
        setting.Music = false;
        SaveLoadSystem.SaveSetting(setting);
        var equip = new TankEquipSaveData();
        // LoadOrCreate gives the t90's row index on the fresh object, and the same call finds that
        // row after loading.
        equip.MainGunID[equip.LoadOrCreate("t90")] = 1;
        SaveLoadSystem.SaveEquip(equip);

        Assert.Equal(1234, SaveLoadSystem.LoadCoinCollected());
        var loaded = SaveLoadSystem.LoadProfileData();
        Assert.Equal("Rook", loaded.NickName);
        Assert.Equal(3, loaded.Killed);
        Assert.Equal(new List<string> { "m1a1abrams", "t90" }, loaded.TankUnlocked);
        Assert.False(SaveLoadSystem.LoadSetting().Music);
        var loadedEquip = SaveLoadSystem.LoadEquip();
        Assert.Equal(1, loadedEquip.MainGunID[loadedEquip.LoadOrCreate("t90")]);
        Assert.StartsWith(System.Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH"), SaveLoadSystem.MainToWarPath);
    }
}
