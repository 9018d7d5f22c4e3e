/*
 * Signs in as a guest against a local GameServer and drives the settings panel and other touch
 * points of the menu. Mute state is read by reflection from private AudioSource fields of the
 * music and sound managers. Persistence is checked by starting the game again on the same data
 * path. URLs opened by the game are captured from log lines that carry an OpenURL prefix, and the
 * quit popup is checked through EngineLoop.QuitRequested. SignInAsGuest runs the guest form
 * through FinishSignIn. OpenSettings waits for the log out label, so every check inside the panel
 * follows it.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Player;
using UnityEngine;
using UnityEngine.UI;
using WelbeLix;
using Xunit;

namespace WelbeLix.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SoundAndMusicSwitchesMuteAndTheChoiceIsKeptAcrossStarts()
        {
            string data = Game.NewDataPath();
            GameServer server = Game.StartServer();
            try
            {
                SignInAsGuest(data);
                // Before any change, the music source plays unmuted and the music switch shows its
                // on sprite.
                Assert.False(Source(MusicManager.instance, "musicSource").mute);
                OpenSettings();
                Assert.Equal("activeSprite", Switch("musicToggle").sprite.name);

                Assert.True(Commands.Click("musicToggle"));
                Game.Wait(0.3f);
                Assert.True(Commands.Click("soundToggle"));
                Game.Wait(0.3f);
                // Music off mutes musicSource and sound off mutes sfxSource, each on its own
                // manager.
                Assert.True(Source(MusicManager.instance, "musicSource").mute);
                Assert.True(Source(SoundManager.instance, "sfxSource").mute);
                Assert.Equal("inactiveSprite", Switch("musicToggle").sprite.name);
                Assert.Equal("inactiveSprite", Switch("soundToggle").sprite.name);

                // The next start plays nothing and its switches show both off.
                Game.Start(data);
                // The same data path lets the saved guest sign in by itself; a non-empty name, not
                // just a shown label, marks the menu as ready.
                Assert.True(Game.WaitUntil(() => Game.Shown("usernameText") && Game.Text("usernameText") != ""));
                // Mute is applied at start from the saved choice, before the settings are ever
                // opened.
                Assert.True(Source(MusicManager.instance, "musicSource").mute);
                Assert.True(Source(SoundManager.instance, "sfxSource").mute);
                OpenSettings();
                Assert.Equal("inactiveSprite", Switch("musicToggle").sprite.name);
                Assert.Equal("inactiveSprite", Switch("soundToggle").sprite.name);

                // Turned back on, the music plays again.
                Assert.True(Commands.Click("musicToggle"));
                Game.Wait(0.3f);
                Assert.False(Source(MusicManager.instance, "musicSource").mute);
                Assert.Equal("activeSprite", Switch("musicToggle").sprite.name);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void SettingsMenuOpensItsPagesAndTheExitPopup()
        {
            GameServer server = Game.StartServer();
            var opened = new List<string>();
            // OpenURL calls appear as log lines with this prefix; the handler keeps the text after
            // it, in call order.
            Application.LogCallback log = (text, stack, type) =>
            {
                if (text.StartsWith("Application.OpenURL: "))
                {
                    opened.Add(text.Substring("Application.OpenURL: ".Length));
                }
            };
            // Subscribed before the sign-in and removed in finally, so the static event does not
            // keep this handler after the test.
            Application.logMessageReceived += log;
            try
            {
                SignInAsGuest(Game.NewDataPath());
                OpenSettings();
                // The log out label marks the panel as open, here in English.
                Assert.Equal("Log out", Game.Text("txt_logout"));

                // The background closes it.
                Assert.True(Commands.Click("backgroundButton"));
                // Clicking the background hides the panel, seen when the label goes away.
                Assert.True(Game.StepUntil(() => !Game.Shown("txt_logout")));

                OpenSettings();
                Assert.True(Commands.Click("shopButton"));
                Assert.True(Commands.Click("supportButton"));
                // Shop then support, in click order; the support click follows without reopening,
                // so the shop click leaves the panel open.
                Assert.Equal(new[] { "http://market.cardclub.example", "mailto:support@cardgame.example" }, opened);

                Assert.True(Commands.Click("badgesButton"));
                // Badges closes the settings and opens its own panel; chips below does the same
                // with the buy panel.
                Assert.True(Game.StepUntil(() => !Game.Shown("txt_logout") && Game.Shown("badgesRect")));

                OpenSettings();
                Assert.True(Commands.Click("chipsButton"));
                Assert.True(Game.StepUntil(() => !Game.Shown("txt_logout") && Game.Shown("buyChipsRect")));

                // Log out asks first; Yes quits the game.
                OpenSettings();
                Assert.True(Commands.Click("logoutButton"));
                Game.Wait(0.1f);
                // After 0.1 s the popup's first text holds the quit question, and no quit is
                // requested yet.
                Assert.Equal("Do you want to quit the game?", Game.Text("txt_text1"));
                Assert.False(EngineLoop.QuitRequested);
                Assert.True(Commands.Click("buttonYes"));
                // The Yes click sets QuitRequested on EngineLoop.
                Assert.True(EngineLoop.QuitRequested);
            }
            finally
            {
                Application.logMessageReceived -= log;
                server.Stop();
            }
        }

        [Fact]
        public void TouchFeedbackFollowsThePlayersPresses()
        {
            GameServer server = Game.StartServer();
            try
            {
                // Opens the guest form by hand instead of calling SignInAsGuest, so a gender
                // switch can be clicked before FinishSignIn.
                Game.StartInEnglish(Game.NewDataPath());
                Assert.True(Commands.Click("loginGuestButton"));
                Game.Wait(1f);

                // The chosen gender switch lights its label and mark.
                Assert.True(Commands.Click("guestFemaleToggle"));
                Game.Wait(0.1f);
                // The chosen switch's label turns white and the other one's does not.
                Assert.Equal(Color.white, Label("guestFemaleToggle").color);
                Assert.NotEqual(Color.white, Label("guestMaleToggle").color);
                FinishSignIn();

                // A banner of the game pick grows while pressed, then settles, and its shine sweeps over it.
                Assert.True(Commands.Click("toTournamentButton"));
                Game.Wait(0.1f);
                Transform banner = Commands.Find("toTournamentButton").transform;
                // 0.1 s after the click the banner's x scale is 1.2 to two decimals; a second
                // later it is back to 1 and the shine's YOffset reads 0.5.
                Assert.Equal(1.2f, banner.localScale.x, 2);
                Game.Wait(1f);
                Assert.Equal(1f, banner.localScale.x, 2);
                Assert.Equal(0.5f, banner.Find("shine_effect").GetComponent<ShineEffector>().YOffset, 2);

                // The upper panel's red chip bounces once a minute.
                Transform chip = Commands.Find("redCollectPointRect").transform;
                float still = chip.localScale.x;
                // The scale before the wait is the base; a limit of 61 s covers the one-minute
                // bounce with a second to spare.
                Assert.True(Game.StepUntil(() => chip.localScale.x > still, 61f));
            }
            finally
            {
                server.Stop();
            }
        }

        // Issue 3: the texts follow the language chosen from the settings' language list.
        [Fact]
        public void LanguageChosenInTheSettingsTranslatesTheTexts()
        {
            // The tournament list has not come yet (the server does not answer it): the change goes without a failure.
            string data = Game.CopyServerData();
            // Deleting the list file leaves that request unanswered.
            File.Delete(Path.Combine(data, "tournament_list.json"));
            GameServer server = Game.StartServer(data);
            var failures = new List<string>();
            // Only exceptions are collected here, so logged errors do not fail this test.
            Application.LogCallback log = (text, stack, type) =>
            {
                if (type == LogType.Exception)
                {
                    failures.Add(text);
                }
            };
            Application.logMessageReceived += log;
            try
            {
                SignInAsGuest(Game.NewDataPath());
                Assert.Equal("Cash games", Game.Text("txt_cashgames"));
                OpenSettings();

                // The current language opens the list; Russian is picked from it.
                Assert.True(Commands.Click("languageEnglishButton"));
                Game.Wait(0.5f);
                Assert.True(Commands.Click("languageRussianButton"));
                Game.Wait(0.5f);
                // The open panel and the menu behind it both change language, and the choice is
                // saved in the language pref.
                Assert.Equal("Выйти", Game.Text("txt_logout"));
                Assert.Equal("Игры на фишки", Game.Text("txt_cashgames"));
                Assert.Equal("Russian", PlayerPrefs.GetString("language"));

                // The language button now shows the current language, Russian, and opens the list
                // again so Armenian can be picked.
                Assert.True(Commands.Click("languageRussianButton"));
                Game.Wait(0.5f);
                Assert.True(Commands.Click("languageArmenianButton"));
                Game.Wait(0.5f);
                Assert.Equal("Դուրս գալ", Game.Text("txt_logout"));
                Assert.Empty(failures);
            }
            finally
            {
                Application.logMessageReceived -= log;
                server.Stop();
            }
        }

        /// <summary>
        /// Starts fresh in English on the given data path, opens the guest form and completes it
        /// through FinishSignIn.
        /// </summary>
        private static void SignInAsGuest(string data)
        {
            Game.StartInEnglish(data);
            Assert.True(Commands.Click("loginGuestButton"));
            Game.Wait(1f);
            FinishSignIn();
        }

        /// <summary>
        /// Works on a guest form that is already open: types the name, submits, confirms, waits for
        /// a non-empty name in the menu, then runs one second more.
        /// </summary>
        private static void FinishSignIn()
        {
            Assert.True(Commands.Type("guestNameInput", "Anna"));
            Assert.True(Commands.Click("submitGuestButton"));
            Game.Wait(1f);
            Assert.True(Commands.Click("guest2YesButton"));
            Assert.True(Game.WaitUntil(() => Game.Shown("usernameText") && Game.Text("usernameText") != ""));
            Game.Wait(1f);
        }

        /// <summary>
        /// Opens the settings, waits until the log out label shows, then runs 0.6 s more before any
        /// of the panel's buttons are used.
        /// </summary>
        private static void OpenSettings()
        {
            Assert.True(Commands.Click("settingsButton"));
            Assert.True(Game.StepUntil(() => Game.Shown("txt_logout")));
            Game.Wait(0.6f);
        }

        // The switch's handle, which shows the on or off sprite.
        private static Image Switch(string name)
        {
            return Commands.Find(name).transform.Find("handle").GetComponent<Image>();
        }

        /// <summary>
        /// Returns the first Text found under the toggle, which is its label.
        /// </summary>
        private static Text Label(string toggle)
        {
            return Commands.Find(toggle).GetComponentInChildren<Text>();
        }

        /// <summary>
        /// Reads a private instance field of a manager by reflection; if the field is missing,
        /// GetField gives null, the call throws and the test fails.
        /// </summary>
        private static AudioSource Source(object manager, string field)
        {
            return (AudioSource)manager.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);
        }
    }
}
