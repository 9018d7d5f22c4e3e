/*
 * Drives the game through its login screens against a local GameServer and checks both the screens
 * and what the server received. xUnit makes a new instance for each test. The constructor hooks
 * Unity's log so that errors, exceptions and asserts collect in problems, and Dispose unhooks it.
 * Each test ends by asserting that problems is empty. The guest test starts the game twice on one
 * data path to check that the second start signs in by itself, and the FB test edits a copied
 * server data folder so that the auth answer carries an error.
 */
using System.Collections.Generic;
using System.IO;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace WelbeLix.Tests
{
    public class LoginTests : System.IDisposable
    {
        /// <summary>
        /// Log entries of the current test, each stored as its type followed by the message, filled
        /// by OnLog.
        /// </summary>
        private readonly List<string> problems = new List<string>();

        public LoginTests()
        {
            // logMessageReceived is a static event, so the handler must be removed in Dispose or
            // it would keep collecting after this test ends.
            Application.logMessageReceived += OnLog;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            // Warnings and plain log lines are ignored; only these three types fail a test.
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
            {
                problems.Add(type + ": " + condition);
            }
        }

        // The main menu shows, the login, guest forms and loading gone.
        private static bool InMainMenu()
        {
            return Game.Shown("usernameText") && !Game.Shown("loginRect") && !Game.Shown("guestRect") && !Game.Shown("guest2Rect") && !Game.Shown("LoginLoading");
        }

        [Fact]
        public void FirstGuestLoginReachesTheMainMenuAndTheNextStartLogsInByItself()
        {
            GameServer server = Game.StartServer();
            try
            {
                string data = Game.NewDataPath();
                Game.StartInEnglish(data);
                Assert.True(Commands.Click("loginGuestButton"));
                Game.Wait(1);
                Assert.True(Commands.Type("guestNameInput", "Aram"));
                Assert.True(Commands.Click("guestFemaleToggle"));
                Assert.True(Commands.Click("submitGuestButton"));
                Game.Wait(1);
                Assert.Equal("Continue as a guest?", Game.Text("txt_title"));
                Assert.True(Commands.Click("guest2YesButton"));
                Assert.True(Game.WaitUntil(InMainMenu));

                Assert.Equal("Davit", Game.Text("usernameText"));
                Assert.Equal("3200", Game.Text("redChipsText"));
                Assert.Equal("35", Game.Text("yellowChipsText"));
                Assert.Equal("20", Game.Text("greenChipsText"));
                Assert.Equal("7", Game.Text("levelSimpleText"));
                // 2350 / 3000 is 0.78333…; with precision 3 xUnit rounds both sides, so the slider
                // must read 0.783.
                Assert.Equal(2350f / 3000f, Commands.Find("experienceSimpleSlider").GetComponent<Slider>().value, 3);

                // The first request is the native auth carrying the typed name, and gender=1 after
                // the female switch was clicked.
                Assert.StartsWith("/api/auth/native/ playerId=test.player%40local.test&name=Aram&gender=1&", server.Requests[0]);
                // These are frames the client sent over the socket; at least five must arrive
                // before indexes 0, 3 and 4 are read.
                Assert.True(Game.WaitUntil(() => server.Received.Count >= 5));
                Assert.StartsWith("{\"event\":\"#handshake\"", server.Received[0]);
                Assert.Contains("{\"event\":\"#subscribe\",\"data\":{\"channel\":\"user_1001_client\"}", server.Received[3]);
                Assert.Contains("{\"channel\":\"user_1001_server\",\"data\":{\"event\":0}}", server.Received[4]);
                // Listening shows the waiting screen; the server's welcome (WELCOME_USER_CB) hides it.
                Game.WaitUntil(() => false, 1);
                Assert.False(Game.Shown("waitingGameobject"));

                // The next start signs in as the saved guest, without the form.
                server.Requests.Clear();
                Game.Start(data);
                bool formShown = false;
                // formShown is or-ed on every poll, so a guest form that shows even briefly fails
                // the test, even if it hides again before the menu appears.
                Assert.True(Game.WaitUntil(() => { formShown |= Game.Shown("guestRect"); return InMainMenu(); }));
                Assert.False(formShown);
                Assert.Equal("Davit", Game.Text("usernameText"));
                // All requests are searched, since more may arrive after the clear; the saved
                // guest signs in with name default and gender 0.
                Assert.Contains(server.Requests, request => request.StartsWith("/api/auth/native/ playerId=test.player%40local.test&name=default&gender=0&"));
                Assert.Empty(problems);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void AnAuthAnswerWithAnErrorStopsTheLoadingAndLeavesTheLoginScreen()
        {
            string dataDir = Game.CopyServerData();
            // The FB auth answer in the copied data is replaced by a body that holds only an
            // error.
            File.WriteAllText(Path.Combine(dataDir, "auth_fb.json"), "{\"error\": \"token expired\"}");
            GameServer server = Game.StartServer(dataDir);
            try
            {
                Game.StartInEnglish(Game.NewDataPath());
                Assert.True(Commands.Click("loginFBButton"));
                // Waits until the request is seen and the loading hides, then runs two seconds
                // more so that any later login step would have time to happen.
                Assert.True(Game.WaitUntil(() => server.Requests.Count > 0 && !Game.Shown("LoginLoading")));
                Game.Wait(2);

                Assert.StartsWith("/api/auth/fb/ access_token=local-test-facebook-token&zone=fb&", server.Requests[0]);
                // Only the auth request, no socket frames and an auth type pref that still reads 0
                // together show that the flow stopped at the error.
                Assert.Single(server.Requests);
                Assert.Empty(server.Received);
                Assert.True(Game.Shown("loginFBButton"));
                Assert.False(Game.Shown("LoginLoading"));
                Assert.False(Game.Shown("mainRect"));
                Assert.Equal(0, PlayerPrefs.GetInt("authType"));
                Assert.Empty(problems);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
