// The start: plays the engine's part. It starts the local Date server (stubs/DateServer) unless http_proxy is set,
// registers each scene's set-up, loads scene 0, then reads typed commands, one a line, runs the frames and prints the
// screen after each.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        // SaveLoadSystem.GetOnlineTime asks www.google.com for the time: unless a proxy is set, the local Date server answers.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy"))) Environment.SetEnvironmentVariable("http_proxy", DateServer.Start());
        var player = new Player();
        player.Start();
        Console.Write(player.Screen());
        string line;
        while (!player.Quit && (line = Console.ReadLine()) != null)
        {
            var answer = player.Run(line);
            if (answer != "") Console.WriteLine(answer);
            Console.Write(player.Screen());
        }
    }
}
