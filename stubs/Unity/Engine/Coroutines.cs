// Stand-in for Unity's coroutines, yield instructions and Invoke: the engine loop steps every running coroutine once a frame
// (after Update).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float currentProgress;

        public virtual bool isDone
        {
            get { return done; }
        }

        public virtual float progress
        {
            get { return currentProgress; }
        }

        internal void Finish()
        {
            done = true;
            currentProgress = 1f;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float waitUntilTime;
        internal int yieldFrame;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        public static void Stop(Coroutine c)
        {
            c.finished = true;
            running.Remove(c);
        }

        public static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (ReferenceEquals(c.owner, owner) && ReferenceEquals(c.routine, routine))
                {
                    Stop(c);
                }
            }
        }

        public static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (ReferenceEquals(c.owner, owner))
                {
                    Stop(c);
                }
            }
        }

        // Runs the coroutine until its next yield that waits.
        private static void Advance(Coroutine c)
        {
            c.waitingOn = null;
            while (!c.finished)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c.owner);
                    Stop(c);
                    return;
                }
                if (c.finished)
                {
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        Stop(c);
                        ResumeWaitersOf(c);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingOn = current;
                c.yieldFrame = Time.frameCount;
                if (current is WaitForSeconds wait)
                {
                    c.waitUntilTime = Time.time + wait.seconds;
                }
                return;
            }
        }

        // A coroutine that waits on another one goes on as soon as that one ends.
        private static void ResumeWaitersOf(Coroutine finished)
        {
            foreach (Coroutine waiter in running.ToArray())
            {
                if (ReferenceEquals(waiter.waitingOn, finished) && !waiter.finished)
                {
                    Advance(waiter);
                }
            }
        }

        private static bool Ready(Coroutine c)
        {
            object w = c.waitingOn;
            if (w is Coroutine other)
            {
                return other.finished;
            }
            if (c.yieldFrame >= Time.frameCount)
            {
                return false;
            }
            switch (w)
            {
                case WaitForSeconds _:
                    return Time.time >= c.waitUntilTime;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        public static void Step()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.finished)
                {
                    continue;
                }
                bool ready;
                try
                {
                    ready = Ready(c);
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c.owner);
                    Stop(c);
                    continue;
                }
                if (ready)
                {
                    Advance(c);
                }
            }
        }

        public static void Clear()
        {
            foreach (Coroutine c in running)
            {
                c.finished = true;
            }
            running.Clear();
        }
    }

    internal static class Invokes
    {
        private sealed class Entry
        {
            public MonoBehaviour owner;
            public string methodName;
            public float due;
        }

        private static readonly List<Entry> entries = new List<Entry>();

        public static void Add(MonoBehaviour owner, string methodName, float time)
        {
            if (Messages.Find(owner.GetType(), methodName, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            entries.Add(new Entry { owner = owner, methodName = methodName, due = Time.time + time });
        }

        public static void Cancel(MonoBehaviour owner, string methodName)
        {
            entries.RemoveAll(e => ReferenceEquals(e.owner, owner) && (methodName == null || e.methodName == methodName));
        }

        public static void Step()
        {
            foreach (Entry e in entries.ToArray())
            {
                if (!entries.Contains(e) || Time.time < e.due)
                {
                    continue;
                }
                if (e.owner.isDestroyed)
                {
                    entries.Remove(e);
                    continue;
                }
                entries.Remove(e);
                EngineLoop.Guard(() => Messages.Call(e.owner, e.methodName));
            }
        }

        public static void Clear()
        {
            entries.Clear();
        }
    }
}
