using System;
using System.IO;
using Melsatra;
using MTD.Host;
using MTD.Managers;
using MTD.Services;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MTD.Tests
{
    /// <summary>
    /// The game built and started as the host does it, on a save folder of its own, played by the
    /// host's commands. Errors in game code fail the test.
    /// </summary>
    public sealed class Game : IDisposable
    {
        public string DataPath { get; }

        /// <summary>beforeStart can write the save folder (event file, preferences) first.</summary>
        public Game(string dataPath = null, bool cheat = false, Action<string> beforeStart = null)
        {
            DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "mtd-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataPath);
            EngineLoop.Reset();
            EngineLoop.ThrowOnError = true;
            Application.persistentDataPath = DataPath;
            UnityEngine.Random.InitState(1);
            beforeStart?.Invoke(DataPath);
            GameScene.Build(cheat);
            Run(2f);
        }

        /// <summary>A first launch with the tutorial skipped by its button: the wave runs.</summary>
        public static Game Played(bool cheat = true, Action<string> beforeStart = null)
        {
            var game = new Game(cheat: cheat, beforeStart: beforeStart);
            game.Do("call HUDView OnSkipTutorialButtonClick");
            return game;
        }

        public IUserService User { get { return SC.Resolve<IUserService>(); } }

        public ViewManager ViewManager { get { return UnityEngine.Object.FindObjectOfType<ViewManager>(); } }

        public string Do(string command)
        {
            return Commands.Run(command);
        }

        /// <summary>What the game logs while the action runs.</summary>
        public static string Logged(Action action)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        public void Run(float seconds)
        {
            EngineLoop.Run(seconds, Commands.FrameStep);
        }

        /// <summary>Quits as the host's quit does; the save folder stays for the next launch.</summary>
        public void Quit()
        {
            EngineLoop.Quit();
            SC.Resolve<MTDSQLiteDatabaseService>().Close();
        }

        public void Dispose()
        {
            if (Application.isPlaying)
            {
                Quit();
            }
            EngineLoop.Reset();
        }
    }
}
