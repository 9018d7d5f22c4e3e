// Stand-in for the Unity Ads network: always ready (unless a test calls SetReadyForTests(false));
// every ad shown finishes on the next frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        private static bool ready = true;

        static Advertisement()
        {
            EngineLoop.Resetting += () =>
            {
                isInitialized = false;
                ready = true;
            };
        }

        // Stand-in only: a test makes the network have no ad to show.
        public static void SetReadyForTests(bool value)
        {
            ready = value;
        }

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placementId = null)
        {
            return ready;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            NextFrame.Run(() =>
            {
                if (options != null && options.resultCallback != null)
                {
                    options.resultCallback(ShowResult.Finished);
                }
            });
        }
    }
}
