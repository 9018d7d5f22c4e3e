// Stand-in for the Google Play Games plugin: sign-in always succeeds, on the next frame,
// as a fixed local test account.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public const string TestUserEmail = "test.player@local.test";

        private static PlayGamesPlatform instance;
        private bool authenticated;

        static PlayGamesPlatform()
        {
            EngineLoop.Resetting += () => instance = null;
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        /// <summary>
        /// The configuration is ignored, so RequestEmail has no effect; the test email is given
        /// after sign-in either way.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        /// <summary>
        /// No sign-in screen opens and sign-in never fails, unlike the real plugin.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            NextFrame.Run(() =>
            {
                authenticated = true;
                callback?.Invoke(true);
            });
        }

        public string GetUserEmail()
        {
            return authenticated ? TestUserEmail : null;
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder RequestEmail()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
