/*
 * Plays the game through its real UI against an in-process server that follows a script, and
 * checks both what the screen shows and the frames the server receives. SignIn writes a
 * PlayerPrefs file so that a start goes straight to the signed-in main menu. StartGame then seats
 * the player at a micro table, and PlayTheHand plays the scripted bazar and tricks. RealTime steps
 * the engine in step with the wall clock so that the server's timed messages arrive between
 * frames, and Sent counts the publish frames the server has logged. Each test stops its server in
 * a finally block. The seat and score tests use no server: they call setUsers and
 * UPDATE_GLOBAL_SCORE_evt directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace WelbeLix.Tests
{
    // The lobby and a whole game, played as the player plays them against the server stand-in's script
    // (data/socket.json): the player 1001 sits with Lilit (2002) on the right, Aram (3003) at the top, a bot (4004) on the left.
    public class GameTests
    {
        /// <summary>
        /// Covers instance fields and methods of either visibility but not static ones; used to
        /// read Card.interactable and the Text arrays of GameEnd and Won_Info, to set
        /// FrontEndManager's _playerId and _playerTeam, and to call its private event handler.
        /// </summary>
        private static readonly BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// SignIn writes these as the "authType" int; Guest also writes "guest" as 1, and Facebook
        /// writes it as 0.
        /// </summary>
        private const int Facebook = 2, Guest = 3;

        // A guest (or a Facebook player) who has played before: the game signs in at once and shows the main menu.
        private static GameServer SignIn(int authType = Guest, string serverData = null, string data = null)
        {
            // Starting the server first means GAME_API_HOST already holds its port when Game.Start
            // runs.
            GameServer server = Game.StartServer(serverData);
            // A caller's folder is reused as it is, so a second SignIn on the same folder starts
            // on whatever the first start left there.
            data = data ?? Game.NewDataPath();
            // "firstRun" 0 and language "English" let the start skip the language choice that
            // Game.StartInEnglish clicks through.
            File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"ints\":{\"firstRun\":0,\"authType\":" + authType
                + ",\"everGuest\":1,\"guest\":" + (authType == Guest ? 1 : 0) + "},\"floats\":{},\"strings\":{\"version\":\"1.0\",\"language\":\"English\"}}");
            Game.Start(data);
            // Signed in means three things at once: the cash games button is shown, at least one
            // publish frame naming user_1001_server has reached the server, and the waiting
            // overlay is gone.
            Assert.True(RealTime(() => Game.Shown("toCashGamesButton") && Sent(server, "user_1001_server") > 0 && !Game.Shown("waitingGameobject")));
            // Game.Wait only steps frames, so this second is game time, and it passes almost at
            // once on the wall clock.
            Game.Wait(1f);
            return server;
        }

        // Steps frames in real time, for the server's scripted waits.
        private static bool RealTime(System.Func<bool> done, float seconds = 40f)
        {
            // Unlike Game.WaitUntil, this sleeps a whole frame each step and allows 40 seconds by
            // default.
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                if (done())
                {
                    return true;
                }
                EngineLoop.Step(Game.Frame);
                // (int)(Frame * 1000) is (int)33.33, so 33 ms; game time and wall time therefore
                // move almost together, which keeps the script's delays and the game's timers in
                // the same order.
                Thread.Sleep((int)(Game.Frame * 1000));
            }
            // One last check after the time runs out, so a condition met on the final step still
            // counts.
            return done();
        }

        private static int Sent(GameServer server, string part)
        {
            lock (server.Received)
            {
                // A frame counts once however often part appears in it, and only frames containing
                // "#publish" count; the match is a plain substring, so each part is written with
                // its quotes and colon.
                return server.Received.Count(frame => frame.Contains("#publish") && frame.Contains(part));
            }
        }

        private static string Text(string name)
        {
            GameObject shown = Commands.Find(name);
            // Null means no shown object has that name, which tests use with Assert.Null to check
            // that a label is hidden. The component itself is not null-checked, so the object
            // found must carry a Text.
            return shown == null ? null : shown.GetComponent<Text>().text;
        }

        private static void Press(string name)
        {
            // Commands.Click returns false when there is nothing active to click, and the message
            // names the missing object.
            Assert.True(Commands.Click(name), "no active " + name);
        }

        private static bool Playable(string card)
        {
            Card face = Commands.Find(card)?.GetComponent<Card>();
            // False when the card is not shown; otherwise this is the card's private interactable
            // flag.
            return face != null && (bool)typeof(Card).GetField("interactable", Any).GetValue(face);
        }

        private static GameServer StartGame(int authType = Guest, string serverData = null)
        {
            GameServer server = SignIn(authType, serverData);
            Press("toCashGamesButton");
            // Real-time seconds for the menu to answer, then 1.5 s of game time for the panel to
            // come in before the press.
            Assert.True(RealTime(() => Game.Shown("microGameButton"), 5));
            Game.Wait(1.5f);
            Press("microGameButton");
            // The table is ready once the top seat shows Aram, the partner in the script.
            Assert.True(RealTime(() => Text("topNameText") == "Aram"));
            return server;
        }

        [Fact]
        public void CashGamesFindARoomOrSayWhyNot()
        {
            GameServer server = SignIn();
            try
            {
                Press("toCashGamesButton");
                // Waiting for the button only proves the panel exists; the extra game time lets
                // its level labels be filled before they are read.
                Assert.True(RealTime(() => Game.Shown("bigGameButton"), 5));
                Game.Wait(1.5f);
                Assert.Contains("10", Text("txt_lvl_professional"));
                // Null here means the big room's level label is not shown at all.
                Assert.Null(Text("txt_lvl_big"));

                Press("bigGameButton");
                Assert.True(RealTime(() => Game.Shown("notEnoughGameobject"), 10));
                // Exactly one request for a big room, so the refusal came from a single try.
                Assert.Equal(1, Sent(server, "\"roomType\":\"big\""));
                Press("exitNotEnoughButton");
                Assert.True(RealTime(() => !Game.Shown("notEnoughGameobject"), 5));

                Press("microGameButton");
                Assert.True(RealTime(() => Game.Shown("waitingForPlayers"), 10));
                Press("cancelWaitingButton");
                // One cancel frame, and no longer in a game. Either menu is accepted, because the
                // one shown on return depends on where the game goes back to.
                Assert.True(RealTime(() => Sent(server, "\"event\":27") == 1 && !MenuManager.inGame && (Game.Shown("toCashGamesButton") || Game.Shown("microGameButton")), 10));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void AWholeGame()
        {
            GameServer server = StartGame();
            try
            {
                Assert.Equal("12", Text("rightLevelText"));
                Assert.Equal("9", Text("topLevelText"));
                Assert.StartsWith("M", Text("leftNameText"));
                Assert.True(Game.Shown("leftAvatarBotGameobject"));
                // The partner's picture loads after the seat is drawn, so it is polled for up to
                // 10 seconds.
                Assert.True(RealTime(() => Commands.Find("topAvatarSimpleImage").GetComponent<Image>().sprite != null, 10));

                // The bazar: Lilit says hearts, the others pass; the player says spades, then contra.
                Assert.True(RealTime(() => Game.Shown("talkMenuGameobject")));
                // The count of 1 below also shows the talk was sent only once.
                Press("talk2");
                Assert.True(RealTime(() => Sent(server, "\"cardType\":2") == 1));
                // The contra button is enabled only on the player's next turn in the bazar, so the
                // menu must be back with the button active before it is pressed.
                Assert.True(RealTime(() => Game.Shown("talkMenuGameobject") && Commands.Find("contraButton").GetComponent<Button>().interactable));
                Press("contraButton");
                Assert.True(RealTime(() => Sent(server, "\"isContra\":true") == 1));

                // Play: only the seven of clubs may follow clubs; then the rest of the hand, one trick at a time.
                foreach (string card in new[] { "7C", "KH", "JD", "QD", "10S", "KS", "KD", "QH" })
                {
                    // The loop waits for each card to be allowed before pressing it, then checks
                    // the card reached the server exactly once, so an early or doubled play fails
                    // here.
                    Assert.True(RealTime(() => Playable(card)), card + " never became playable");
                    Press(card);
                    Assert.True(RealTime(() => Sent(server, "\"card\":\"" + card + "\"") == 1));
                }

                // The round's score lines and the global score.
                Assert.True(RealTime(() => Game.Shown("Won_Info")));
                Assert.Equal("25 (162)", Text("us1"));
                Assert.Equal("8 x4", Text("them0"));
                Assert.Equal("148", Text("us5"));
                // The global score label updates after the round panel, so it is polled rather
                // than read once.
                Assert.True(RealTime(() => Text("score0") == "148", 5));
            }
            finally
            {
                server.Stop();
            }
        }

        // The bazar's turn coming to the player with NEXT (the bot's pass names no one next, and Lilit started the
        // bazar): the talk menu opens for the player, whose talk goes to the server.
        [Fact]
        public void TheBazarsTurnGivenByNextOpensTheTalkMenu()
        {
            string data = Game.CopyServerData();
            string file = Path.Combine(data, "socket.json");
            JsonNode script = JsonNode.Parse(File.ReadAllText(file));
            // gameStart holds the script's messages for the start of a game; this test edits them
            // before the server reads its data folder.
            JsonArray start = script["parts"]["gameStart"].AsArray();
            // The last gameStart message loses its list of next users. The message appended below
            // then becomes the one that hands the player the turn.
            start[start.Count - 1]["data"]["nextUsers"] = new JsonArray();
            start.Add(JsonNode.Parse("{\"to\": \"room\", \"data\": {\"event\": 30, \"userId\": 1001, \"startFrom\": 2002, \"bazarState\": 1, \"timeout\": 15000}}"));
            File.WriteAllText(file, script.ToJsonString());
            // StartGame passes the edited folder to the server as its data folder.
            GameServer server = StartGame(Guest, data);
            try
            {
                Assert.True(RealTime(() => Game.Shown("talkMenuGameobject"), 10));
                Press("talk2");
                Assert.True(RealTime(() => Sent(server, "\"cardType\":2") == 1, 5));
            }
            finally
            {
                server.Stop();
            }
        }

        // The bazar (spades, then contra) and the eight tricks as the script plays them.
        private static void PlayTheHand(GameServer server)
        {
            // The same moves as AWholeGame, without checking each send; the tests that call it
            // care about what follows the hand.
            Assert.True(RealTime(() => Game.Shown("talkMenuGameobject")));
            Press("talk2");
            Assert.True(RealTime(() => Game.Shown("talkMenuGameobject") && Commands.Find("contraButton").GetComponent<Button>().interactable));
            Press("contraButton");
            foreach (string card in new[] { "7C", "KH", "JD", "QD", "10S", "KS", "KD", "QH" })
            {
                Assert.True(RealTime(() => Playable(card)), card + " never became playable");
                Press(card);
            }
        }

        // Signed in with Facebook: the end shows the result, a new best score to share (the share dialog's post), then
        // the replay with the partner.
        [Fact]
        public void TheEndOfTheGameOffersAShareAndAReplayWithThePartner()
        {
            GameServer server = StartGame(Facebook);
            var shared = new List<string>();
            // The share is seen through the log, as the line the game writes beginning "Facebook
            // share:".
            Application.LogCallback log = (text, stack, type) =>
            {
                if (text.StartsWith("Facebook share:"))
                {
                    shared.Add(text);
                }
            };
            // Subscribed before the hand is played, and removed in the finally block so that later
            // tests do not collect into this list.
            Application.logMessageReceived += log;
            try
            {
                PlayTheHand(server);
                Assert.True(RealTime(() => Game.Shown("GameEnd")));
                // Won reads row 1 of the named Text array; here that is the won row of the scores.
                Assert.Equal("148", Won("scoreTexts1"));
                Assert.True(RealTime(() => Text("txt_flag_won") == "You won!", 10));
                Assert.Null(Text("txt_flag_lost"));
                Assert.Equal("1000", Won("redChipsTexts"));
                Assert.Equal("120", Won("expTexts"));
                Assert.Equal("148", Get<Text>(Commands.Find("GameEnd"), "bestEverScoreText").text);
                CanvasGroup share = Get<CanvasGroup>(Commands.Find("GameEnd"), "shareCanvasGroup");
                // The share panel fades in; pressing it only counts once it is fully opaque and
                // accepts input.
                Assert.True(RealTime(() => share.alpha == 1f && share.interactable, 15));
                Press("shareButton");
                Assert.True(RealTime(() => shared.Count == 1, 2));
                Assert.Contains("\"Bazar Blot\" My new best score: 148", shared[0]);
                Assert.True(RealTime(() => Game.Shown("partnerYesButton"), 30));
                Press("partnerYesButton");
                // The two parts are counted separately, so they may come in one frame or in two.
                Assert.True(RealTime(() => Sent(server, "\"event\":31") == 1 && Sent(server, "\"partnerId\":3003") == 1, 5));
                // A new deal at the same table: the partner is still at the top, KH is not yet
                // playable, and the bazar has begun again.
                Assert.True(RealTime(() => Text("topNameText") == "Aram" && Playable("KH") == false && Game.Shown("talkMenuGameobject")));
            }
            finally
            {
                Application.logMessageReceived -= log;
                server.Stop();
            }
        }

        // The partner leaves while the end shows: the new game offer takes the replay's place (the player leaves the
        // table: FORCE_LEAVE), and a new game finds a room of the same type.
        [Fact]
        public void ThePartnerLeavingAtTheEndLeavesANewGame()
        {
            GameServer server = StartGame();
            try
            {
                PlayTheHand(server);
                Assert.True(RealTime(() => Game.Shown("GameEnd")));
                // Push sends the named part of the server's script on demand.
                server.Push("partnerLeave");
                // The leave frame carries event 24 and partnerId 3003 side by side in that order,
                // as the substring requires.
                Assert.True(RealTime(() => Game.Shown("newGameYesButton") && Sent(server, "\"event\":24,\"partnerId\":3003") == 1, 30));
                Assert.False(Game.Shown("partnerYesButton"));
                Press("newGameYesButton");
                // Two micro room requests: the first from StartGame, the second from the new game.
                Assert.True(RealTime(() => Sent(server, "\"roomType\":\"micro\"") == 2 && !Game.Shown("GameEnd") && Game.Shown("talkMenuGameobject")));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void LeavingTheTable()
        {
            GameServer server = StartGame();
            try
            {
                server.Push("playerLeft");
                // After the pushed leave, the right seat shows a bot avatar in place of the player
                // who left.
                Assert.True(RealTime(() => Game.Shown("rightAvatarBotGameobject"), 5));

                Press("settingsButton");
                Press("leaveLobbyButton");
                Assert.True(RealTime(() => Game.Shown("SureLeave"), 2));
                Press("yesButton");
                // Leaving sends one frame naming the partner and leaves the game.
                Assert.True(RealTime(() => Sent(server, "\"event\":24,\"partnerId\":3003") == 1 && !MenuManager.inGame, 5));
            }
            finally
            {
                server.Stop();
            }
        }

        // Coming back to a game that goes on: WELCOME_USER_CB with the session's data puts the table back as it was
        // (players, the hand, the trick on the table, the bazar's talks) and the player plays on. Both tierces of the hand
        // are offered; the chips unchanged, the player's data is asked for once more ten seconds later.
        [Fact]
        public void WelcomeBackContinuesTheLastSession()
        {
            string data = Game.CopyServerData();
            string script = Path.Combine(data, "socket.json");
            // Replace changes nothing when its text is not found, so these substrings must match
            // socket.json exactly for the changed hand, talks and announcement to take effect.
            File.WriteAllText(script, File.ReadAllText(script)
                .Replace("\"cards\": [\"KH\", \"QH\", \"KS\", \"10S\"", "\"cards\": [\"KH\", \"QH\", \"JH\", \"10S\"")
                .Replace("\"bazarTalks\": []", "\"bazarTalks\": [{\"userId\": 3003, \"team\": 0, \"isContra\": false, \"isRecontra\": false, \"pass\": true}]")
                .Replace("\"delay\": 1500, \"data\": {\"event\": 5, \"cards\": [\"7C\"], \"announcements\": [", "\"delay\": 1500, \"data\": {\"event\": 5, \"cards\": [\"7C\"], \"announcements\": [[\"KH\", \"QH\", \"JH\"], "));
            GameServer server = SignIn(Guest, data);
            // Counts the server's HTTP requests for user updates, under a lock on the list.
            int UserInfos()
            {
                lock (server.Requests)
                {
                    return server.Requests.Count(r => r.StartsWith("/api/userUpdates"));
                }
            }
            // A card's height on the table, used to see which cards are lifted.
            float Y(string card) => Commands.Find(card).transform.localPosition.y;
            try
            {
                // The baseline is taken before the push, so only the requests caused by the
                // welcome back are counted.
                int userInfos = UserInfos();
                server.Push("lastSession");
                Assert.True(RealTime(() => Text("topNameText") == "Aram" && Playable("7C"), 10));
                Assert.False(Playable("KH"));
                Assert.True(RealTime(() => Game.Shown("announceButton"), 5));
                Game.Wait(1f);
                // KH and KD must each stand more than 50 units above 10S.
                Assert.True(Y("KH") > Y("10S") + 50 && Y("KD") > Y("10S") + 50);
                // Exactly one request follows at once, then a second within 15 seconds.
                Assert.Equal(userInfos + 1, UserInfos());
                Assert.True(RealTime(() => UserInfos() == userInfos + 2, 15));
                Press("7C");
                Assert.True(RealTime(() => Sent(server, "\"card\":\"7C\"") == 1, 5));
            }
            finally
            {
                server.Stop();
            }
        }

        // With no network the game says so; once it is back the notice goes and the socket, closed meanwhile, opens anew.
        [Fact]
        public void LostConnectionShowsUntilTheNetworkIsBackThenTheSocketReconnects()
        {
            GameServer server = SignIn();
            int Handshakes()
            {
                lock (server.Received)
                {
                    return server.Received.Count(frame => frame.Contains("#handshake"));
                }
            }
            try
            {
                // The socket is lost while offline, and nothing reopens it before the network is back.
                var socket = (ScClient.Socket)typeof(FrontEndManager).GetField("socket", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                // With no listener, closing the socket starts no reconnect of its own, so any new
                // handshake must come from the network returning.
                socket.setListerner(null);
                FrontEndManager.instance.DisconnectSocket();
                // The test sets the reachability the game reads, to simulate the network going
                // away.
                Application.internetReachability = NetworkReachability.NotReachable;
                Assert.True(RealTime(() => Game.Shown("lostConnectionGameobject") && socket._socket.State == WebSocket4Net.WebSocketState.Closed
                    && Get<Text>(Commands.Find("lostConnectionTexts"), "txt_title").text == "Connection lost", 5));
                // The handshakes so far, taken once the socket is closed; a later rise shows that
                // a new socket was opened.
                int handshakes = Handshakes();

                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                // The notice must go and at least one new handshake must arrive.
                Assert.True(RealTime(() => !Game.Shown("lostConnectionGameobject") && Handshakes() > handshakes, 10));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void GiftsEmojiAndAnotherPlayersCard()
        {
            GameServer server = StartGame();
            try
            {
                Press("topUserButton");
                Press("topUserInfoButton");
                Assert.True(RealTime(() => Game.Shown("userInfoPanel"), 2));
                Assert.Equal("Aram", Get<Text>(Commands.Find("userInfoPanel"), "usernameText").text);

                Press("topUserGiftButton");
                Assert.True(RealTime(() => Game.Shown("buy_cake"), 5));
                Press("buy_cake");
                Assert.True(RealTime(() => Sent(server, "\"giftId\":3,\"receiverId\":3003") == 1, 5));
                // The balance after the gift comes from the server's answer in the script.
                Assert.True(RealTime(() => Account.yellow == 30, 5));

                Press("emojiButton");
                Press("emoji0");
                Assert.True(RealTime(() => Game.Shown("vipRequiredGameobject"), 2));
                // Without VIP the emoji shows the VIP notice and sends no emoji frame.
                Assert.Equal(0, Sent(server, "\"event\":34"));
                server.Push("emojiFromPartner");
                // The partner's pushed emoji makes the top emoji grow beyond its normal scale.
                Assert.True(RealTime(() => Commands.Find("topEmojiTransform").transform.localScale.x > 1f, 5));
            }
            finally
            {
                server.Stop();
            }
        }

        // A gift's picture that does not come (the server has none) is asked for again at the next start.
        [Fact]
        public void AGiftPictureThatDidNotComeIsAskedForAgain()
        {
            string serverData = Game.CopyServerData();
            // Only the server's copy loses the picture, so its request finds nothing.
            File.Delete(Path.Combine(serverData, "images", "gifts", "rose.png"));
            string data = Game.NewDataPath();
            // The same player folder is used for both starts, so the second start sees what the
            // first kept, and must ask for the picture again.
            for (int start = 0; start < 2; start++)
            {
                GameServer server = SignIn(Guest, serverData, data);
                try
                {
                    Assert.True(RealTime(() => { lock (server.Requests) { return server.Requests.Contains("/images/gifts/rose.png"); } }, 5));
                }
                finally
                {
                    server.Stop();
                }
            }
        }

        // The won (1) line of one of the game end's rows.
        private static string Won(string field)
        {
            // Throws if no GameEnd is shown.
            GameEnd end = Commands.Find("GameEnd").GetComponent<GameEnd>();
            // The field must be a Text array with at least two entries.
            return ((Text[])typeof(GameEnd).GetField(field, Any).GetValue(end))[1].text;
        }

        private static T Get<T>(GameObject owner, string field = null) where T : Component
        {
            // Without a field name this returns the owner's component of type T.
            if (field == null)
            {
                return owner.GetComponent<T>();
            }
            foreach (Component part in owner.GetComponents<Component>())
            {
                // Every component of the owner is searched for an instance field with that name;
                // the first component that has one wins, and its value is cast to T, which throws
                // if the value is of another type.
                FieldInfo f = part.GetType().GetField(field, Any);
                if (f != null)
                {
                    return (T)f.GetValue(part);
                }
            }
            // Null when no component has such a field.
            return null;
        }

        // Wherever the server seats the player (the order of "users"), the player is at the bottom, the partner
        // (two places on) at the top, the next to play on the right... as setUsers gives it: [p+1] right, [p+3] left.
        [Fact]
        public void SeatsFollowTheServersOrderFromThePlayer()
        {
            string data = Game.NewDataPath();
            // There is no authType, so the start stops at the login screen, where GameManager
            // already exists.
            File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"ints\":{\"firstRun\":0},\"floats\":{},\"strings\":{\"version\":\"1.0\",\"language\":\"English\"}}");
            Game.Start(data);
            Assert.True(Game.StepUntil(() => GameManager.instance != null && Game.Shown("loginGuestButton")));
            // Set directly, so setUsers has a player to seat at the bottom.
            GameManager.playerId = 1001;
            for (int place = 0; place < 4; place++)
            {
                int[] users = new int[4];
                for (int i = 0; i < 4; i++)
                {
                    // Puts 1001 at index place and the others after it in turn. For place 2 this
                    // gives [3003, 4004, 1001, 2002], so [p+1] is 2002 on the right, [p+2] is 3003
                    // at the top and [p+3] is 4004 on the left.
                    users[(place + i) % 4] = new[] { 1001, 2002, 3003, 4004 }[i];
                }
                string[] names = users.Select(id => "n" + id).ToArray();
                int[] zero = new int[4];
                GameManager.instance.setUsers(users, users, names, names, zero, zero, zero, zero, new[] { 1, 2, 3, 4 }, new bool[4], true, new bool[4],
                    users.Select(id => new List<int>()).ToArray(), users.Select(id => new Dictionary<string, int>()).ToArray());
                // A tenth of a second of game time, a few frames, lets the name labels update.
                Game.StepUntil(() => false, 0.1f);
                // Looks the label up in EngineLoop.Objects directly rather than through
                // Commands.Find.
                string Seat(string name) => EngineLoop.Objects.First(o => o.name == name).GetComponent<Text>().text;
                Assert.Equal(("n2002", "n3003", "n4004"), (Seat("rightNameText"), Seat("topNameText"), Seat("leftNameText")));
            }
        }

        // The round's score lines from UPDATE_GLOBAL_SCORE, for a player of team 1: the order goes to the contract team
        // with its factor, taken and the totals by team, and an extra score counted twice shows once, added up, "x2".
        [Fact]
        public void ScoreLinesFromTheRoundsEnd()
        {
            string data = Game.NewDataPath();
            File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"ints\":{\"firstRun\":0},\"floats\":{},\"strings\":{\"version\":\"1.0\",\"language\":\"English\"}}");
            Game.Start(data);
            Assert.True(Game.StepUntil(() => GameManager.instance != null && FrontEndManager.instance != null && Game.Shown("loginGuestButton")));
            // Player 2002 is set both here and in FrontEndManager's private fields below, with
            // team 1, so the round is read from team 1's side.
            GameManager.playerId = 2002;
            int[] users = { 1001, 2002, 3003, 4004 };
            int[] zero = new int[4];
            GameManager.instance.setUsers(users, users, new string[4], new string[4], zero, zero, zero, zero, zero, new bool[4], true, new bool[4],
                users.Select(id => new List<int>()).ToArray(), users.Select(id => new Dictionary<string, int>()).ToArray());
            typeof(FrontEndManager).GetField("_playerId", Any).SetValue(FrontEndManager.instance, 2002);
            typeof(FrontEndManager).GetField("_playerTeam", Any).SetValue(FrontEndManager.instance, 1);

            Dictionary<string, object> Extra(string type) => new Dictionary<string, object> { { "type", type }, { "value", 2L } };
            // Worked through: team 1 holds the contract of 8 with factor 2, so usTexts row 0 shows
            // "8 x2". It collected 122, which goes in row 1, and its two Tierces of 2 each add up
            // to "4 x2" in row 2. Team 0's Blot of 2 goes in themTexts row 3. The round scores of
            // 10 and 20 go in row 5 on each side, and score0 shows team 1's score of 20.
            var round = new Dictionary<string, object>
            {
                { "event", 6L }, { "score", new List<object> { 10L, 20L } }, { "roundScore", new List<object> { 10L, 20L } },
                { "collectedScore", new List<object> { 40L, 122L } }, { "contractTeam", 1L }, { "contractValue", 8L }, { "multiplyFactor", 2L },
                { "extraScore", new List<object> { new List<object> { Extra("Blot") }, new List<object> { Extra("Tierce"), Extra("Tierce") } } }
            };
            // The private handler is called directly with a dictionary shaped like the server's
            // message, with no server involved.
            typeof(FrontEndManager).GetMethod("UPDATE_GLOBAL_SCORE_evt", Any).Invoke(FrontEndManager.instance, new object[] { round });
            GameObject won = EngineLoop.Objects.First(o => o.name == "Won_Info");
            // The round panel exists beforehand, and opening it shows the handler has run.
            Assert.True(Game.StepUntil(() => won.activeSelf, 2));

            string Line(string field, int row) => ((Text[])typeof(Won_Info).GetField(field, Any).GetValue(won.GetComponent<Won_Info>()))[row].text;
            Assert.Equal(new[] { "8 x2", "122", "4 x2", "-", "-", "20" }, Enumerable.Range(0, 6).Select(row => Line("usTexts", row)));
            Assert.Equal(new[] { "-", "40", "-", "2", "-", "10" }, Enumerable.Range(0, 6).Select(row => Line("themTexts", row)));
            Assert.Equal("20", EngineLoop.Objects.First(o => o.name == "score0").GetComponent<Text>().text);
        }
    }
}
