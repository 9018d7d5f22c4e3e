using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace WelbeLix.Tests
{
    // Starts the game as the player does, on a fresh data folder, and steps its frames.
    public static class Game
    {
        /// <summary>
        /// 30 frames per game second, so StepUntil's default 30 s is 900 steps.
        /// </summary>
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
            EndPreviousStart();
            Scenes.Register();
            EngineLoop.LoadScene("Splash");
        }

        // The game's static fields as a new process has them: read before the first start.
        private static readonly (FieldInfo field, object value)[] FirstValues = typeof(MenuManager).Assembly.GetTypes()
            .Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .Select(f => (f, f.GetValue(null)))
            .ToArray();

        /// <summary>
        /// This explicit static constructor drops beforefieldinit. FirstValues is therefore read at
        /// Game's first use, before any start has changed the game's statics.
        /// </summary>
        static Game()
        {
        }

        // The previous start ends as its process would: it quits (its socket closes, with no reconnecting) and the reset
        // drops its objects, its queued work and any other socket it opened; then the game's static state is a new
        // process's (no handlers, objects or sockets of the last start, nobody in a game), with empty collections anew.
        private static void EndPreviousStart()
        {
            // This is read by reflection, so a renamed field makes GetField give null and this
            // line throw.
            var socket = (ScClient.Socket)typeof(FrontEndManager).GetField("socket", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            socket?.setListerner(null);
            EngineLoop.Quit();
            EngineLoop.Reset();
            foreach ((FieldInfo field, object value) in FirstValues)
            {
                // A collection is replaced with a new empty one of its own type, since the object
                // read first has been filled since. Other values, null included, are restored as
                // read.
                field.SetValue(null, value is System.Collections.ICollection ? System.Activator.CreateInstance(value.GetType()) : value);
            }
        }

        public static bool StepUntil(System.Func<bool> done, float seconds = 30f)
        {
            // Game time only, with no sleeping, so these frames run as fast as the machine allows.
            // done is checked once more after the last frame.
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

        // Game time passing, as a person waits for a panel to slide in.
        public static void Wait(float seconds)
        {
            StepUntil(() => false, seconds);
        }

        // The game server stand-in, in-process on a free port, with the game pointed at it.
        public static GameServer StartServer(string dataDir = null)
        {
            var server = new GameServer(dataDir);
            int port = server.Start();
            // This must be set before the game starts; each call points the game at the newest
            // server.
            System.Environment.SetEnvironmentVariable("GAME_API_HOST", "127.0.0.1:" + port);
            return server;
        }

        // A copy of the server's data folder, to change an answer in.
        public static string CopyServerData()
        {
            string copy = NewDataPath();
            string data = Path.Combine(System.AppContext.BaseDirectory, "data");
            foreach (string file in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
            {
                // Relative paths keep the folder layout of data in the copy.
                string target = Path.Combine(copy, Path.GetRelativePath(data, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            return copy;
        }

        // A first start on a fresh data folder, through the language choice (English) to the Main scene.
        public static void StartInEnglish(string dataPath)
        {
            Start(dataPath);
            StepUntil(() => Shown("btnEnglish"));
            Commands.Click("btnEnglish");
            StepUntil(() => Shown("loginGuestButton"));
        }

        // Steps frames in real time, for answers that come over the network.
        public static bool WaitUntil(System.Func<bool> done, float seconds = 20f)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                if (done())
                {
                    return true;
                }
                EngineLoop.Step(Frame);
                // Only 5 ms of sleep per 1/30 s frame, so game time here runs ahead of real time,
                // unlike in ChipsTests.Step.
                System.Threading.Thread.Sleep(5);
            }
            return done();
        }

        public static string Text(string name)
        {
            GameObject shown = Commands.Find(name);
            return shown != null ? shown.GetComponent<UnityEngine.UI.Text>()?.text : null;
        }
    }
}
