// Stand-in part of the outside services (sign-in, ads, app store): their answers come back on the
// main thread's next frame, as the real services answer later, never inside the call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class NextFrame
    {
        private static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

        static NextFrame()
        {
            EngineLoop.FrameUpdate += RunDue;
            EngineLoop.Resetting += () =>
            {
                lock (pending)
                {
                    pending.Clear();
                }
            };
        }

        public static void Run(Action action)
        {
            lock (pending)
            {
                pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
            }
        }

        private static void RunDue()
        {
            var due = new List<Action>();
            lock (pending)
            {
                for (int index = 0; index < pending.Count; index++)
                {
                    if (pending[index].Key < Time.frameCount)
                    {
                        due.Add(pending[index].Value);
                        pending.RemoveAt(index);
                        index--;
                    }
                }
            }
            foreach (Action action in due)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
