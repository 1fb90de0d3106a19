// The start: builds the scene, then reads one player action a line from standard input (see
// Player.cs) and prints what `show` shows. `--save DIR` keeps the save in DIR instead of where the
// save stand-in's setting points (ES2.saveFolder; env ES2_SAVE_FOLDER).
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--save")
                ES2.saveFolder = args[i + 1];

        GameScene.Build();
        Player player = new Player();
        string line;
        while (!EngineLoop.quitRequested && (line = Console.ReadLine()) != null)
            Console.Write(player.Do(line));
        return 0;
    }
}
