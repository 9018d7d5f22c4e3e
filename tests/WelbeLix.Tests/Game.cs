using System.IO;
using Player;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace WelbeLix.Tests
{
    // Starts the game as the player does, on a fresh data folder, and steps its frames.
    public static class Game
    {
        public const float Frame = 1f / 30f;

        public static string NewDataPath()
        {
            string path = Path.Combine(Path.GetTempPath(), "welbelix-tests", Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            return path;
        }

        public static void Start(string dataPath)
        {
            System.Environment.SetEnvironmentVariable("WELBELIX_DATA_PATH", dataPath);
            EngineLoop.Reset();
            Scenes.Register();
            EngineLoop.LoadScene("Splash");
        }

        public static bool StepUntil(System.Func<bool> done, float seconds = 30f)
        {
            for (float time = 0; time < seconds; time += Frame)
            {
                if (done())
                {
                    return true;
                }
                EngineLoop.Step(Frame);
            }
            return done();
        }

        public static bool Shown(string name)
        {
            return Commands.Find(name) != null;
        }
    }
}
