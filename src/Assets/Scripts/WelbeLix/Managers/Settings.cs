/*
 * Keeps app-wide settings in static fields and restores them from PlayerPrefs at startup. Awake
 * keeps the first instance across scenes and runs Initialize, which records first run and version,
 * starts push notifications, captures device details and reloads the flags, auth type and
 * language. The Set methods update a static, fire the sound or music callback where one exists,
 * and persist the value. GetDefaultAvatar is the only member that needs the live instance.
 */
using UnityEngine;
using System;
using SimpleJSON;
using System.Security.Cryptography;
using Facebook.Unity;
using System.Text;

namespace WelbeLix
{
    public class Settings : MonoBehaviour
    {
        #region Fields

        private static Settings instance;

        public Sprite[] defaultAvatars = new Sprite[2];

        public static bool guest;
        public static bool firstRun;
        public static bool isSoundMuted;
        public static bool isMusicMuted;
        public static string language;

        public static string version = string.Empty;
        public static string deviceUniqueId = "DevTestId58";
        public static string osType = "android";
        public static string osVersion = string.Empty;
        public static string deviceModel = string.Empty;
        public static string OneSignalId = string.Empty;
        public static AuthorizationType authType;


        public static bool devMode;

        /// <summary>
        /// SetAuthType saves this as its int value, and Initialize reads it back by casting, so the
        /// member order fixes what saved values mean. 0 is None, which is also what a missing key
        /// gives.
        /// </summary>
        public enum AuthorizationType
        {
            None,
            OK,
            FB,
            Native
        }

        #endregion

        #region Callbacks

        public static Action<bool> onSoundChange;
        public static Action<bool> onMusicChange;

        #endregion

        #region Unity

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Destroy(gameObject);
                return;
            }

            DontDestroyOnLoad(gameObject);
            Initialize();
        }

        private void Initialize()
        {
            // HasKey is false only until the key is first written, so firstRun is true on the
            // first launch alone. The stored 1 or 0 is never read back; only the key's presence
            // matters.
            bool isFirstRun = !PlayerPrefs.HasKey("firstRun");
            firstRun = isFirstRun;
            PlayerPrefs.SetInt("firstRun", isFirstRun ? 1 : 0);

            version = Application.version;
            PlayerPrefs.SetString("version", version);

            OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID")
    .InFocusDisplaying(OneSignal.OSInFocusDisplayOption.Notification)
    .EndInit();
            
            // The id arrives later through this callback, so OneSignalId is an empty string for
            // anything that reads it before the callback fires.
            OneSignal.IdsAvailable((userId, pushToken) =>
            {
                DebugConsole.Log(userId);
                OneSignalId = userId;
            });

            osType = "android";
            osVersion = GetAndroidVersion();
            deviceModel = SystemInfo.deviceModel;
            // With devMode on, the field keeps its initial value instead of the hardware
            // identifier.
            if (!devMode)
                deviceUniqueId = SystemInfo.deviceUniqueIdentifier;

            Screen.sleepTimeout = 30;

            guest = PlayerPrefs.GetInt("guest") == 1;
            isSoundMuted = PlayerPrefs.GetInt("soundMuted") == 1;
            isMusicMuted = PlayerPrefs.GetInt("musicMuted") == 1;
            authType = (AuthorizationType)PlayerPrefs.GetInt("authType");
            // Maps the saved name onto LanguageManager, where "Armenian" selects
            // Language.Bulgarian. A missing or unrecognised name leaves LanguageManager.language
            // unchanged.
            switch (PlayerPrefs.GetString("language"))
            {
                case "Armenian":
                    LanguageManager.language = LanguageManager.Language.Bulgarian;
                    break;
                case "Russian":
                    LanguageManager.language = LanguageManager.Language.Russian;
                    break;
                case "English":
                    LanguageManager.language = LanguageManager.Language.English;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads android.os.Build.VERSION.RELEASE through JNI. The using block disposes the Java
        /// class handle.
        /// </summary>
        private string GetAndroidVersion()
        {
            using (var version = new AndroidJavaClass("android.os.Build$VERSION"))
            {
                DebugConsole.Log(version.GetStatic<string>("RELEASE"));
                return version.GetStatic<string>("RELEASE");
            }
        }
        #endregion

        #region Set

        /// <summary>
        /// Only persists the flag. The static guest field keeps its value until Initialize reads
        /// the key again on the next start.
        /// </summary>
        public static void SetGuest(bool isGuest)
        {
            PlayerPrefs.SetInt("guest", isGuest ? 1 : 0);
        }

        public static void SetLanguage(string lang)
        {
            language = lang;
            PlayerPrefs.SetString("language", lang);
        }

        /// <summary>
        /// The static field is updated before onSoundChange runs, so listeners that read
        /// isSoundMuted see the new value. The value is saved after they return.
        /// </summary>
        public static void SetSoundMute(bool muted)
        {
            isSoundMuted = muted;
            if (onSoundChange != null)
                onSoundChange(muted);
            PlayerPrefs.SetInt("soundMuted", muted ? 1 : 0);
        }

        public static void SetMusicMute(bool muted)
        {
            isMusicMuted = muted;
            if (onMusicChange != null)
                onMusicChange(muted);
            PlayerPrefs.SetInt("musicMuted", muted ? 1 : 0);
        }

        public static void SetAuthType(AuthorizationType type)
        {
            authType = type;
            PlayerPrefs.SetInt("authType", (int) authType);
        }

        public static void SetGuestAuthed()
        {
            PlayerPrefs.SetInt("everGuest", 1);
        }

        #endregion

        #region Get
        public static bool IsGuestAuthedEver()
        {
            return PlayerPrefs.GetInt("everGuest") == 1;
        }

        public static bool HasLanguage()
        {
            return PlayerPrefs.HasKey("language");
        }

        /// <summary>
        /// Needs the instance set in Awake. The initializer allocates two slots, but the serialized
        /// array can have another length, and an index outside it throws IndexOutOfRangeException.
        /// </summary>
        public static Sprite GetDefaultAvatar(int gender)
        {
            return instance.defaultAvatars[gender];
        }

        #endregion
    }
}
