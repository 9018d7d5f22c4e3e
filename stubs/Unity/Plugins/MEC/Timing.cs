// Stand-in for More Effective Coroutines (MEC): Timing.RunCoroutine and Timing.CallDelayed on the frame loop.
// A coroutine yields a float: a time (in Timing's own clock, scaled game time) to wait until, or anything
// not later than now to go on next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
    public struct CoroutineHandle
    {
    }

    public class Timing
    {
        sealed class Process
        {
            public IEnumerator<float> routine;
            public float resumeAt;
        }

        static readonly List<Process> processes = new List<Process>();
        static float localTime;

        static Timing()
        {
            EngineLoop.FrameUpdate += Update;
            EngineLoop.Resetting += Clear;
        }

        // Runs the first step now and the rest on the following frames
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            if (coroutine == null)
            {
                return new CoroutineHandle();
            }
            Process process = new Process { routine = coroutine };
            if (MoveNext(process))
            {
                processes.Add(process);
            }
            return new CoroutineHandle();
        }

        public static CoroutineHandle CallDelayed(float delay, Action action)
        {
            return action == null ? new CoroutineHandle() : RunCoroutine(DelayedCall(delay, action));
        }

        static IEnumerator<float> DelayedCall(float delay, Action action)
        {
            yield return localTime + delay;
            action();
        }

        static bool MoveNext(Process process)
        {
            try
            {
                if (!process.routine.MoveNext())
                {
                    return false;
                }
                process.resumeAt = process.routine.Current;
                return true;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        static void Update()
        {
            localTime += Time.deltaTime;
            foreach (Process process in processes.ToArray())
            {
                if (process.resumeAt > localTime)
                {
                    continue;
                }
                if (!MoveNext(process))
                {
                    processes.Remove(process);
                }
            }
        }

        static void Clear()
        {
            processes.Clear();
            localTime = 0f;
        }
    }
}
