/*
 * Each test starts a local GameServer, often from a copied data folder whose JSON answer files it
 * edits first, signs in as a guest and opens the tournament element. Some files are rewritten
 * during a test, so the server's later answers differ from its earlier ones, for example so that
 * the player counts as joined after the join click. UI state is read from objects in
 * EngineLoop.Objects through Cards, Items, Child and Label. Requests and Frames take locked
 * snapshots of what the server received.
 */
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace WelbeLix.Tests
{
    // The tournaments, as the player reaches them: the menu's tournament element after a guest's sign-in.
    public class TournamentTests
    {
        /// <summary>
        /// The id of the Season Cup tournament, as the join request and the room frame carry it.
        /// </summary>
        private const string SeasonCup = "5fd2a1c4e13b2c0012a4b7e1";

        [Fact]
        public void TheListShowsTheTournamentsFromTheirLevelOn()
        {
            // Both tournaments running: a tap right of the centre brings the second card there, and it opens its own;
            // joined, it shows the player's place in it.
            string data = Game.CopyServerData();
            string list = Path.Combine(data, "tournament_list.json");
            // String.Replace returns the text unchanged when the pattern is missing, so the data
            // file must hold this exact startDate text for the edit to take effect.
            File.WriteAllText(list, File.ReadAllText(list).Replace("\"startDate\": 1797811200000", "\"startDate\": 1796601600000"));
            string user = Path.Combine(data, "tournament_getUser.json");
            // Kept in memory: the user answer moved to the other tournament's id, and written back
            // only when the player joins.
            string joined = File.ReadAllText(user).Replace(SeasonCup, "5fd9e7b2e13b2c0012a4c3d8");
            // Until then the server answers that the player has no joined tournaments and no
            // scores.
            File.WriteAllText(user, "{\"tournaments\": [], \"toursGameScores\": []}");
            GameServer server = Game.StartServer(data);
            try
            {
                OpenTournaments();
                Assert.True(Game.WaitUntil(() => Cards().Length == 2));
                Assert.Equal(new[] { "Season Cup", "New Year Cup" }, Cards().Select(c => Label(c, "text_name")));
                // The first card's timer must read one or more digits, then three two-digit
                // groups, such as 12:05:30:07.
                Assert.Matches(@"^\d+:\d\d:\d\d:\d\d$", Label(Cards()[0], "text_timer"));
                Assert.False(Game.Shown("unlockTexts"));

                // A condition that never holds, with its result ignored, serves as a one-second
                // pause before the taps.
                Game.WaitUntil(() => false, 1);
                // A tap left of the first card, which has none before it, leaves that card open.
                var left = new PointerEventData(EventSystem.current) { pressPosition = Cards()[0].transform.position - Vector3.right };
                Commands.Find("Scroller_Tour").GetComponent<Scroller_Tour>().OnPointerClick(left);
                Assert.True(Cards()[0].GetComponent<Button>().isActiveAndEnabled);
                var tap = new PointerEventData(EventSystem.current) { pressPosition = Cards()[1].transform.position };
                Commands.Find("Scroller_Tour").GetComponent<Scroller_Tour>().OnPointerClick(tap);
                Game.WaitUntil(() => false, 1);
                Button second = Cards()[1].GetComponent<Button>();
                Assert.True(second.isActiveAndEnabled && second.interactable);
                // Invoked on the Button itself rather than clicked by name.
                second.onClick.Invoke();
                Assert.True(Game.WaitUntil(() => Game.Shown("tournamentJoin")));
                Assert.Equal("30 games, the best five win prizes", Game.Text("descriptionText"));

                // Written before the join, so the server's answers after it count the player in.
                File.WriteAllText(user, joined);
                Assert.True(Commands.Click("joinButton"));
                Assert.True(Game.WaitUntil(() => Game.Shown("tournamentGameList") && Game.Text("positionText") == "3"));
                Assert.Equal("New Year Cup", Game.Text("nameText"));
                Assert.Equal("25000", Game.Text("rewardText"));
            }
            finally
            {
                server.Stop();
            }

            // Below the tournaments' level (7 < 10) the element shows the level they open at instead.
            data = Game.CopyServerData();
            string config = Path.Combine(data, "getGameConfig.json");
            File.WriteAllText(config, File.ReadAllText(config).Replace("\"tournaments\": {\"minLevel\": 5}", "\"tournaments\": {\"minLevel\": 10}"));
            server = Game.StartServer(data);
            try
            {
                OpenTournaments();
                Assert.True(Game.WaitUntil(() => Game.Text("txt_levelNumber") == "10"));
                // While the element is locked, the card scroller stays hidden.
                Assert.False(Game.Shown("Scroller_Tour"));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void JoiningShowsTheRulesThenTheTournamentsGames()
        {
            // The player has joined no tournament yet; the server counts him in once he joins.
            string data = Game.CopyServerData();
            string user = Path.Combine(data, "tournament_getUser.json");
            // The unchanged user answer, held until the join.
            string joined = File.ReadAllText(user);
            File.WriteAllText(user, "{\"tournaments\": [], \"toursGameScores\": []}");
            GameServer server = Game.StartServer(data);
            try
            {
                OpenTournaments();
                Assert.True(Game.WaitUntil(() => Cards().Length == 2));
                // Cards are clicked through their object name.
                Assert.True(Commands.Click(Cards()[0].name));
                Assert.True(Game.WaitUntil(() => Game.Shown("tournamentJoin")));
                Assert.Equal("20 games, the best ten win prizes", Game.Text("descriptionText"));

                Assert.True(Commands.Click("moreButton"));
                Assert.True(Game.WaitUntil(() => Game.Shown("tournamentAbout")));
                Assert.StartsWith("Play up to 20 games", Game.Text("infoText"));
                Assert.StartsWith("1st place: 50000", Game.Text("rewardInfoText"));

                File.WriteAllText(user, joined);
                Assert.True(Commands.Click("joinButton"));
                Assert.True(Game.WaitUntil(() => Game.Shown("tournamentGameList") && Game.Text("positionText") == "3"));
                // The join request must name the Season Cup id.
                Assert.Contains(Requests(server), r => r.StartsWith("/api/tournament/join/") && r.Contains("tourId=" + SeasonCup));
                Assert.False(Game.Shown("tournamentJoin"));
                Assert.False(Game.Shown("tournamentAbout"));
                Assert.Equal("Season Cup", Game.Text("nameText"));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void TheGameListPlaysTheNextGameInTheTournament()
        {
            GameServer server = Game.StartServer();
            try
            {
                OpenGameList(server);

                // Three games played with their points, the fourth to play, twenty in all.
                Assert.True(Game.WaitUntil(() => Items("statusItem").Length == 20));
                GameObject[] games = Items("statusItem");
                // The points of the three played games, in list order.
                Assert.Equal(new[] { "46", "18", "32" }, games.Take(3).Select(g => Label(g, "text_2")));
                // The fourth item shows the play button and the fifth does not.
                Assert.True(Child(games[3], "play_btn").activeInHierarchy);
                Assert.False(Child(games[4], "play_btn").activeInHierarchy);

                // The rewards: equal rewards share a line of places.
                Assert.True(Commands.Click("tab2"));
                GameObject[] rewards = Items("rewardItem");
                // Places with the same reward merge into ranges such as 4-5 and 6-10; the 6-10
                // line pays 5000.
                Assert.Equal(new[] { "1", "2", "3", "4-5", "6-10" }, rewards.Select(r => Label(r, "position")));
                Assert.Equal("5000", Label(rewards[4], "reward"));

                // The game pick: professional opens at level 10; micro plays at once.
                Assert.True(Commands.Click("tab0"));
                Assert.True(Commands.Click("play_btn"));
                Assert.True(Game.WaitUntil(() => Game.Shown("tournamentGamePick")));
                // The professional room shows its level text and the big room does not.
                Assert.True(Game.Shown("professionalLevelText"));
                Assert.False(Game.Shown("bigLevelText"));
                Assert.True(Commands.Click("microButton"));
                // The room request is a socket frame that carries the tournament id and the micro
                // room type.
                Assert.True(Game.WaitUntil(() => Frames(server).Any(f => f.Contains("\"tournament\":\"" + SeasonCup + "\"") && f.Contains("\"roomType\":\"micro\""))));
                // Allows up to 30 s for both panels to close once the game starts.
                Assert.True(Game.WaitUntil(() => !Game.Shown("tournamentGamePick") && !Game.Shown("tournamentGameList"), 30));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void TheTopThePlayersPlaceAndTheHistory()
        {
            GameServer server = Game.StartServer();
            try
            {
                OpenGameList(server);
                Assert.True(Game.WaitUntil(() => Game.Text("positionText") == "3"));
                // Score and reward of the player's place.
                Assert.Equal("96", Game.Text("scoreText"));
                Assert.Equal("20000", Game.Text("rewardText"));

                Assert.True(Commands.Click("tab1"));
                Assert.True(Game.WaitUntil(() => Items("positionItem").Length == 6));
                GameObject third = Items("positionItem")[2];
                // The third entry is the player: 96 appears under reward and 3/20 as games played
                // out of twenty.
                Assert.Contains("Davit", Label(third, "name"));
                Assert.Equal("96", Label(third, "reward"));
                Assert.Equal("3/20", Label(third, "game"));

                Assert.True(Commands.Click("tournamentHistoryButton"));
                Assert.True(Game.WaitUntil(() => Game.Shown("tournamentHistory")));
                GameObject[] played = Items("historyItem");
                // Exactly one finished tournament is listed, so the empty note stays hidden.
                Assert.Single(played);
                Assert.Contains("November Cup", Label(played[0], "name"));
                Assert.False(Game.Shown("emptyGameobject"));
            }
            finally
            {
                server.Stop();
            }
        }

        // Signs in as a guest and opens the menu's tournament element.
        private static void OpenTournaments()
        {
            // A fresh data path each time means there is no saved guest, so the form appears; the
            // clicks here are not asserted.
            Game.StartInEnglish(Game.NewDataPath());
            Commands.Click("loginGuestButton");
            Game.Wait(1);
            Commands.Type("guestNameInput", "Davit");
            Commands.Click("submitGuestButton");
            Game.Wait(1);
            Commands.Click("guest2YesButton");
            // The game's settings (the tournaments' level among them) have come once the festival banner shows.
            Assert.True(Game.WaitUntil(() => Game.Shown("toTournamentButton") && !string.IsNullOrEmpty(Game.Text("festivalsText"))));
            Assert.True(Commands.Click("toTournamentButton"));
        }

        // The tournaments' element, once the player's tournaments and his place in them have come, then the first card.
        private static void OpenGameList(GameServer server)
        {
            OpenTournaments();
            // Waits for both cards and for the userPosition request, so the player's place has
            // been asked for before the card opens.
            Assert.True(Game.WaitUntil(() => Cards().Length == 2 && Requests(server).Any(r => r.StartsWith("/api/tournament/userPosition/"))));
            Game.WaitUntil(() => false, 1);
            Assert.True(Commands.Click(Cards()[0].name));
            Assert.True(Game.WaitUntil(() => Game.Shown("tournamentGameList")));
        }

        private static GameObject[] Cards()
        {
            // Unity's == null also drops destroyed objects; only active objects with
            // Item_Effect_Tour count as cards.
            return EngineLoop.Objects.Where(o => o != null && o.activeInHierarchy && o.GetComponent<Item_Effect_Tour>() != null).ToArray();
        }

        private static GameObject[] Items(string template)
        {
            // Instances whose names are a template name followed by a space, ordered by sibling
            // index so that array order matches the list on screen.
            return EngineLoop.Objects.Where(o => o != null && o.name.StartsWith(template + " ")).OrderBy(o => o.transform.GetSiblingIndex()).ToArray();
        }

        private static GameObject Child(GameObject item, string name)
        {
            // Searches inactive children too; First throws when no child has the name.
            return item.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
        }

        private static string Label(GameObject item, string name)
        {
            return Child(item, name).GetComponent<Text>().text;
        }

        private static string[] Requests(GameServer server)
        {
            // Locking the list and copying it lets the test enumerate a snapshot while the server
            // keeps adding to the live list.
            lock (server.Requests)
            {
                return server.Requests.ToArray();
            }
        }

        private static string[] Frames(GameServer server)
        {
            // The same locked snapshot, taken of the socket frames.
            lock (server.Received)
            {
                return server.Received.ToArray();
            }
        }
    }
}
