// Stand-in for Battlehub's Dispatcher: BeginInvoke, from any thread, queues an action that runs on the main thread
// in the next frame (the game's socket callbacks arrive on other threads).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Battlehub.Dispatcher
{
    public class Dispatcher
    {
        static readonly Dispatcher current = new Dispatcher();

        readonly object gate = new object();
        Queue<Action> queue = new Queue<Action>();

        static Dispatcher()
        {
            EngineLoop.FrameUpdate += current.Drain;
            EngineLoop.Resetting += current.Clear;
        }

        public static Dispatcher Current
        {
            get { return current; }
        }

        public void BeginInvoke(Action action)
        {
            lock (gate)
            {
                queue.Enqueue(action);
            }
        }

        // Runs what was queued before this frame; actions queued meanwhile wait for the next frame
        void Drain()
        {
            Queue<Action> due;
            lock (gate)
            {
                if (queue.Count == 0)
                {
                    return;
                }
                due = queue;
                queue = new Queue<Action>();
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

        void Clear()
        {
            lock (gate)
            {
                queue.Clear();
            }
        }
    }
}
