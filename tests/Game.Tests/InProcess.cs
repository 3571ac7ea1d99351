using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests that run the game's classes inside the test process share the stand-in's one scene and
    /// the game's statics, so they run one at a time.
    /// </summary>
    [CollectionDefinition("InProcess", DisableParallelization = true)]
    public class InProcessCollection { }

    /// <summary>
    /// One game inside the test process, started once as example/Program.cs starts it, in its own folder.
    /// </summary>
    public static class InProcessGame
    {
        static string _dir;

        /// <summary>Plays the host's commands ("; " between them) on the in-process game, starting it first if needed.</summary>
        public static void Play(string commands)
        {
            string old = Directory.GetCurrentDirectory();
            // One folder serves every in-process test. The working directory points there only
            // while the commands run, and it is restored even if they throw.
            Directory.SetCurrentDirectory(_dir ??= Directory.CreateTempSubdirectory("idlecar-inprocess").FullName);
            try
            {
                // The scene is built only when the game is not running yet, so later calls
                // continue the same game.
                if (Camera.main == null || GameController._instance == null || GameController._instance._mapRoot == null)
                {
                    GameObject camera = new GameObject("Main Camera");
                    camera.AddComponent<Camera>();
                    camera.AddComponent<CommonWorkFlow.ShakeCamera>();
                    new GameObject("GameController").AddComponent<GameController>();
                }
                Host.Run(new StringReader(commands.Replace("; ", "\n")));
            }
            finally { Directory.SetCurrentDirectory(old); }
        }

        /// <summary>The in-process game past its tutorial.</summary>
        public static MapRoot Started()
        {
            Play("wait 1");
            // The tutorial is played at most once, and later calls find it done.
            if (GameDataUtils.IsinGuidance)
                Play(Tutorial.Commands);
            Assert.False(GameDataUtils.IsinGuidance);
            return GameController._instance._mapRoot;
        }
    }
}
