using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Player;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace WelbeLix.Tests
{
    // Chips, rewards and offers, each from the menu as a signed-in guest would reach them.
    public class ChipsTests : IDisposable
    {
        /// <summary>
        /// Set by SignIn. Dispose uses ?. because this stays null when a test ends before SignIn
        /// has started the server.
        /// </summary>
        private GameServer server;

        [Fact]
        public void FreeChipsVideoIsViewedAndTheRedChipsGrowOrNoAdsShows()
        {
            SignIn();
            Assert.True(Commands.Click("upperPanelFreeChipsButton"));
            // The free chips panel first asks the server whether a video may be viewed, so that
            // request is awaited before the video button.
            Assert.True(Step(() => Requested("/api/try_view_video")));
            Assert.True(Step(() => Game.Shown("videoButton")));

            Assert.True(Commands.Click("videoButton"));
            // The stub ad reports Finished on a later frame, so the count is polled: 3200 at
            // sign-in plus 500 gives 3700, and video_viewed has been sent by then.
            Assert.True(Step(() => Red() == "3700"));
            Assert.True(Requested("/api/video_viewed"));

            // With no ad ready, the same button shows NoAdsPopup instead; the stub's ready flag
            // goes back to true when EngineLoop resets.
            Advertisement.SetReadyForTests(false);
            Assert.True(Commands.Click("videoButton"));
            Assert.True(Step(() => Game.Shown("NoAdsPopup")));
        }

        [Fact]
        public void WheelSpinsStopsAndItsChestGivesTheRedReward()
        {
            SignIn();
            Assert.True(Step(() => Game.Shown("wheelMenuButton")));
            Assert.True(Commands.Click("wheelMenuButton"));
            Assert.True(Step(() => Game.Shown("SpinBtnAnim")));
            // Before the spin, a smallText label on the wheel reads 1000, matching the "+1000"
            // shown when the reward is collected.
            Assert.NotNull(Find<Text>("smallText", t => t.text == "1000"));

            Assert.True(Commands.Click("SpinBtnAnim"));
            // Step with a condition that is never true is a plain wait: about one second of frames
            // lets the spin run before the stop button is pressed.
            Step(() => false, 1f);
            Assert.True(Commands.Click("StopBtnAnim"));
            Assert.True(Step(() => Requested("/api/wheel_rolled")));
            // Up to 15 seconds for the wheel to stop and show the chest's getReward button.
            Assert.True(Step(() => Game.Shown("getReward"), 15f));

            Assert.True(Commands.Click("getReward"));
            // The score label is read at once, and the red count is polled afterwards: 3200 + 1000
            // = 4200.
            Assert.Equal("+1000", Label("score_text"));
            Assert.True(Step(() => Red() == "4200", 10f));
        }

        // The wheel comes again after a game; a second discount flies out of the chest as the first did.
        [Fact]
        public void TheWheelsSecondDiscountShowsAsTheFirst()
        {
            // Edits the copied wheel data so a "segment": 4 entry becomes 3, which this test
            // expects to stop on a discount shown as "x2".
            SignIn(data => File.WriteAllText(Path.Combine(data, "wheel_data.json"),
                File.ReadAllText(Path.Combine(data, "wheel_data.json")).Replace("\"segment\": 4", "\"segment\": 3")));
            // Two rounds; the first ends by winning a game and declining the next, after which the
            // wheel button is awaited again for the second round.
            for (int spin = 0; spin < 2; spin++)
            {
                Assert.True(Step(() => Game.Shown("wheelMenuButton")));
                SpinTheWheelAndCollect();
                Assert.True(Step(() => Game.Shown("discount_rect")));
                // On both rounds the discount is expected at full scale (1, 1, 1).
                Assert.Equal(Vector3.one, Find<RectTransform>("discount_rect").localScale);
                Assert.Equal("x2", Label("text", "discount_rect"));
                Assert.True(Step(() => !Game.Shown("wheelGameobject"), 10f));
                if (spin == 0)
                {
                    Assert.True(Commands.Click("backButton"));
                    // Two seconds of frames after going back, before WinAGameAndDeclineTheNext
                    // requires that no game is running.
                    Step(() => false, 2f);
                    WinAGameAndDeclineTheNext();
                }
            }
        }

        [Fact]
        public void ShopShowsStorePricesAnUnpaidPurchaseCreditsNothingAndAnApprovedOneShowsTheServersChips()
        {
            SignIn();
            Assert.True(Commands.Click("upperPanelBuyRedChipsButton"));
            Assert.True(Step(() => Game.Shown("redPack0")));
            // The packs show first; a further second lets their price labels fill in before they
            // are read.
            Step(() => false, 1f);
            Assert.Equal("$0.99", Label("textsPricesRed", "redPack0"));
            Assert.Equal("2X", Label("textsX", "redPack3"));
            Assert.Equal("240000", Label("textsChips32", "redPack3"));
            Assert.True(Game.Shown("ribbonGameobjects3"));

            // Purchases are not approved here, as Dispose leaves them after every test, so this
            // one stays unpaid: no buy_chips request, and the count stays 3200.
            Assert.True(Commands.Click("redPack3"));
            Step(() => false, 1f);
            Assert.False(Requested("/api/buy_chips"));
            Assert.Equal("3200", Red());

            // The tabs switch the pack lists: tab2 shows the VIP packs and hides the red ones,
            // tab1 shows the gold packs, and tab0 shows the red packs again.
            Assert.True(Commands.Click("tab2"));
            Assert.True(Step(() => Game.Shown("vipPack2")));
            Assert.Equal("$19.99", Label("price", "vipPack2"));
            Assert.False(Game.Shown("redPack0"));
            Assert.True(Commands.Click("tab1"));
            Assert.Equal("$9.99", Label("price", "goldPack2"));

            // From here the stub store approves purchases; the game then sends buy_chips with an
            // amount and shows the server's total of 18700, which is 15500 above the 3200 at
            // sign-in.
            UnityPurchasing.ApprovePurchasesForTests(true);
            Assert.True(Commands.Click("tab0"));
            Assert.True(Commands.Click("redPack0"));
            Assert.True(Step(() => Requested("/api/buy_chips")));
            Assert.Contains("amount", server.Requests.Last(r => r.StartsWith("/api/buy_chips")));
            Assert.True(Step(() => Red() == "18700", 10f));
        }

        // An ended VIP (not VIP, its end date passed) is offered to renew, which leads to the shop's VIP tab; as a simple
        // player the avatar opens the VIP info, whose pack goes to the store unpaid.
        [Fact]
        public void AnEndedVipIsOfferedToRenewAndTheVipInfoLeadsToAnUnpaidPurchase()
        {
            // The VIP flag is false and the end date is one day before now, so the renewal window
            // is expected right after sign-in.
            SignIn(data => Vip(data, false, DateTimeOffset.UtcNow.AddDays(-1)));
            Assert.True(Step(() => Game.Shown("vipExpiredGameobject")));
            Assert.Equal("Your VIP status has expired.", Label("txt_text", "vipExpiredGameobject"));
            Assert.True(Commands.Click("vipExpiredRenewButton"));
            Assert.True(Step(() => Game.Shown("vipPack0")));
            Assert.False(Game.Shown("vipExpiredGameobject"));

            Assert.True(Commands.Click("vipInfoButton"));
            Assert.True(Game.Shown("vipInfoGameobject"));
            Assert.True(Commands.Click("vipInfoGetButton"));
            Assert.True(Game.Shown("vipBuyGameobject"));
            Assert.True(Commands.Click("vipBuyPack0"));
            // A second after the pack is pressed, no buy_chips request has gone out, since
            // purchases are not approved in this test.
            Step(() => false, 1f);
            Assert.False(Requested("/api/buy_chips"));
        }

        // A VIP: no renewal; the avatar's card shows the player's badges, and its edit button saves a VIP name or erases
        // the leave rate on the server.
        [Fact]
        public void AVipNamesItselfAndErasesItsLeaveRateFromTheAvatar()
        {
            // The VIP ends ten days from now, so no renewal window shows.
            SignIn(data => Vip(data, true, DateTimeOffset.UtcNow.AddDays(10)));
            Assert.False(Game.Shown("vipExpiredGameobject"));
            Assert.True(Commands.Click("avatarButton"));
            Assert.True(Step(() => Game.Shown("userInfoPanel")));
            // Checked with Contains, so other text around "Winner 2" in the badges label does not
            // fail the check.
            Assert.Contains("Winner 2", Label("badgesText", "userInfoPanel"));

            Assert.True(Commands.Click("vipEditButton"));
            Assert.True(Commands.Type("vipNameInput", "Dav"));
            Assert.True(Commands.Click("vipNameSaveButton"));
            Assert.True(Step(() => Requested("/api/changeVipName")));
            // The typed name goes out in the changeVipName request and is shown as the upper
            // panel's username.
            Assert.Contains("Dav", server.Requests.Last(r => r.StartsWith("/api/changeVipName")));
            Assert.Equal("Dav", Label("usernameText", "upperPanelRect"));

            // Reopening the edit window gives the erase button, which sends eraseLeaveRate.
            Assert.True(Commands.Click("vipEditButton"));
            Assert.True(Commands.Click("eraseLeaveRateButton"));
            Assert.True(Step(() => Requested("/api/eraseLeaveRate")));
        }

        [Fact]
        public void RealCardFormIsFilledRefusesAnEmptyFieldAndSubmits()
        {
            SignIn();
            // Approval is turned on before the pack is pressed; the approved redPack3 purchase
            // leads to the real card form, which is awaited for up to 10 seconds.
            UnityPurchasing.ApprovePurchasesForTests(true);
            Assert.True(Commands.Click("upperPanelBuyRedChipsButton"));
            Assert.True(Step(() => Game.Shown("redPack3")));
            Step(() => false, 1f);
            Assert.True(Commands.Click("redPack3"));
            Assert.True(Step(() => Game.Shown("realCardSubmitForm"), 10f));
            // The form's email field fills in after the form shows, so it is polled; the country
            // dropdown's caption is read at once.
            Assert.True(Step(() => Input("email") == "davit.sargsyan@example.com"));
            Assert.Equal("Armenia", Find<Dropdown>("countryDropdown").captionText.text);

            // A city of only a space counts as empty: submitting shows a warning under city alone
            // and sends no giveGiftCards request within half a second.
            Assert.True(Commands.Type("city", " "));
            Assert.True(Commands.Click("realCardSubmitButton"));
            Assert.True(Shown("warningGameobject", "city"));
            Assert.False(Shown("warningGameobject", "email"));
            Step(() => false, 0.5f);
            Assert.False(Requested("/api/giveGiftCards"));

            // Typing a real city hides that warning before any submit; the second submit sends the
            // city in giveGiftCards and shows successPanel, not failPanel.
            Assert.True(Commands.Type("city", "Gyumri"));
            Assert.False(Shown("warningGameobject", "city"));
            Assert.True(Commands.Click("realCardSubmitButton"));
            Assert.True(Step(() => Game.Shown("successPanel")));
            Assert.Contains("Gyumri", server.Requests.Last(r => r.StartsWith("/api/giveGiftCards")));
            Assert.False(Game.Shown("failPanel"));
        }

        // The wheel stops on a discount, which loads the game's settings anew; then a VIP pack comes with the chips.
        [Fact]
        public void LevelUpBadgesFestivalsAndNotificationsShowTheirPopups()
        {
            // Besides the wheel edit, every notification entry ending in "amount": 10} gets a VIP
            // entry added after it, with vipId 2 and an amount of 0.
            SignIn(data =>
            {
                string wheel = Path.Combine(data, "wheel_data.json");
                File.WriteAllText(wheel, File.ReadAllText(wheel).Replace("\"segment\": 4", "\"segment\": 3"));
                string notifications = Path.Combine(data, "checkNotifications.json");
                File.WriteAllText(notifications, File.ReadAllText(notifications)
                    .Replace("\"amount\": 10}", "\"amount\": 10}, {\"type\": \"vip\", \"vipId\": 2, \"chips\": \"red\", \"amount\": 0}"));
            });
            // On sign-in the level-up popup shows level 7 and +1000 red chips; the badge name
            // fills in later, so it is polled.
            Assert.True(Step(() => Game.Shown("levelUpPopUp")));
            Assert.Equal("7", Label("levelText", "levelUpPopUp"));
            Assert.Equal("+1000", Label("redChipsText", "levelUpPopUp"));
            Assert.True(Step(() => Label("badgeNameText") == "Capot"));
            Assert.Equal("Winter Festival", Label("festivalsText"));

            Assert.True(Commands.Click("collectButton"));
            // Collecting adds the popup's 1000 chips: 3200 becomes 4200.
            Assert.True(Step(() => Red() == "4200", 10f));

            SpinTheWheelAndCollect();
            // Two getGameConfig requests: the one SignIn waits for, and the reload after the
            // discount; then four seconds of frames pass.
            Assert.True(Step(() => Count("/api/getGameConfig") == 2));
            Step(() => false, 4f);

            // After the server pushes chargeUser, the game requests checkNotifications, and three
            // active MenuAddResourcesPopup objects are expected, one of them showing +25000.
            server.Push("chargeUser");
            Assert.True(Step(() => Requested("/api/checkNotifications")));
            Assert.True(Step(() => Popups().Length == 3));
            Assert.Contains(Popups(), p => p.GetComponentsInChildren<Text>().Any(t => t.text == "+25000"));
            // Presses the first popup's getRewardButton by its object name; the red count then
            // rises from 4200 to 5200.
            Commands.Click(Popups()[0].transform.Find("getRewardButton").gameObject.name);
            Assert.True(Step(() => Red() == "5200", 10f));
        }

        [Fact]
        public void FastGameVideoFindsAFastGame()
        {
            SignIn();
            Assert.True(Commands.Click("toCashGamesButton"));
            Assert.True(Step(() => Game.Shown("fastGameButton")));
            // Two seconds of frames pass before fastGameButton is pressed, and half a second more
            // before the popup's videoButton.
            Step(() => false, 2f);
            Assert.True(Commands.Click("fastGameButton"));
            Assert.True(Step(() => Game.Shown("FastGamePopup")));
            Step(() => false, 0.5f);
            Assert.True(Commands.Click("videoButton"));
            // The stub ad finishes on a later frame. Then fast_game_video_viewed is sent, the
            // popup closes, and text containing "fast", quotes included, shows up among the
            // server's received messages.
            Assert.True(Step(() => Requested("/api/fast_game_video_viewed")));
            Assert.True(Step(() => !Game.Shown("FastGamePopup")));
            Assert.True(Step(() => Received("\"fast\"")));
        }

        [Fact]
        public void VideosNotYetAvailableShowTheirCountdowns()
        {
            SignIn(data =>
            {
                // try_view_video answers that no video is allowed yet, with 3725000 ms left; in
                // auth_native, willBeAvailableIn becomes 5400000 ms and the video flag becomes
                // false.
                File.WriteAllText(Path.Combine(data, "try_view_video.json"), "{\"status\": false, \"ms\": 3725000}");
                string auth = Path.Combine(data, "auth_native.json");
                File.WriteAllText(auth, File.ReadAllText(auth)
                    .Replace("\"willBeAvailableIn\": 0", "\"willBeAvailableIn\": 5400000")
                    .Replace("\"video\": {\"allowed\": true}", "\"video\": {\"allowed\": false}"));
            });
            Assert.True(Commands.Click("upperPanelFreeChipsButton"));
            // 3725000 ms is 3725 s, that is 1 h 2 min 5 s, so the timer reads 01:02:05; the video
            // button then sends no video_viewed.
            Assert.True(Step(() => Label("textTimer") == "01:02:05"));
            Assert.True(Commands.Click("videoButton"));
            Step(() => false, 1f);
            Assert.False(Requested("/api/video_viewed"));

            Assert.True(Commands.Click("backButton"));
            Step(() => false, 1f);
            Assert.True(Commands.Click("toCashGamesButton"));
            Assert.True(Step(() => Game.Shown("fastGameButton")));
            Step(() => false, 2f);
            Assert.True(Commands.Click("fastGameButton"));
            Assert.True(Step(() => Game.Shown("timerText")));
            // 5400000 ms is 90 min, so the timer reads 01:30:00, or a few seconds less once the
            // countdown has run; the video button is disabled meanwhile.
            Assert.Matches("^01:(30:00|29:5[0-9])$", Label("timerText"));
            Assert.False(Find<Button>("videoButton").interactable);
        }

        // The server's offers come after a won game, when the player declines a new one (GameEnd.OnNewGameCancel).
        // Rate us: "Rate" opens the store page and sends rateUs (the game reads nothing from its answer), and the popup
        // closes; update: "Update" opens the store page; a web offer: the web view loads the offer's page with the token.
        [Fact]
        public void AfterAWonGameTheServersOffersShowRateUsUpdateAndAWebOffer()
        {
            string offers = null;
            // offers keeps the path of the copied getOffers.json so the test can rewrite it
            // between games.
            SignIn(data => offers = Path.Combine(data, "getOffers.json"));
            var opened = new List<string>();
            // The URLs the game opens are taken from log lines that start with
            // "Application.OpenURL: "; the handler is removed in finally so it does not outlive
            // the test.
            Application.LogCallback log = (text, stack, type) =>
            {
                if (text.StartsWith("Application.OpenURL: "))
                {
                    opened.Add(text.Substring("Application.OpenURL: ".Length));
                }
            };
            Application.logMessageReceived += log;
            try
            {
                WinAGameAndDeclineTheNext();
                Assert.True(Step(() => Game.Shown("rateUs1")));
                Game.Wait(0.5f);
                Assert.Equal("Rate", Label("txt_rateus_2"));
                Assert.False(Game.Shown("update0"));
                Assert.True(Commands.Click("rateUs1"));
                Assert.True(Step(() => Requested("/api/rateUs")));
                // The rate press sends rateUs with state=1 and opens the store page, the only URL
                // opened so far.
                Assert.Contains("state=1", server.Requests.Last(r => r.StartsWith("/api/rateUs")));
                Assert.Equal(Store, opened.Single());
                Assert.False(Game.Shown("offers"));

                // The next won game gets one update offer (type 2) with OK and close buttons;
                // update0 opens the store page a second time, and pressing update1 leaves the
                // offers hidden.
                File.WriteAllText(offers, "[{\"type\": 2, \"showOkButton\": true, \"showCloseButton\": true}]");
                WinAGameAndDeclineTheNext();
                Assert.True(Step(() => Game.Shown("update0")));
                Game.Wait(0.5f);
                Assert.Equal("A new version of the game is available.", Label("txt_update_text1"));
                Assert.False(Game.Shown("rateUs1"));
                Assert.True(Commands.Click("update0"));
                Assert.Equal(new[] { Store, Store }, opened);
                Assert.True(Commands.Click("update1"));
                Assert.False(Game.Shown("offers"));

                // A type 3 offer carries a URL ending in token=. The web view's url is expected to
                // be that URL plus the game's JWT and "&locale=EN", and getOffers was asked once
                // per won game, three times in all.
                File.WriteAllText(offers, "[{\"type\": 3, \"url\": \"https://game-api.example/offers/winter?token=\"}]");
                WinAGameAndDeclineTheNext();
                Assert.True(Step(() => !string.IsNullOrEmpty(Find<UniWebView>("webView").url)));
                Assert.Equal("https://game-api.example/offers/winter?token=" + FrontEndManager.instance.JWT + "&locale=EN", Find<UniWebView>("webView").url);
                Assert.Equal(3, Count("/api/getOffers"));
            }
            finally
            {
                Application.logMessageReceived -= log;
            }
        }

        public void Dispose()
        {
            // Turns purchase approval off so that each test starts with unapproved purchases.
            UnityPurchasing.ApprovePurchasesForTests(false);
            server?.Stop();
        }

        /// <summary>
        /// The store page that both the rate us and the update offers are expected to open.
        /// </summary>
        private const string Store = "https://play.google.com/store/apps/details?id=com.example.cardgame";

        // A micro game at the table, played as the server's script deals it and won; then no replay with the partner
        // and no new game, which takes the player back to the menu. The end's slides take game time only.
        private void WinAGameAndDeclineTheNext()
        {
            // Starts only from the menu; if the menu doesn't show the micro game button, the cash
            // games screen is opened to reach it.
            Assert.True(Step(() => !MenuManager.inGame));
            if (!Game.Shown("microGameButton"))
            {
                Assert.True(Commands.Click("toCashGamesButton"));
                Assert.True(Step(() => Game.Shown("microGameButton")));
                Step(() => false, 1.5f);
            }
            Assert.True(Commands.Click("microGameButton"));
            // Up to 20 seconds for the table and its talk menu; talk2 is chosen, then contra once
            // that button is interactable.
            Assert.True(Step(() => Game.Shown("talkMenuGameobject"), 20f));
            Assert.True(Commands.Click("talk2"));
            Assert.True(Step(() => Game.Shown("talkMenuGameobject") && Find<Button>("contraButton").interactable, 10f));
            Assert.True(Commands.Click("contraButton"));
            // Each card is awaited for up to 10 seconds before it is pressed, and a failure
            // message names the card that never became playable.
            foreach (string card in new[] { "7C", "KH", "JD", "QD", "10S", "KS", "KD", "QH" })
            {
                Assert.True(Step(() => Playable(card), 10f), card + " never became playable");
                Assert.True(Commands.Click(card));
            }
            Assert.True(Step(() => Game.Shown("GameEnd"), 10f));
            Assert.True(Game.StepUntil(() => Find<Canvas>("replayCanvas").enabled));
            Assert.True(Commands.Click("partnerNoButton"));
            Assert.True(Game.StepUntil(() => Find<Canvas>("newGameCanvas").enabled, 1f));
            Assert.True(Commands.Click("newGameNoButton"));
        }

        private static bool Playable(string card)
        {
            // False while no active object of that name carries a Card; otherwise reads Card's
            // non-public instance field interactable through reflection.
            Card face = Find<Card>(card);
            return face != null && (bool)typeof(Card).GetField("interactable", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(face);
        }

        // The sign-in's VIP data: whether the player is VIP and when it ends.
        private static void Vip(string data, bool isVIP, DateTimeOffset end)
        {
            // Replaces "vip": false and "vipDt": 0 in the copied sign-in answer; vipDt gets the
            // end as Unix milliseconds.
            string auth = Path.Combine(data, "auth_native.json");
            File.WriteAllText(auth, File.ReadAllText(auth)
                .Replace("\"vip\": false", "\"vip\": " + (isVIP ? "true" : "false"))
                .Replace("\"vipDt\": 0", "\"vipDt\": " + end.ToUnixTimeMilliseconds()));
        }

        // Starts the server stand-in (on a copy of its data, which change may alter), the game, and signs in as a guest.
        private void SignIn(Action<string> change = null)
        {
            // The copy is made first so that change edits only this test's data, before the server
            // reads it.
            string data = Game.CopyServerData();
            change?.Invoke(data);
            server = Game.StartServer(data);
            Game.StartInEnglish(Game.NewDataPath());
            Assert.True(Commands.Click("loginGuestButton"));
            // Each press is followed by a second of Game.Wait before the next input; the guest
            // name is typed in between.
            Game.Wait(1);
            Assert.True(Commands.Type("guestNameInput", "Davit"));
            Assert.True(Commands.Click("submitGuestButton"));
            Game.Wait(1);
            Assert.True(Commands.Click("guest2YesButton"));
            // Signed in once the red count shows 3200, the loading screen has gone and
            // getGameConfig has been requested, within 20 seconds; then one more second of frames.
            Assert.True(Step(() => Red() == "3200" && !Game.Shown("LoginLoading") && Requested("/api/getGameConfig"), 20f));
            Step(() => false, 1f);
        }

        // The wheel from the menu: spun, stopped, and its reward collected.
        private static void SpinTheWheelAndCollect()
        {
            // The same press sequence as the wheel test, without waiting for the wheel_rolled
            // request.
            Assert.True(Commands.Click("wheelMenuButton"));
            Assert.True(Step(() => Game.Shown("SpinBtnAnim")));
            Assert.True(Commands.Click("SpinBtnAnim"));
            Step(() => false, 1f);
            Assert.True(Commands.Click("StopBtnAnim"));
            Assert.True(Step(() => Game.Shown("getReward"), 15f));
            Assert.True(Commands.Click("getReward"));
        }

        // Steps frames in real time (the server's answers take real time) until done, at most seconds.
        private static bool Step(Func<bool> done, float seconds = 5f)
        {
            // A Stopwatch, so the limit is in real seconds: each loop checks done, steps one
            // Game.Frame of engine time, then sleeps that long, so engine time runs no faster than
            // real time.
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                if (done())
                {
                    return true;
                }
                EngineLoop.Step(Game.Frame);
                Thread.Sleep((int)(Game.Frame * 1000));
            }
            // done is checked once more after the limit, so a condition met on the last stepped
            // frame still counts; with a condition that is never true, Step is just a wait that
            // returns false.
            return done();
        }

        private bool Requested(string path)
        {
            return Count(path) > 0;
        }

        private int Count(string path)
        {
            lock (server.Requests)
            {
                // Counted under the list's own lock; the match is by prefix, so text after the
                // path, such as the "amount" or "state=1" the tests look for, does not stop a
                // match.
                return server.Requests.Count(r => r.StartsWith(path));
            }
        }

        private bool Received(string text)
        {
            lock (server.Received)
            {
                // True if any received message contains the text, read under that list's lock.
                return server.Received.Any(r => r.Contains(text));
            }
        }

        private static T Find<T>(string name, Func<T, bool> where = null) where T : Component
        {
            // Only active objects with exactly that name count; the first in EngineLoop.Objects
            // order whose T component passes where is returned, or null if there is none.
            return EngineLoop.Objects
                .Where(o => o != null && o.name == name && o.activeInHierarchy)
                .Select(o => o.GetComponent<T>())
                .FirstOrDefault(c => c != null && (where == null || where(c)));
        }

        // The text of the shown label of that name (under the shown object named under, if given).
        private static string Label(string name, string under = null)
        {
            // Like Find, but when under is given it also requires an ancestor with that name; the
            // result is null when no such label is active.
            Text label = EngineLoop.Objects
                .Where(o => o != null && o.name == name && o.activeInHierarchy && (under == null || Above(o.transform, under)))
                .Select(o => o.GetComponent<Text>())
                .FirstOrDefault(t => t != null);
            return label?.text;
        }

        private static bool Above(Transform transform, string name)
        {
            // Starts at the parent, so an object named under does not count as lying below itself.
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                if (t.name == name)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool Shown(string name, string under)
        {
            // Used where a name repeats under several parents, such as a warningGameobject under
            // each form field.
            return EngineLoop.Objects.Any(o => o != null && o.name == name && o.activeInHierarchy && Above(o.transform, under));
        }

        private static string Red()
        {
            // The red chip count as the upper panel shows it, a string such as "3200".
            return Label("redChipsText", "upperPanelRect");
        }

        private static string Input(string name)
        {
            // Null when no active input field has that name.
            return Find<InputField>(name)?.text;
        }

        private static MenuAddResourcesPopup[] Popups()
        {
            // Every active MenuAddResourcesPopup in EngineLoop.Objects order, so Popups()[0] is
            // the first of these.
            return EngineLoop.Objects
                .Where(o => o != null && o.activeInHierarchy)
                .Select(o => o.GetComponent<MenuAddResourcesPopup>())
                .Where(p => p != null)
                .ToArray();
        }
    }
}
