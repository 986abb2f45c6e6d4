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
}
