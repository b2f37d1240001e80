using System;
using System.IO;
using UnityEngine;

namespace MTD.Host
{
    /// <summary>
    /// Plays the game headless, doing the Unity player's part: it builds the scene, runs frames and
    /// reads commands from standard input. The exit code is 1 when the game logged an error.
    ///   dotnet run --project host -- [--data DIR] [--cheat]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = "save";
            bool cheat = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    data = args[++i];
                }
                else if (args[i] == "--cheat")
                {
                    cheat = true;
                }
            }
            Application.persistentDataPath = Path.GetFullPath(data);

            GameScene.Build(cheat);
            EngineLoop.Run(2f, Commands.FrameStep);
            Console.WriteLine("ready");

            string line;
            while (Application.isPlaying && (line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                {
                    break;
                }
                Console.Write(Commands.Run(line));
            }
            EngineLoop.Quit();
            return Debug.ErrorCount > 0 ? 1 : 0;
        }
    }
}
