/*
 * Signs the player in through Facebook or Odnoklassniki and hands the access token to
 * FrontEndManager.post_socialLogin, with true for Facebook and false for Odnoklassniki. It also
 * shares the best score and sends friend invites through Facebook. Every Facebook action goes
 * through WithFB, which sets up the SDK when it is not yet initialised and then runs the action.
 * Either network reuses a live session before asking the player to log in. A failed sign-in,
 * whether in SDK setup or in login, ends in LoginFailed.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Odnoklassniki;
using UnityEngine;

namespace WelbeLix
{
    // Sign-in through Facebook or Odnoklassniki, whose access token the game server takes for the player's account;
    // sharing a best score and inviting friends through Facebook.
    public static class SocialManager
    {
        #region Fields

        /// <summary>
        /// Asked for at each Facebook login that has no live session to reuse.
        /// </summary>
        private static readonly List<string> readPermissions = new List<string> { "public_profile", "email", "user_friends" };

        private const string gameUrl = "https://cardgame.example/";
        private const string gameTitle = "Bazar Blot";

        public static bool IsFB
        {
            get { return Settings.authType == Settings.AuthorizationType.FB; }
        }

        #endregion

        #region Facebook

        public static void InitFB()
        {
            WithFB(LoginFB, () => LoginFailed(false));
        }

        private static void LoginFB()
        {
            // A live session with a token is reused, so the player sees no login dialog.
            if (FB.IsLoggedIn && AccessToken.CurrentAccessToken != null)
            {
                FrontEndManager.instance.post_socialLogin(AccessToken.CurrentAccessToken.TokenString, true);
                return;
            }

            FB.LogInWithReadPermissions(readPermissions, result =>
            {
                // Success needs all four checks: logged in, no error, not cancelled, and a token.
                // A cancelled dialog therefore counts as a failure like any error.
                if (FB.IsLoggedIn && string.IsNullOrEmpty(result.Error) && !result.Cancelled && result.AccessToken != null)
                    FrontEndManager.instance.post_socialLogin(result.AccessToken.TokenString, true);
                else
                    LoginFailed(false);
            });
        }

        public static void Share()
        {
            // onFailed is null here, so if the SDK cannot initialise, the share is dropped without
            // a message.
            WithFB(() =>
            {
                FB.ShareLink(new Uri(gameUrl), gameTitle, "My new best score: " + Account.currentBestScore, callback: result =>
                {
                    if (!string.IsNullOrEmpty(result.Error))
                        Debug.LogWarning("Share failed: " + result.Error);
                });
            }, null);
        }

        public static void InviteFriend()
        {
            WithFB(() =>
            {
                FB.AppRequest("Come and play " + gameTitle + " with me!", title: gameTitle, callback: result =>
                {
                    if (!string.IsNullOrEmpty(result.Error))
                        Debug.LogWarning("Invite failed: " + result.Error);
                });
            }, null);
        }

        /// <summary>
        /// Runs onReady at once when the SDK is initialised. Otherwise it calls FB.Init first and,
        /// from its callback, runs onReady on success or onFailed (when given) on failure.
        /// </summary>
        private static void WithFB(Action onReady, Action onFailed)
        {
            if (FB.IsInitialized)
            {
                onReady();
                return;
            }

            FB.Init(() =>
            {
                if (FB.IsInitialized)
                {
                    // Reached only on the init path, so ActivateApp runs once per FB.Init made
                    // here and not on later calls.
                    FB.ActivateApp();
                    onReady();
                }
                else if (onFailed != null)
                {
                    onFailed();
                }
            });
        }

        #endregion

        #region Odnoklassniki

        public static void InitOK()
        {
            // Mirrors WithFB for Odnoklassniki, but a failed init always goes to
            // LoginFailed(true).
            if (OK.IsInitialized)
            {
                LoginOK();
                return;
            }

            OK.Init(success =>
            {
                if (success)
                    LoginOK();
                else
                    LoginFailed(true);
            });
        }

        private static void LoginOK()
        {
            // An existing Odnoklassniki session skips OK.Auth and sends its token straight away.
            if (OK.IsLoggedIn)
            {
                FrontEndManager.instance.post_socialLogin(OK.AccessToken, false);
                return;
            }

            OK.Auth(success =>
            {
                if (success)
                    FrontEndManager.instance.post_socialLogin(OK.AccessToken, false);
                else
                    LoginFailed(true);
            });
        }

        #endregion

        #region Failure

        // As a refused sign-in at the game server: the loading shown for a remembered sign-in goes, the player signs in anew
        private static void LoginFailed(bool isOK)
        {
            Debug.LogWarning((isOK ? "OK" : "Facebook") + " login failed");

            // Only Odnoklassniki failures raise onAuthOKFailed; Facebook failures only log and
            // reset.
            if (isOK && FrontEndManager.onAuthOKFailed != null)
                FrontEndManager.onAuthOKFailed();

            // The stop and the reset run only while a sign-in type is stored, so a later failure
            // only logs and notifies.
            if (Settings.authType != Settings.AuthorizationType.None)
            {
                LoginLoading.Stop();
                Settings.SetAuthType(Settings.AuthorizationType.None);
            }
        }

        #endregion
    }
}
