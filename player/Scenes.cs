/*
 * Binds the four scene names the engine can load to the methods that build their objects. Each
 * builder shown creates named game objects and attaches one component to each.
 */
using UnityEngine;
using WelbeLix;

namespace Player
{
    // What each scene holds, as the scene files would give it. The Main scene is built in MainScene*.cs.
    public static partial class Scenes
    {
        /// <summary>
        /// Program calls this before loading Splash, so the names are registered by the time the
        /// first scene loads.
        /// </summary>
        public static void Register()
        {
            EngineLoop.RegisterScene("Splash", BuildSplash);
            EngineLoop.RegisterScene("Language", BuildLanguage);
            EngineLoop.RegisterScene("MainMenuLoading", BuildMainMenuLoading);
            EngineLoop.RegisterScene("Main", BuildMain);
        }

        private static void BuildSplash()
        {
            // Settings is created together with the first scene.
            new GameObject("Settings").AddComponent<Settings>();
            new GameObject("Splash").AddComponent<SplashScene>();
        }

        private static void BuildLanguage()
        {
            new GameObject("Language").AddComponent<LanguageScene>();
        }

        private static void BuildMainMenuLoading()
        {
            new GameObject("MainMenuLoading").AddComponent<SceneLoading>();
        }
    }
}
