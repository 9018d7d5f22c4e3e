/*
 * Wraps Unity Ads for two kinds of ads: interstitials and rewarded videos. The static constructor
 * initializes the ad network on first use of the class, and each show call initializes again if it
 * is not yet done. An interstitial is skipped for players marked as payers or when none is ready,
 * and watchedInter is set only when one is actually shown. A rewarded video reports its result
 * through a callback that carries a tag: a finished "fastGame" video posts the fast-game view, and
 * any other finished video posts a normal view and may start the wait for the next one. A failed
 * or unavailable video opens the no-ads popup, while a skipped one grants nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace WelbeLix
{
    // The ad network: an interstitial between games for players who never paid, and rewarded videos
    // whose reward the server grants (free chips, or the fast game's entry).
    public static class AdsManager
    {
        #region Fields

        private const string gameId = "YOUR_UNITY_ADS_GAME_ID";
        private const string interstitialPlacement = "video";
        private const string rewardedPlacement = "rewardedVideo";

        public static bool payer;           // the player has bought something: no interstitials
        public static bool watchedInter;    // an interstitial was shown since the last game ended
        public static int waitForVideo;     // milliseconds until the next free-chips video, from the game config

        #endregion

        #region Initialization

        static AdsManager()
        {
            Initialize();
        }

        private static void Initialize()
        {
            // The second argument turns test mode off.
            if (!Advertisement.isInitialized)
                Advertisement.Initialize(gameId, false);
        }

        #endregion

        #region Show

        public static void ShowInterstitial()
        {
            Initialize();
            // Payers see no interstitials, and an unready placement is skipped silently, without
            // the no-ads popup that rewarded videos show.
            if (payer || !Advertisement.IsReady(interstitialPlacement))
                return;

            watchedInter = true;
            Advertisement.Show(interstitialPlacement, new ShowOptions());
        }

        public static void ShowRewarded()
        {
            // An empty tag takes the non-fast-game branch of the result handler, so this grants
            // the free-chips reward.
            ShowRewardedWithTag(string.Empty);
        }

        public static void ShowRewardedWithTag(string tag)
        {
            Initialize();
            if (!Advertisement.IsReady(rewardedPlacement))
            {
                ShowNoAds();
                return;
            }

            ShowOptions options = new ShowOptions();
            // The lambda captures the tag, so the result handler knows which reward this video was
            // for.
            options.resultCallback = result => OnRewardedResult(result, tag);
            Advertisement.Show(rewardedPlacement, options);
        }

        #endregion

        #region Callbacks

        private static void OnRewardedResult(ShowResult result, string tag)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    if (tag == "fastGame")
                    {
                        FrontEndManager.instance.post_fastGameVideoViewed();
                    }
                    else
                    {
                        FrontEndManager.instance.post_videoViewed();
                        // The wait is passed on only when the config gave a positive value and a
                        // handler is attached; the null check avoids invoking a delegate nobody
                        // subscribed to.
                        if (waitForVideo > 0 && FrontEndManager.onGetVideoTime != null)
                            FrontEndManager.onGetVideoTime(waitForVideo);
                    }
                    break;

                case ShowResult.Failed:
                    ShowNoAds();
                    break;

                case ShowResult.Skipped:
                    break;
            }
        }

        private static void ShowNoAds()
        {
            if (NoAdsPopup.instance != null)
                NoAdsPopup.instance.Show();
        }

        #endregion
    }
}
