// Stand-in for the Facebook SDK (Facebook.Unity): initialises and signs in, on the next frame, as a fixed
// local test account; sharing shows the share dialog's post on the console and succeeds, invitations succeed with no effect.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IShareResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    public class AccessToken
    {
        public const string TestTokenString = "local-test-facebook-token";

        internal AccessToken(string tokenString)
        {
            TokenString = tokenString;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; private set; }
    }

    internal class Result : ILoginResult, IShareResult, IAppRequestResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
    }

    public static class FB
    {
        static FB()
        {
            EngineLoop.Resetting += () =>
            {
                IsInitialized = false;
                AccessToken.CurrentAccessToken = null;
            };
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            NextFrame.Run(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        /// <summary>
        /// Does nothing here; the real SDK logs an app-activation event.
        /// </summary>
        public static void ActivateApp()
        {
        }

        /// <summary>
        /// Permissions are ignored and no dialog appears; unlike the real SDK, sign-in never fails
        /// or is cancelled.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            NextFrame.Run(() =>
            {
                var token = new AccessToken(AccessToken.TestTokenString);
                AccessToken.CurrentAccessToken = token;
                callback?.Invoke(new Result
                {
                    AccessToken = token
                });
            });
        }

        /// <summary>
        /// Posts nothing; the real SDK opens a share dialog that the user may cancel.
        /// </summary>
        public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null,
            FacebookDelegate<IShareResult> callback = null)
        {
            Debug.Log("Facebook share: " + contentURL + " \"" + contentTitle + "\" " + contentDescription);
            NextFrame.Run(() => callback?.Invoke(new Result()));
        }

        /// <summary>
        /// Recipients, filters and data are ignored, and nothing is sent.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            NextFrame.Run(() => callback?.Invoke(new Result()));
        }
    }
}
