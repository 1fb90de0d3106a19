// What every test shares: a fresh save folder, the scene of the start, and a player who acts on it.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>A new, empty save folder: the next start is a first run.</summary>
    public static string NewSave()
    {
        return Directory.CreateTempSubdirectory("save").FullName;
    }

    /// <summary>Starts the game on that save (a new one by default) and waits past the logo.</summary>
    public static Player Start(string save = null)
    {
        ES2.saveFolder = save ?? NewSave();
        GameScene.Build();
        Player player = new Player();
        player.Do("wait 5");
        return player;
    }

    /// <summary>Runs each action in turn and returns what the last one printed.</summary>
    public static string Do(this Player player, params string[] lines)
    {
        string printed = "";
        foreach (string line in lines)
            printed = player.Do(line);
        return printed;
    }
}
