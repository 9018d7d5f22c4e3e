using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WelbeLix;

namespace Player
{
    // The Main scene's table, in the menu's gameplay panel: GameManager with its four players, CardsManager with the
    // 32 cards, GameMenuManager (bazar talk, announcements, scores, the table's settings), the round's and the game's
    // end, the chat and gifts panels, and the pictures that the table draws from (bots' avatars, emojis, gifts).
    public static partial class Scenes
    {
        private static void BuildGame()
        {
            Transform table = gameplayRect;
            GameManager game = One(Add<GameManager>(table, "GameManager"));
            string[] seats = { "bottomUser", "topUser", "leftUser", "rightUser" };
            User.Location[] places = { User.Location.Bottom, User.Location.Top, User.Location.Left, User.Location.Right };
            for (int i = 0; i < seats.Length; i++)
            {
                User user = Get<User>(game, seats[i]);
                Move(game, seats[i], table);
                Set(user, "playerLocation", places[i]);
                // one picture a suit, as the server names them (0 hearts, 1 diamonds, 2 spades, 3 clubs)
                Set(user, "talkTypeSprites", Assets<Sprite>("talkType", 4));
                Set(Get<TalkingCloud>(user, "talkingCloud"), "cardTypeSprites", Assets<Sprite>("cardType", 4));
            }

            BuildCards(table);
            BuildTableMenu(table);

            // The end of a round and of a game, over the table.
            Won_Info won = One(Add<Won_Info>(table, "Won_Info", false));
            Set(won, "usTexts", Many<Text>(won.transform, "us", 6));
            Set(won, "themTexts", Many<Text>(won.transform, "them", 6));
            Set(won, "suitSprites", Assets<Sprite>("suit", 4));
            Add<Localization_EndRound>(won.transform, "endRoundTexts");

            // The game's end: a lost (0) and a won (1) version of each row (flag, score, chips, points), each row under
            // its own canvas that the end's animation turns on in turn.
            GameEnd end = One(Add<GameEnd>(table, "GameEnd", false));
            Transform endRoot = end.transform;
            var rows = new Dictionary<string, RectTransform[]>();
            foreach (string row in new[] { "flag", "score", "chips", "points" })
            {
                rows[row] = Many<RectTransform>(endRoot, row, 2);
                Set(end, row + "Canvases", rows[row].Select(r => r.gameObject.AddComponent<Canvas>()).ToArray());
                if (row != "flag")
                {
                    Set(end, row + "Rects", rows[row]);
                    Set(end, row + "CanvasGroups", rows[row].Select(r => r.gameObject.AddComponent<CanvasGroup>()).ToArray());
                }
            }
            Set(end, "flagControllers", rows["flag"].Select(r => r.gameObject.AddComponent<Ribbon_Controller>()).ToArray());
            Set(end, "tournamentSignImages", rows["flag"].Select(r => Add<Image>(r, "tournamentSign")).ToArray());
            string[][] rowTexts = { new[] { "score", "scoreTexts1", "scoreTexts2" }, new[] { "chips", "redChipsTexts", "greenChipsTexts" }, new[] { "points", "pointsTexts" } };
            foreach (string[] texts in rowTexts)
            {
                foreach (string field in texts.Skip(1))
                {
                    Set(end, field, rows[texts[0]].Select(r => Add<Text>(r, field)).ToArray());
                }
            }
            RectTransform[] expPoints = rows["points"].Select(r => Add<RectTransform>(r, "expPoints")).ToArray();
            Set(end, "expPointsRects", expPoints);
            Set(end, "expTexts", expPoints.Select(r => Add<Text>(r, "expText")).ToArray());
            Set(end, "tourPointsGameobjects", rows["points"].Select(r => Add<RectTransform>(r, "tourPoints").gameObject).ToArray());
            Set(end, "starsRects", Many<RectTransform>(endRoot, "star", 3));
            Set(end, "starsCanvasGroups", Many<CanvasGroup>(endRoot, "starsGroup", 2));
            Set(end, "panelSprites", Assets<Sprite>("panel", 2));
            Set(end, "redChipsImages", Many<Image>(endRoot, "redChipsImages", 5));
            Set(end, "greenChipsImages", Many<Image>(endRoot, "greenChipsImages", 5));
            Set(end, "starsCurve", Curve());
            Localization_EndGame endTexts = Add<Localization_EndGame>(endRoot, "endGameTexts");
            Move(endTexts, "txt_flag_lost", rows["flag"][0]);
            Move(endTexts, "txt_flag_won", rows["flag"][1]);

            // The replay offer and the new game offer: each panel is one object with its canvas and group (the canvas off
            // until the end's animation shows the panel), its text, timer and yes and no buttons; the share button shows
            // in its fading group.
            string[][] offers =
            {
                new[] { "replay", "partnerYesButton", "partnerNoButton", "replayTimerText1", "replayTimerImage1", "txt_replay_text", "txt_replay_yes", "txt_replay_no" },
                new[] { "newGame", "newGameYesButton", "newGameNoButton", "replayTimerText2", "replayTimerImage2", "txt_newgame_text1", "txt_newgame_yes", "txt_newgame_no" }
            };
            foreach (string[] offer in offers)
            {
                Transform panel = Get<Canvas>(end, offer[0] + "Canvas").transform;
                Set(end, offer[0] + "Rect", panel);
                Set(end, offer[0] + "CanvasGroup", panel.gameObject.AddComponent<CanvasGroup>());
                Transform yes = Move(end, offer[1], panel);
                Transform no = Move(end, offer[2], panel);
                Move(end, offer[3], panel);
                Move(end, offer[4], panel);
                Move(endTexts, offer[5], panel);
                Move(endTexts, offer[6], yes);
                Move(endTexts, offer[7], no);
            }
            Move(endTexts, "txt_newgame_text2", Get<RectTransform>(end, "newGameRect"));
            Move(endTexts, "txt_share", Move(end, "shareButton", Get<CanvasGroup>(end, "shareCanvasGroup").transform));
            Hide(Get<FastGameEnd>(end, "fastGameEnd"));

            // The player's chips and level beside the table, for the player's own seat.
            PlayerIngameChipsPanel chips = One(Get<PlayerIngameChipsPanel>(end, "chipsExpPanel"));
            Move(end, "chipsExpPanel", table);
            Set(chips, "player", Get<User>(game, "bottomUser"));

            // Chat and gifts: emojis and phrases numbered from 1, gifts in the server's id order, named as it names them.
            ChatPanel chat = One(Add<ChatPanel>(table, "ChatPanel"));
            Button[] emojis = Many<Button>(Move(chat, "emojiesGameobject", chat.transform), "emoji", 6);
            Button[] phrases = Many<Button>(Move(chat, "dialoguesGameobject", chat.transform), "phrase", 6);
            for (int i = 0; i < 6; i++)
            {
                int number = i + 1;
                emojis[i].onClick.AddListener(() => chat.OnEmojiSelect(number));
                phrases[i].onClick.AddListener(() => chat.OnDialogueSelect(number));
            }
            Set(chat, "emojiButtons", emojis);
            Set(chat, "dialogueButtons", phrases);
            Localization_ChatPanel chatTexts = Add<Localization_ChatPanel>(chat.transform, "chatTexts");
            Set(chatTexts, "txt_dialogues", phrases.Select(p => Add<Text>(p.transform, "text")).ToArray());

            GiftsPanel gifts = One(Add<GiftsPanel>(table, "GiftsPanel"));
            var giftButtons = new List<GiftButton>();
            foreach (string giftName in new[] { "rose", "coffee", "cake", "champagne", "teddy", "crown" })
            {
                GiftButton gift = Add<GiftButton>(Get<RectTransform>(gifts, "panelTransform"), giftName, false);
                Set(gift, "giftName", giftName);
                giftButtons.Add(gift);
            }
            Set(gifts, "giftButtons", giftButtons);
            Localization_GiftPanel giftTexts = Add<Localization_GiftPanel>(gifts.transform, "giftTexts");
            Set(giftTexts, "txt_gifts_buy", giftButtons.Select(g => Add<Text>(Get<Button>(g, "buyButton").transform, "text")).ToArray());

            Set(One(Add<Gifts>(table, "Gifts")), "giftSprites", Assets<Sprite>("gift", 6));
            Set(One(Add<Emojies>(table, "Emojies")), "emojiSprites", Assets<Sprite>("emoji", 6));
            Set(One(Add<BotAvatars>(table, "BotAvatars")), "avatarSprites", Assets<Sprite>("bot", 14));

            BuildSeats(game, (CardsManager)singles[typeof(CardsManager)], gifts);
        }

        // The player sits at the bottom; the bottom and right seats show their team's round score. Each seat's objects
        // are named after the seat ("topNameText", "leftTalkText", "rightUserButton" ...) so that the four can be told
        // apart; the cards show their face or back by the card's name; the gifts' buy buttons are named after their gift.
        private static void BuildSeats(GameManager game, CardsManager cards, GiftsPanel gifts)
        {
            foreach (string seat in new[] { "bottom", "top", "left", "right" })
            {
                User user = Get<User>(game, seat + "User");
                Set(user, "isPlayer", seat == "bottom");
                Set(user, "haveScore", seat == "bottom" || seat == "right");
                Get<Text>(user, "scoreText").text = "0";
                Get<Text>(user, "levelText").text = "0";
                Hide(Get<GameObject>(user, "avatarVIPGameobject"), Get<GameObject>(user, "avatarBotGameobject"), Get<RectTransform>(user, "loadingCircleRect"));
                foreach (Transform child in user.GetComponentsInChildren<Transform>(true).Where(t => t != user.transform))
                {
                    child.name = seat + char.ToUpperInvariant(child.name[0]) + child.name.Substring(1);
                }
            }

            Sprite back = Asset<Sprite>("back");
            foreach (Card card in cards.GetComponentsInChildren<Card>(true))
            {
                Set(card, "frontSprite", Asset<Sprite>(card.name));
                Set(card, "backSprite", back);
                Get<Image>(card, "image").sprite = back;
            }
            Set(cards, "cardPlayTime", 0.3f);

            foreach (GiftButton gift in gifts.GetComponentsInChildren<GiftButton>(true))
            {
                Get<Button>(gift, "buyButton").name = "buy_" + gift.GiftName;
                Get<Text>(gift, "priceText").name = "price_" + gift.GiftName;
            }
        }

        // The 32 cards, named as the server names them ("7H" ... "AC"), and CardsManager's arrays of them by suit and rank.
        private static void BuildCards(Transform table)
        {
            CardsManager cards = One(Add<CardsManager>(table, "CardsManager"));
            string[] suits = { "heart", "diamond", "spade", "club" };
            for (int type = 0; type < 4; type++)
            {
                var rects = new RectTransform[8];
                var suit = new Card[8];
                var visuals = new RectTransform[8];
                for (int number = 0; number < 8; number++)
                {
                    Card card = Add<Card>(cards.transform, CardDeserializer.GetCard(type, number));
                    Set(card, "cardType", type);
                    Set(card, "cardNumber", number);
                    rects[number] = card.GetComponent<RectTransform>();
                    suit[number] = card;
                    visuals[number] = Get<Image>(card, "image").rectTransform;
                }
                Set(cards, suits[type] + "Rects", rects);
                Set(cards, suits[type] + "Cards", suit);
                Set(cards, suits[type] + "VisualRects", visuals);
            }
            Set(cards, "cardsDivideAnimationCurve", Curve());
            Set(cards, "cardPlayAnimationCurve", Curve());
        }

        // The table's own menu: talk (one button a suit), contra and recontra, pass, announcements, the scores,
        // the last trick's cards, the waiting for players and the table's settings with leaving.
        private static void BuildTableMenu(Transform table)
        {
            GameMenuManager tableMenu = One(Add<GameMenuManager>(table, "GameMenuManager"));
            Transform root = tableMenu.transform;
            Transform talkMenu = Move(tableMenu, "talkMenuGameobject", root);
            Button[] talkButtons = Many<Button>(talkMenu, "talk", 4);
            Set(tableMenu, "talkButtons", talkButtons);
            Set(tableMenu, "talkButtonGameobjects", talkButtons.Select(b => b.gameObject).ToList());
            foreach (Button button in talkButtons.Concat(new[] { Get<Button>(tableMenu, "contraButton"), Get<Button>(tableMenu, "recontraButton") }))
            {
                button.transform.SetParent(talkMenu, false);
                Set(button.gameObject.AddComponent<OnToggleDownSwitchColor_TalkPanel>(), "button", button);
            }
            Localization_GameMenu texts = Add<Localization_GameMenu>(root, "gameMenuTexts");
            Move(texts, "txt_pass", Move(tableMenu, "passButton", talkMenu));
            Transform announce = Move(tableMenu, "announcePanelGameobject", root);
            Move(texts, "txt_announce", Move(tableMenu, "announceButton", announce));
            Move(texts, "txt_cancel", Move(tableMenu, "cancelAnnounceButton", announce));

            foreach (string field in new[] { "heartSprites", "diamondSprites", "spadeSprites", "clubSprites" })
            {
                Set(tableMenu, field, Assets<Sprite>(field, 8));
            }
            // the room's logo in each language (English, Russian, Armenian)
            foreach (string field in new[] { "trainingSprites", "fastSprites", "microSprites", "bigSprites", "professionalSprites", "bonusSprites" })
            {
                Set(tableMenu, field, Assets<Sprite>(field, 3));
            }
            Transform lastCards = Move(tableMenu, "lastCardsRect", root);
            RectTransform[] groups = Many<RectTransform>(lastCards, "trick", 2);
            Set(tableMenu, "showCardGroupRects", groups);
            Set(tableMenu, "showCardImages", groups.SelectMany(g => Many<Image>(g, "card", 4)).ToArray());
            Set(tableMenu, "showCardBackgroundImages", Enumerable.Range(0, 8).Select(i => Add<Image>(groups[i / 4].GetChild(i % 4), "winner")).ToArray());
            Transform scores = Move(tableMenu, "globalScoresRect", root);
            Move(texts, "txt_us", scores);
            Move(texts, "txt_them", scores);
            Set(tableMenu, "globalScoreTexts", Many<Text>(scores, "score", 2));
            Set(tableMenu, "globalMaxScoreTexts", Many<Text>(scores, "maxScore", 2));

            WaitingForPlayers waiting = Get<WaitingForPlayers>(tableMenu, "waitingForPlayers");
            Localization_WaitingPlayers waitingTexts = Add<Localization_WaitingPlayers>(waiting.transform, "waitingTexts");
            Move(waitingTexts, "txt_cancel", Move(tableMenu, "cancelWaitingButton", waiting.transform));
            Hide(waiting);

            Transform settings = Move(tableMenu, "settingsRect", root);
            Localization_GameSettings settingsTexts = Add<Localization_GameSettings>(settings, "gameSettingsTexts");
            Move(settingsTexts, "txt_leave", Move(tableMenu, "leaveLobbyButton", settings));
            Move(tableMenu, "settingsButton", root);

            SureLeave sureLeave = One(Add<SureLeave>(table, "SureLeave", false));
            Set(tableMenu, "leaveYesButton", Get<Button>(sureLeave, "yesButton"));
            Localization_SureLeave sureTexts = Add<Localization_SureLeave>(sureLeave.transform, "sureLeaveTexts");
            Move(sureTexts, "txt_yes", Get<Button>(sureLeave, "yesButton").transform);
            Move(sureTexts, "txt_no", Get<Button>(sureLeave, "noButton").transform);
        }
    }
}
