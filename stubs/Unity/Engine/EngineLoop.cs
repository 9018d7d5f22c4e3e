// Stand-in for the Unity player's frame loop and scene loading: the host (player/ and the tests) registers what each scene
// holds, loads scenes and steps frames. It sends the lifecycle messages, runs Invoke, coroutines and the plugins' per-frame
// work, and destroys objects at the end of the frame. Every exception from the game's code is logged and the frame goes on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private sealed class PendingLoad
        {
            public string name;
            public bool additive;
            public AsyncOperation operation;
        }

        private sealed class PendingDestroy
        {
            public Object target;
            public float due;
        }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
        private static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
        private static readonly List<MonoBehaviour> held = new List<MonoBehaviour>();
        private static int holding;
        private static float fixedAccumulator;

        // Plugins (tweens, timing, dispatcher) do their per-frame work here, after coroutines and before LateUpdate.
        public static event Action FrameUpdate;

        // Raised by Reset, so that plugins clear their own state.
        public static event Action Resetting;

        // Set when the game calls Application.Quit; the host ends its loop.
        public static bool QuitRequested { get; internal set; }

        // Every live GameObject, in creation order.
        public static IEnumerable<GameObject> Objects
        {
            get { return LiveObjects(); }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Single-mode load, now: destroys every object that is not DontDestroyOnLoad, then builds the scene.
        public static void LoadScene(string name)
        {
            LoadSceneNow(name, false);
        }

        // One frame.
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);

            RunPendingLoads();

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.enableCalled && !mb.startCalled && !mb.isDestroyed)
                {
                    mb.startCalled = true;
                    Messages.Send(mb, "Start");
                }
            }

            fixedAccumulator += Time.deltaTime;
            // At most five FixedUpdate calls run per frame, and any backlog still longer than one
            // fixed step after that is dropped. Unity instead limits catch-up through
            // Time.maximumDeltaTime, so after a long frame this stub can run fewer fixed steps
            // than the player would.
            for (int i = 0; i < 5 && fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f; i++)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                SendToRunning("FixedUpdate");
            }
            if (fixedAccumulator > Time.fixedDeltaTime)
            {
                fixedAccumulator = 0f;
            }

            SendToRunning("Update");
            Invokes.Step();
            Coroutines.Step();

            Action frameUpdate = FrameUpdate;
            if (frameUpdate != null)
            {
                foreach (Delegate d in frameUpdate.GetInvocationList())
                {
                    Guard((Action)d);
                }
            }

            SendToRunning("LateUpdate");
            RunPendingDestroys();
        }

        // Between tests: every object dropped without callbacks, time back to 0, scenes and pending loads cleared,
        // PlayerPrefs read again from its file. FrameUpdate subscribers stay.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.isDestroyed = true;
                foreach (Component c in go.components)
                {
                    c.isDestroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            held.Clear();
            holding = 0;
            scenes.Clear();
            pendingLoads.Clear();
            pendingDestroys.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Time.ResetClock();
            fixedAccumulator = 0f;
            QuitRequested = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PlayerPrefs.Reload();
            Action resetting = Resetting;
            if (resetting != null)
            {
                foreach (Delegate d in resetting.GetInvocationList())
                {
                    Guard((Action)d);
                }
            }
        }

        // OnApplicationQuit on every component of the active objects.
        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.isDestroyed && mb.gameObject.activeInHierarchy)
                {
                    Messages.Send(mb, "OnApplicationQuit");
                }
            }
        }

        // Engine internals

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static List<GameObject> LiveObjects()
        {
            List<GameObject> live = new List<GameObject>(objects.Count);
            foreach (GameObject go in objects)
            {
                if (!go.isDestroyed)
                {
                    live.Add(go);
                }
            }
            return live;
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(Messages.Unwrap(e));
            }
        }

        internal static void Hold(Action action)
        {
            holding++;
            try
            {
                action();
            }
            finally
            {
                holding--;
                if (holding == 0)
                {
                    ReleaseHeld();
                }
            }
        }

        private static void ReleaseHeld()
        {
            MonoBehaviour[] batch = held.ToArray();
            held.Clear();
            foreach (MonoBehaviour mb in batch)
            {
                if (!mb.isDestroyed && mb.gameObject.activeInHierarchy)
                {
                    Activate(mb);
                }
            }
        }

        // A new script: while a scene build or Instantiate holds them back, its Awake and OnEnable wait (in creation order).
        internal static void Track(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (holding > 0)
            {
                held.Add(mb);
            }
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (holding == 0 && !mb.isDestroyed && mb.gameObject.activeInHierarchy)
            {
                Activate(mb);
            }
        }

        private static void Activate(MonoBehaviour mb)
        {
            if (!mb.awakeCalled)
            {
                mb.awakeCalled = true;
                Messages.Send(mb, "Awake");
            }
            if (mb.isDestroyed || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.enabledFlag && !mb.enableCalled)
            {
                mb.enableCalled = true;
                Messages.Send(mb, "OnEnable");
            }
        }

        private static void Deactivate(MonoBehaviour mb)
        {
            if (mb.enableCalled)
            {
                mb.enableCalled = false;
                Messages.Send(mb, "OnDisable");
            }
        }

        // Called when a GameObject's activeInHierarchy may have changed (SetActive, SetParent).
        internal static void RefreshHierarchy(GameObject go)
        {
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.isDestroyed)
                {
                    continue;
                }
                if (active)
                {
                    if (mb.awakeCalled || holding == 0)
                    {
                        Activate(mb);
                    }
                }
                else
                {
                    Coroutines.StopAll(mb);
                    Deactivate(mb);
                }
                if (go.activeInHierarchy != active)
                {
                    return;
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf && !child.gameObject.isDestroyed)
                {
                    RefreshHierarchy(child.gameObject);
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awakeCalled || mb.isDestroyed || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.enabledFlag)
            {
                Activate(mb);
            }
            else
            {
                Deactivate(mb);
            }
        }

        private static void SendToRunning(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.enableCalled && mb.startCalled && !mb.isDestroyed)
                {
                    Messages.Send(mb, message);
                }
            }
        }

        // Destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new PendingDestroy { target = obj, due = Time.time + Math.Max(0f, delay) });
        }

        private static void RunPendingDestroys()
        {
            for (int round = 0; round < 10; round++)
            {
                List<PendingDestroy> due = pendingDestroys.FindAll(p => p.due <= Time.time);
                if (due.Count == 0)
                {
                    return;
                }
                pendingDestroys.RemoveAll(p => p.due <= Time.time);
                foreach (PendingDestroy p in due)
                {
                    DestroyNow(p.target);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed || obj.isDying)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(go, tree);
                foreach (GameObject g in tree)
                {
                    g.isDying = true;
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && !mb.isDestroyed)
                        {
                            Coroutines.StopAll(mb);
                            Deactivate(mb);
                        }
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awakeCalled && !mb.isDestroyed)
                        {
                            Messages.Send(mb, "OnDestroy");
                        }
                    }
                }
                go.transform.parentTransform?.children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components)
                    {
                        Finish(c);
                    }
                    g.isDestroyed = true;
                    objects.Remove(g);
                }
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (obj is Component component)
            {
                component.isDying = true;
                if (component is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                    Deactivate(mb);
                    if (mb.awakeCalled)
                    {
                        Messages.Send(mb, "OnDestroy");
                    }
                }
                component.gameObject?.components.Remove(component);
                Finish(component);
                return;
            }
            obj.isDestroyed = true;
        }

        private static void Finish(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
                behaviours.Remove(mb);
            }
            c.isDestroyed = true;
        }

        private static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children)
            {
                CollectTree(child.gameObject, into);
            }
        }

        // Scenes

        internal static AsyncOperation QueueLoad(string name, bool additive)
        {
            PendingLoad load = new PendingLoad { name = name, additive = additive, operation = new AsyncOperation() };
            // Progress reads 0.9 as soon as the load is queued, and the scene is built at the
            // start of the next Step. In Unity, progress rises while the scene loads in the
            // background, which can take several frames.
            load.operation.currentProgress = 0.9f;
            pendingLoads.Add(load);
            return load.operation;
        }

        private static void RunPendingLoads()
        {
            foreach (PendingLoad load in pendingLoads.ToArray())
            {
                pendingLoads.Remove(load);
                LoadSceneNow(load.name, load.additive);
                load.operation.Finish();
            }
        }

        private static void LoadSceneNow(string name, bool additive)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            if (!additive)
            {
                foreach (GameObject go in LiveObjects())
                {
                    if (go.transform.parent == null && !go.dontDestroyOnLoad)
                    {
                        DestroyNow(go);
                    }
                }
                pendingDestroys.RemoveAll(p => p.target.isDestroyed);
            }
            Hold(() =>
            {
                try
                {
                    build();
                }
                catch (Exception e)
                {
                    Debug.LogException(Messages.Unwrap(e));
                }
            });
        }
    }
}
