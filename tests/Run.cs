// Shared by the tests: each test plays a new run of the game in a data folder of its own.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Run
{
    /// <summary>The game asks www.google.com for the time (SaveLoadSystem.GetOnlineTime): here the local Date server answers.</summary>
    static Run() { Environment.SetEnvironmentVariable("http_proxy", DateServer.Start()); }

    /// <summary>Points the data folder at a new empty folder and starts the game as `dotnet run --project play` does.</summary>
    public static Player Start(string name)
    {
        var folder = Path.Combine(Path.GetTempPath(), "tank-tests", name + "-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        var player = new Player();
        player.Start();
        // The same draws each run, so a test's battle plays out the same way every time.
        UnityEngine.Random.InitState(1);
        return player;
    }

    /// <summary>The first map by day, opened as MainMenu_Manager.EnterScene does, waited until the HUD shows.</summary>
    public static Player Map0(string name)
    {
        var player = Start(name);
        UnityEngine.PlayerPrefs.SetString("NATION_NAME", "USA");
        player.Wait(1f);
        UnityEngine.PlayerPrefs.SetString("ARCADE_TIMECONDITION", "DAY");
        UnityEngine.PlayerPrefs.SetString("ARCADE_DIFFICULTY", "MEDIUM");
        UnityEngine.Object.FindObjectOfType<MainMenu_Manager>().EnterScene(0);
        player.Wait(1f);
        for (int i = 0; i < 12 && !GamePlay_Manager.Instance.MainCanvas.activeSelf; i++) player.Wait(0.5f);
        return player;
    }

    /// <summary>Runs the frames until the condition holds, for at most the given game seconds.</summary>
    public static void Until(Player player, Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.5f) player.Wait(0.5f);
        Assert.True(done());
    }
}
