/*
 * Checks that the start scene opens the day menu from hour 6 to hour 17 of local time and the
 * night menu otherwise, and that the loader scene, after a short stay, opens the scene index saved
 * with SaveSceneLoadDB.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartSceneOpensTheMenuForTheHourAndTheLoaderOpensTheSavedScene()
    {
        var player = Run.Start("start");
        Assert.Equal(Scenes.StartGame, SceneManager.GetActiveScene().buildIndex);
        player.Wait(1f);
        int hour = DateTime.Now.Hour;
        Assert.Equal(hour >= 6 && hour <= 17 ? Scenes.MenuDay : Scenes.MenuNight, SceneManager.GetActiveScene().buildIndex);

        SaveLoadSystem.SaveSceneLoadDB(Scenes.MenuNight);
        SceneManager.LoadScene(Scenes.Loader);
        // A tenth of a second after loading, the loader is still active; a second later the saved
        // night menu is.
        player.Wait(0.1f);
        Assert.Equal(Scenes.Loader, SceneManager.GetActiveScene().buildIndex);
        player.Wait(1f);
        Assert.Equal(Scenes.MenuNight, SceneManager.GetActiveScene().buildIndex);
    }
}
