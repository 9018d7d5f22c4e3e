/*
 * Runs the game headless in real time, driven by a host over standard input and output. A
 * background thread reads one command per line into a shared concurrent queue, and the main thread
 * drains that queue at the start of every frame. After registering the scenes and loading Splash,
 * each frame first answers queued commands by writing what Commands.Run returns, then steps the
 * engine by a fixed 1/60 s. A "quit" command, the end of input or a quit request from the engine
 * shuts the engine down and returns.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Player
{
    // The start: registers the scenes, loads Splash and runs the frame loop in real time,
    // taking the host's commands (click, type, screen, quit) from standard input, one a line.
    public static class Program
    {
        /// <summary>
        /// About 16.67 ms; every Step advances the game by this fixed amount, whatever real time
        /// has passed.
        /// </summary>
        private const float FrameTime = 1f / 60f;

        public static void Main(string[] args)
        {
            var commands = new ConcurrentQueue<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    commands.Enqueue(line);
                }
                // When the host closes standard input, a queued quit ends the loop.
                commands.Enqueue("quit");
            });
            // A background thread does not keep the process alive after Main returns while it is
            // still blocked in ReadLine.
            reader.IsBackground = true;
            reader.Start();

            Scenes.Register();
            EngineLoop.LoadScene("Splash");

            var clock = Stopwatch.StartNew();
            long frame = 0;
            while (true)
            {
                while (commands.TryDequeue(out string command))
                {
                    // Trimmed, so "quit" with surrounding spaces or a trailing carriage return
                    // still stops the program.
                    if (command.Trim() == "quit")
                    {
                        EngineLoop.Quit();
                        return;
                    }
                    Console.Write(Commands.Run(command));
                }

                EngineLoop.Step(FrameTime);
                if (EngineLoop.QuitRequested)
                {
                    EngineLoop.Quit();
                    return;
                }
                frame++;
                // Frames are paced against an absolute schedule, so lateness does not add up:
                // frame 3 is due at 50 ms, and if 40 ms have passed the loop sleeps 10 ms; if it
                // is already behind, it skips sleeping and catches up.
                int wait = (int)(frame * FrameTime * 1000 - clock.ElapsedMilliseconds);
                if (wait > 0)
                {
                    Thread.Sleep(wait);
                }
            }
        }
    }
}
