// Stand-in for the Odnoklassniki (OK) login: initialises and signs in, on the next frame, as a fixed
// local test account.
using System;
using UnityEngine;

namespace Odnoklassniki
{
    public static class OK
    {
        public const string TestAccessToken = "local-test-ok-token";

        static OK()
        {
            EngineLoop.Resetting += () =>
            {
                IsInitialized = false;
                AccessToken = null;
            };
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken != null; } }

        public static string AccessToken { get; private set; }

        public static void Init(Action<bool> onInit)
        {
            NextFrame.Run(() =>
            {
                IsInitialized = true;
                onInit?.Invoke(true);
            });
        }

        /// <summary>
        /// No login page opens and sign-in never fails, unlike the real OK login.
        /// </summary>
        public static void Auth(Action<bool> onAuth)
        {
            NextFrame.Run(() =>
            {
                AccessToken = TestAccessToken;
                onAuth?.Invoke(true);
            });
        }
    }
}
