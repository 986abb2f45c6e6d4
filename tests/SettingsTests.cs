/*
 * Checks the settings board: saved values, their effect once the next scene starts, cancel, and
 * the default buttons. OpenSettings writes the nation and an optional setting, waits for the menu
 * and opens the board. The tests drive sliders and toggles with set, click and type commands and
 * then read the setting save.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SettingsTests
{
    static Player OpenSettings(string name, SettingDatabase saved = null)
    {
        var player = Run.Start(name);
        PlayerPrefs.SetString("NATION_NAME", "USA");
        if (saved != null) SaveLoadSystem.SaveSetting(saved);
        player.Wait(3f);
        player.Run("click Settings");
        player.Wait(1.5f);
        return player;
    }

    [Fact]
    public void SettingsAreSavedAndTakeEffectWhenTheNextSceneStarts()
    {
        // Starting at quality level 0 makes the later change to 3 visible.
        QualitySettings.SetQualityLevel(0);
        var player = OpenSettings("settings");
        var menuMusic = GameObject.Find("MusicPlayer").GetComponent<AudioSource>();
        Assert.True(menuMusic.isPlaying);
        Assert.Equal("Menu theme 1", menuMusic.clip.name);

        player.Run("set Quality 3");
        player.Run("set Sensitivity 120");
        player.Run("click GravityControl");
        player.Run("type Nickname Bravo");
        player.Run("set Music off");
        player.Run("click SaveSetting");
        var saved = SaveLoadSystem.LoadSetting();
        Assert.Equal(QualitySave.High, saved.Quality);
        // A slider value of 120 is saved as 0.012, one ten-thousandth of it.
        Assert.Equal(0.012f, saved.Controlsensitive, 5);
        Assert.Equal(1, saved.ControlType);
        Assert.False(saved.Music);
        Assert.Equal("Bravo", SaveLoadSystem.LoadProfileData().NickName);

        SceneManager.LoadScene(Scenes.MenuDay);
        player.Wait(3f);
        // The quality and music changes take effect only when the next menu scene starts.
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.False(GameObject.Find("MusicPlayer").GetComponent<AudioSource>().isPlaying);

        SceneManager.LoadScene(Scenes.TestMode);
        player.Wait(0.5f);
        var touch = Object.FindObjectOfType<TouchScreenControl_Engine>();
        // In test mode the rotate speed is the saved sensitivity times the camera's field of view,
        // and the private useGravity flag is on.
        Assert.Equal(0.012f * touch.NormalCamera.GetComponent<Camera>().fieldOfView, touch.RotateSpeed, 4);
        Assert.True((bool)Build.Get(touch, "useGravity"));
    }

    [Fact]
    public void CancelKeepsTheSavedSettingAndDefaultsRestoreQualityControlAndSensitivity()
    {
        var player = OpenSettings("settings-defaults", new SettingDatabase { Quality = QualitySave.High, ControlType = 1, Controlsensitive = 0.015f });
        player.Run("set Quality 1");
        // Cancel drops the unsaved quality change, so the save keeps High.
        player.Run("click CancelSetting");
        player.Run("click CloseSettings");
        Assert.Equal(QualitySave.High, SaveLoadSystem.LoadSetting().Quality);

        player.Run("click Settings");
        player.Wait(1.5f);
        player.Run("click DefaultGraphic");
        player.Run("click DefaultControl");
        player.Run("click SaveSetting");
        var saved = SaveLoadSystem.LoadSetting();
        Assert.Equal(QualitySave.Automatic, saved.Quality);
        Assert.Equal(0, saved.ControlType);
        // The default buttons restore Automatic quality, control type 0 and a sensitivity of
        // 0.005.
        Assert.Equal(0.005f, saved.Controlsensitive, 5);
    }
}
