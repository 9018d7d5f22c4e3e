// Stand-in for the Unity Ads network: always ready; every ad shown finishes on the next frame.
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

        static Advertisement()
        {
            EngineLoop.Resetting += () => isInitialized = false;
        }

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placementId = null)
        {
            return true;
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
