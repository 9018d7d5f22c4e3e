/*
 * Connects server game events to the screen and sends the local player's moves back. Incoming
 * calls for seating, bidding ("bazar"), card plays, announcements and scores become calls on the
 * four seat User objects, CardsManager and GameMenuManager. Local input builds a dictionary, adds
 * roomId and the last server state, and passes it to FrontEndManager. setUsers must run before any
 * handler that looks up a user by id, because it fills the users array. That array is in server
 * seat order, with the local player placed on the bottom seat.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix {
    public class GameManager : MonoBehaviour {

        /// <summary>
        /// Set in OnEnable. The static send methods read topUser through it.
        /// </summary>
        public static GameManager instance;
        [SerializeField]
        private User bottomUser;
        [SerializeField]
        private User topUser;
        [SerializeField]
        private User leftUser;
        [SerializeField]
        private User rightUser;
        /// <summary>
        /// Indexed by server seat 0..3, not by screen position, and filled by setUsers. Seats 0 and
        /// 2 are team 0; seats 1 and 3 are team 1.
        /// </summary>
        private User[] users;

        //id of users. Used mainly to start game in correct direction
        public static int playerId = 12;
        public static int partnerId = 12;
        string gameId = string.Empty;
        /// <summary>
        /// Set by JoinedRoom and added to every outgoing message by addDefaultData.
        /// </summary>
        string roomId = string.Empty;

        int lastOrderTeam = 0;
        [SerializeField]
        private CardsManager cardsManager;
        [SerializeField]
        private GameMenuManager gameMenuManager;
        /// <summary>
        /// Holds the last state value received from the server (Next, Talked, AllPass, CardPlayed,
        /// setLastSessionInfo). It is sent back unchanged with every outgoing message.
        /// </summary>
        int state = 0;
        public static string roomType;
        public static bool isTournament;
        public static bool isContinuingLastSession;
        /// <summary>
        /// In Talked and CardPlayed, a bot-made move with botCount at or above this value switches
        /// the seat to bot mode. Below it, the seat only flashes the bot sign.
        /// </summary>
        public static int maxMissCount = 5;

        private void OnEnable()
        {
            instance = this;
        }

        void Start()
        {
            // Inspector references win; a scene search is used only when they are empty.
            if (cardsManager == null)
                cardsManager = GameObject.FindObjectOfType<CardsManager>();
            if (gameMenuManager == null)
                gameMenuManager = GameObject.FindObjectOfType<GameMenuManager>();
        }

        public void setUsers(int[] usersList, int[] usersId, String[] username, String[] name, int[] wins, int[] loses, int[] leaves, int[] total, int[] level, bool[] isBot, bool newGame, bool[] isVIP, List<int>[] gifts, Dictionary<string, int>[] badgeLevelDictionaries)
        {

            if (newGame)
                BotAvatars.RescueOldAvatars();
            EndWaiting();
            ShowGameUI(true);

            users = new User[4];


            // Finds the local player's server seat i and puts the bottom view there, then seat i+1
            // on the right, i+2 on top and i+3 on the left, wrapping at 4. Example: player at seat
            // 1 gives users[2] right, users[3] top, users[0] left. playerId must appear in
            // usersList, or the other entries stay null.
            for (int i = 0; i < 4; ++i)
                if (usersList[i] == playerId)
                {
                    users[i] = bottomUser;
                    switch (i)
                    {
                        case 0:
                            users[2] = topUser;
                            users[1] = rightUser;
                            users[3] = leftUser;
                            break;
                        case 1:
                            users[3] = topUser;
                            users[2] = rightUser;
                            users[0] = leftUser;
                            break;
                        case 2:
                            users[0] = topUser;
                            users[3] = rightUser;
                            users[1] = leftUser;
                            break;
                        case 3:
                            users[1] = topUser;
                            users[0] = rightUser;
                            users[2] = leftUser;
                            break;
                    }
                    break;
                }

            // Ids are assigned after the layout so that getUserById works in the profile loop
            // below.
            for (int i = 0; i < 4; ++i)
            {
                users[i].id = usersList[i];
            }

            // Profile arrays are matched by id rather than by position, so they may come in a
            // different order from usersList as long as usersId holds the same ids.
            for (int i = 0; i < 4; ++i)
                getUserById(usersId[i]).setUserInfo(usersId[i], username[i], name[i], wins[i], loses[i], leaves[i], total[i], level[i], usersId[i] == playerId, isBot[i], isVIP[i], gifts[i].ToArray(),badgeLevelDictionaries[i]);

            // Partners sit opposite each other, so the bottom player's partner is always shown on
            // top.
            users[0].team = users[2].team = 0;
            users[1].team = users[3].team = 1;

            // A new game shows staggered hello bubbles. A resumed game outside training re-posts
            // user info instead.
            if (newGame)
            {
                StartCoroutine(SayHelloIE());
            }
            else if(roomType!="training") 
                FrontEndManager.instance.post_userInfo(true);
            
            if (roomType == "fast")
            {
                FastGamePopup.videoViewed = false;
            }
        }
        public void setUserAvatar(Sprite sprite, int userId)
        {
            getUserById(userId).setAvatar(sprite);
        }
        public void setPlayerAvatar(Sprite avatar)
        {
            bottomUser.setAvatar(avatar);
        }
        /// <summary>
        /// Rebuilds a session being resumed. handStartFrom is a seat index that advances and wraps
        /// at 4. Example: start 3 with two cards means seat 3 plays the first card and seat 0 the
        /// second. roundScores[0] belongs to team 0 (seats 0 and 2) and roundScores[1] to team 1.
        /// </summary>
        public void setLastSessionInfo(object[] currentHand, int handStartFrom, int state, int[] roundScores, int[] globalScores)
        {
            int cardType=0, cardNumber=0;
            
            for (int i = 0; i < currentHand.Length; i++)
            {
                CardDeserializer.GetNumbers(currentHand[i].ToString(), ref cardType, ref cardNumber);
                users[handStartFrom].PlayCard(cardType, cardNumber);
                handStartFrom++;
                if (handStartFrom == 4)
                    handStartFrom = 0;
            }

            users[0].UpdateScore(roundScores[0]);
            users[2].UpdateScore(roundScores[0]);

            users[1].UpdateScore(roundScores[1]);
            users[3].UpdateScore(roundScores[1]);

            gameMenuManager.setGlobalScores(globalScores, bottomUser.team);

            // Replaces the stored state, so the next outgoing message echoes the resumed state.
            this.state = state;
        }
        public void setLastSessionBazarInfo(List<BazarTalk> bazarTalks, int cardType, int userId, int contraUser, int recontraUser, int bazarState, int nextUser)
        {
            // bazarState -1 means bidding is over, so only the final contract and the
            // contra/recontra signs are put back. Here userId -1 and contra/recontra id 0 mean
            // "none".
            if (bazarState == -1)
            {
                if (userId != -1)
                    getUserById(userId).setTalk(cardType);
                if (contraUser != 0)
                    getUserById(contraUser).setContra();
                if (recontraUser != 0)
                    getUserById(recontraUser).setRecontra();
            }
            else
            {
                // Bidding is still open: round UI is hidden and each recorded talk is replayed in
                // order with the same calls the live Talked handler makes, so the talk menu ends
                // in the same state.
                HideUIForBazar(true);
                foreach (var bazarTalk in bazarTalks)
                {
                    var user = getUserById(bazarTalk.userId);
                    if (bazarTalk.isContra)
                    {
                        user.ShowTalk("Contra");
                        gameMenuManager.OnTalked(-1, true, user.team == bottomUser.team);
                    }
                    else if (bazarTalk.isRecontra)
                    {
                        user.ShowTalk("Recontra");
                        gameMenuManager.OnTalked(-1, true, true);
                    }
                    else if(bazarTalk.pass)
                    {
                        user.ShowTalk("Pass");
                    }
                    else 
                    {
                        user.ShowTalk(bazarTalk.suit);
                        gameMenuManager.OnTalked(bazarTalk.suit, user.team == bottomUser.team, true);
                    }
                }
                // The current highest bid is applied after the history so that it is the last one
                // shown.
                if (userId != -1)
                {
                    getUserById(userId).ShowTalk(cardType);
                    gameMenuManager.OnTalked(cardType, getUserById(userId).team == bottomUser.team, true);
                }
                // bottomUser.id equals playerId after setUsers, so this opens the menu only when
                // the local player bids next.
                if(nextUser != -1 && nextUser == bottomUser.id)
                    OpenTalkMenu(true);
            }
        }

        public void JoinedRoom(string roomId)
        {
            this.roomId = roomId;
        }
        public void Next(int userId, int startFrom, int state, float timeout, bool isBazar)
        {
            getUserById(userId).Timeout(timeout);
            if (isBazar)
            {
                // startFrom 0 means no separate first bidder was given, so the first-bidder marker
                // goes to the user whose turn it is.
                if (startFrom != 0)
                    getUserById(startFrom).setFirst(true);
                else
                    getUserById(userId).setFirst(true);
            }

                
            // The talk menu opens only on the local player's own bidding turn.
            if (isBazar && userId == playerId)
                OpenTalkMenu(true);
            this.state = state;
        }
        public void Talked(int state, int userId, bool pass, bool isContra, bool isRecontra, int cardType, int nextUser, float timeout, bool isBot, int botCount)
        {
            this.state = state;
            User user = getUserById(userId);
            // The local menu is closed before the result is shown, including for a contra that
            // sendTalk left open.
            if (userId == playerId)
                OpenTalkMenu(false);
            user.StopTimeout();
            // Checked in order: pass, contra, recontra; otherwise cardType is the bid suit.
            if (pass)
                user.ShowTalk("Pass");
            else if (isContra)
            {
                SoundManager.instance.PlaySingle("Counter");
                user.ShowTalk("Contra");
                gameMenuManager.OnTalked(-1, true, user.team == bottomUser.team);
            }
            else if (isRecontra)
            {
                SoundManager.instance.PlaySingle("Recounter");
                user.ShowTalk("Recontra");
                gameMenuManager.OnTalked(-1, true, true);
            }
            else 
            {
                user.ShowTalk(cardType);
                gameMenuManager.OnTalked(cardType, user.team == bottomUser.team, true);
            }
            // A bot-made move either locks the seat into bot mode once botCount reaches
            // maxMissCount or just flashes the bot sign. A human move always clears bot mode.
            if (isBot)
            {
                if (botCount >= maxMissCount)
                    user.SwitchToBot(true);
                else
                    user.TurnBotSignAndBack();
            }
            else
                user.SwitchToBot(false);

            // nextUser 0 means no next bidder; otherwise that user's timer starts, and the menu
            // opens when it is the local player.
            if (nextUser != 0)
            {
                getUserById(nextUser).Timeout(timeout);
                if(nextUser == playerId)
                    OpenTalkMenu(true);
            }

        }
        /// <summary>
        /// Clears every bubble and sign and the talk menu so that a new bidding round starts clean.
        /// </summary>
        public void AllPass(int bazarState)
        {
            state = bazarState;
            for (int i = 0; i < 4; ++i)
            {
                users[i].HideCloud();
                users[i].ClearSigns();
            }
            gameMenuManager.ResetTalkMenu();
        }
        /// <summary>
        /// Ends bidding: clears bubbles and first-bidder markers, sets trumps and marks the winning
        /// bid and any contra/recontra (id 0 means none). It then closes all talk menus and shows
        /// the round UI.
        /// </summary>
        public void FirstPlay(int userId, int cardType, int contraUser, int recontraUser)
        {
            for (int i = 0; i < 4; ++i)
            {
                users[i].HideCloud();
                users[i].setFirst(false);
            }
            cardsManager.SetTrumpCards(cardType);
            if (contraUser != 0)
                getUserById(contraUser).setContra();
            if (recontraUser != 0)
                getUserById(recontraUser).setRecontra();
            if(userId != 0)
                getUserById(userId).setTalk(cardType);

            DisableTalkMenues();
            HideUIForBazar(false);
        }
        public void UpdateRoundScore(int[] roundScore)
        {
            // Each team's score is shown on both of its seats: index 0 on seats 0 and 2, index 1
            // on seats 1 and 3.
            users[0].UpdateScore(roundScore[0]);
            users[2].UpdateScore(roundScore[0]);

            users[1].UpdateScore(roundScore[1]);
            users[3].UpdateScore(roundScore[1]);
        }
        public void UpdateGlobalScore(bool gameEnded, int winnerTeam, int currentRedChips, int redChips,int points,int edge, int exp,int currentGreenChips,int greenChips,bool isTournament , int order, bool isContra, bool isRecontra, bool isCapout, int[] score, int[] roundScore, int bestScore, bool forceEnd, string roomType)
        {
            int myScore = 0, enemyScore = 0;
            // A forced end stops every timer and shows the end screen with 0 to 0, then returns
            // without touching per-seat or global scores.
            if (forceEnd)
            {
                OpenTalkMenu(false);
                for (int i = 0; i < 4; ++i)
                {
                    users[i].StopTimeout();
                }
                GameEnded(true, 0, 0, currentRedChips, redChips, currentGreenChips, greenChips, points, edge, exp, isTournament, bestScore, forceEnd, roomType);
                return;
            }
            else
            {
                // The end screen is shown only when the game ended and round scores came with it.
                // An update without an end only resets the seat scores and signs and refreshes the
                // global totals.
                if (gameEnded && roundScore.Length != 0)
                {
                    if (bottomUser.team == 0)
                    {
                        myScore = roundScore[0];
                        enemyScore = roundScore[1];
                    }
                    else
                    {
                        myScore = roundScore[1];
                        enemyScore = roundScore[0];
                    }
                    rightUser.UpdateScore(0);
                    bottomUser.UpdateScore(0);
                    // Left is always on the opposing team, so score[leftUser.team] is the enemy
                    // total. Example: bottom on team 1 gives score[1] for me and score[0] for the
                    // enemy.
                    GameEnded(bottomUser.team == winnerTeam, score[bottomUser.team], score[leftUser.team], currentRedChips, redChips, currentGreenChips, greenChips, points, edge, exp, isTournament ,bestScore, forceEnd, roomType);
                }
            }
            // Seat scores and signs are cleared after every non-forced update so that the next
            // round starts at zero.
            for (int i = 0; i < 4; ++i)
            {
                users[i].SetScore(0);
            }

            for (int i = 0; i < 4; ++i)
            {
                users[i].ClearSigns();
            }
            SetGlobalScores(score, bottomUser.team);
            ResetTalkMenu();
        }
        public void RoundScore(string[] type1,int[] value1,int[] multiple1, int[] unroundedPlayerScores, string[] type2, int[] value2, int[] multiple2, bool orderX2, bool contraX2, bool contraX4, string ribbonCase, string ribbonColor, int contractSuit)
        {
            ShowRoundScore(type1, value1, multiple1, unroundedPlayerScores, type2, value2, multiple2, orderX2, contraX2, contraX4, ribbonCase, ribbonColor, contractSuit);
        }
        public void ForceLeave(int userId)
        {
            getUserById(userId).SwitchToBot(true);
        }
        public void PartnerLeave()
        {
            GameEnd.PartnerLeft();
        }
        public void GiftSent(int senderId, int receiverId, int giftId)
        {
            // The gift is animated from the sender's avatar position to the receiver.
            getUserById(receiverId).ReceiveGift(giftId, getUserById(senderId).AvatarSimpleGameobject.transform.position);
        }
        public void Emoji(int userId,int emojiId)
        {
            getUserById(userId).ShowEmoji(emojiId);
        }
        public void ChatDialogue(int userId, int dialogueId)
        {
            getUserById(userId).ChatDialogue(dialogueId);
        }
        public void SetPlayerVIP()
        {
            bottomUser.setVIP(true);
        }
        public void Play(int nextUser, float timeout)
        {
            getUserById(nextUser).Timeout(timeout);
        }
        /// <summary>
        /// During bidding, a 5-card list is the first deal: it resets the talk menu and hand, deals
        /// the cards and hides the round UI. A 3-card list adds the rest of the deal at
        /// lastIndices. Outside bidding, the given cards replace the whole hand.
        /// </summary>
        public void CardsForPlayer(List<object> cards, List<object> lastIndices, bool animate, bool isBazar=true)
        {
            if (isBazar)
            {
                if (cards.Count == 5)
                {
                    ResetTalkMenu();
                    cardsManager.ResetCards();
                    cardsManager.SetPlayerCards(cards, animate, isBazar);
                }
                else if (cards.Count == 3)
                {
                    cardsManager.SetLastCards(cards, lastIndices);
                }
                // Any deal also drops the last-trick display back to card backs.
                StopShowLastHandCards();
                if (cards.Count == 5)
                    HideUIForBazar(true);
            }
            else
            {
                cardsManager.ResetCards();
                cardsManager.SetPlayerCards(cards, animate, isBazar);
                StopShowLastHandCards();
            }
        }
        public void ValidCards(int[] cardNumber, int[] cardType)
        {
            cardsManager.MarkPlayableCards(true, cardNumber, cardType);
        }
        /// <summary>
        /// Other seats animate the card here. The local card was already shown on the bottom seat
        /// by sendPlayedCard, so only the local hand in cardsManager is updated.
        /// </summary>
        public void CardPlayed(int cardNumber, int cardType, int userId,int playState, bool isBot, int botCount)
        {
            state = playState;
            User user = getUserById(userId);
            if (userId != playerId)
                user.PlayCard(cardType, cardNumber);
            else
                cardsManager.SetPlayerPlayedCard(cardNumber, cardType);
            user.StopTimeout();
            // Playing a card closes any open announcement offer for the local player.
            if (userId == playerId)
                OpenAnnouncementOffer(false);
            if (isBot)
            {
                if (botCount >= maxMissCount)
                    user.SwitchToBot(true);
                else
                    user.TurnBotSignAndBack();
            }
            else
                user.SwitchToBot(false);
        }
        public void LastHandCards(int[] cardType, int[] cardNumber, int winnerUser, int startFrom)
        {
            int lastType, lastNumber;
            // getUserIndexById returns 0 for an unknown id, which is the same as seat 0.
            int winCardIndex = getUserIndexById(winnerUser);
            getUserById(winnerUser).CollectCards();
            // Rotates both arrays right by startFrom, in place. The entry at j moves to
            // (j+startFrom)%4. Example: startFrom 1 turns [a,b,c,d] into [d,a,b,c], so seat 1
            // holds the first card.
            for (int k = 0; k < startFrom; ++k)
            {
                lastType = cardType[3];
                for (int i = 3; i > 0; --i)
                    cardType[i] = cardType[i-1];
                cardType[0] = lastType;
                lastNumber = cardNumber[3];
                for (int i = 3; i > 0; --i)
                    cardNumber[i] = cardNumber[i - 1];
                cardNumber[0] = lastNumber;
            }
            ShowLastHandCards(cardType, cardNumber, winCardIndex);
        }
        public void AnnouncementPublish(int userId, string[] types)
        {
            getUserById(userId).PublishAnnounce(types);
            // When the local player's announcement is published, the cards lifted for it go back
            // to the hand.
            if (userId == playerId)
                cardsManager.ReturnAnnounceCards();
        }
        public void AnnouncementOffer(string type, int[] cardNumber, int[] cardType)
        {
            // Opens the offer panel and lifts the cards that make up the announcement.
            OpenAnnouncementOffer(true);
            cardsManager.AnnounceCards(cardNumber, cardType);
        }
        public void AnnouncementShow(int userId, float delay, int[] cardNumber, int[] cardType)
        {
            getUserById(userId).ShowAnnouncementCards(cardType, cardNumber, delay);
        }

        //Event user events
        private void sendCancelAnnouncement(bool cancel)
        {
            // cancel false accepts the announcement and true declines it. Both use the same
            // message shape.
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("cancel",cancel);
            addDefaultData(ref data);
            FrontEndManager.instance.sendAnnounce(data);
        }
        private void sendPlayedCard(int cardNumber, int cardType)
        {
            // The card is shown on the bottom seat immediately, before the server's CardPlayed
            // echo arrives.
            bottomUser.PlayCard(cardType, cardNumber);
            Dictionary<string, object> data = new Dictionary<string, object>();
            Dictionary<string, object> cardData = new Dictionary<string, object>();
            data.Add("card", CardDeserializer.GetCard(cardType, cardNumber));
            addDefaultData(ref data);
            FrontEndManager.instance.sendCard(data);
        }
        private void sendTalk(int cardType)
        {
            // The bid suit is sent nested under "bazarInfo", and the menu is closed before
            // sending.
            Dictionary<string, object> data = new Dictionary<string, object>();
            Dictionary<string, object> bazarInfo = new Dictionary<string, object>();
            bazarInfo.Add("cardType", cardType);
            data.Add("bazarInfo", bazarInfo);
            OpenTalkMenu(false);
            addDefaultData(ref data);
            FrontEndManager.instance.sendTalk(data);
        }
        private void sendTalk(bool Pass,bool isContra,bool isRecontra)
        {
            // Only true flags are added, so a pass message carries just "Pass".
            Dictionary<string, object> data = new Dictionary<string, object>();
            Dictionary<string, object> bazarInfo = new Dictionary<string, object>();
            if(Pass)
                bazarInfo.Add("Pass", true);
            if (isContra)
                bazarInfo.Add("isContra", true);
            if (isRecontra)
                bazarInfo.Add("isRecontra", true);
            data.Add("bazarInfo", bazarInfo);
            addDefaultData(ref data);
            // A contra leaves the talk menu open. Talked closes it when the server echoes the
            // local player's talk.
            if(!isContra)
                OpenTalkMenu(false);
            FrontEndManager.instance.sendTalk(data);
        }
        public static void sendFindRoom()
        {
            FrontEndManager.instance.sendFindRoom(roomType, false);
        }
        public static void sendPartnerReplay()
        {
            // The partner is identified by the top seat's id, which is always the local player's
            // partner.
            FrontEndManager.instance.sendPartnerReplay(instance.topUser.id, roomType, isTournament);
        }
        public static void sendForceLeave()
        {
            // The second argument is true only in training rooms.
            FrontEndManager.instance.sendForceLeave(instance.topUser.id, roomType == "training");
        }
        /// <summary>
        /// Must run once per dictionary, because Dictionary.Add throws on a duplicate key.
        /// </summary>
        private void addDefaultData(ref Dictionary<string,object> data)
        {
            data.Add("roomId", roomId);
            data.Add("state", state);
        }

        /// <summary>
        /// Linear search over the four seats; returns null for an id not seated, so callers check
        /// "none" ids such as 0 or -1 before calling.
        /// </summary>
        private User getUserById(int id)
        {
            for (int i = 0; i < 4; ++i)
                if (users[i].id == id)
                    return users[i];
            return null;
        }

        private int getUserIndexById(int id)
        {
            for (int i = 0; i < 4; ++i)
                if (users[i].id == id)
                    return i;
            return 0;
        }

        //GameMenuManager calls
        private void SetAllUsersLoading(bool active)
        {
            // The bottom seat is left out, so loading shows only on the other three seats.
            rightUser.setLoading(active);
            leftUser.setLoading(active);
            topUser.setLoading(active);
        }
        private void ResetStates()
        {
            // After the seats are reset, the local avatar and level are restored from Account.
            topUser.ResetStates();
            leftUser.ResetStates();
            rightUser.ResetStates();
            bottomUser.ResetStates();
            bottomUser.setAvatar(Account.avatar);
            bottomUser.setLevel(Account.level);
            ResetGlobalScores();
            ResetTalkMenu();
            cardsManager.ResetCards();
            DisableTalkMenues();
            BotAvatars.ResetAvatars();
            PlayerIngameChipsPanel.instance.Close();
        }
        /// <summary>
        /// Prepares the table for matchmaking. The static roomType and isTournament set here are
        /// read later by setUsers and the static send methods.
        /// </summary>
        public void StartWaiting(string roomType, bool isTournament = false)
        {
            ShowGameUI(false);
            ResetStates();
            GameManager.roomType = roomType;
            GameManager.isTournament = isTournament;
            // Training rooms skip the loading indicators and the waiting panel.
            if (roomType != "training")
            {
                SetAllUsersLoading(true);
                EnableWaitingPanel(true);
            }
            SetRoomLogo();
            SetScoreEnd();
            bottomUser.setVIP(Account.isVIP);
            cardsManager.ResetCards();
            GameEnd.Disable();
        }
        public void EndWaiting()
        {
            // Called from setUsers, so seating always hides the waiting state.
            EnableWaitingPanel(false);
            SetAllUsersLoading(false);
        }
        private void ShowGameUI(bool active)
        {
            gameMenuManager.ShowGameUI(active);
        }
        private void EnableWaitingPanel(bool active)
        {
            gameMenuManager.EnableWaitingPanel(active);
        }
        private void SetRoomLogo()
        {
            gameMenuManager.SetRoomLogo(roomType);
        }
        private void SetScoreEnd()
        {
            gameMenuManager.SetScoreEnd(roomType);
        }
        private void ResetTalkMenu()
        {
            gameMenuManager.ResetTalkMenu();
        }
        private void ResetGlobalScores()
        {
            gameMenuManager.ResetGlobalScores();
        }
        private void ShowRoundScore(string[] type1, int[] value1, int[] multiple1, int[] unroundedPlayerScores, string[] type2, int[] value2, int[] multiple2, bool orderX2, bool contraX2, bool contraX4, string ribbonCase, string ribbonColor, int contractSuit)
        {
            gameMenuManager.ShowRoundScore(type1, value1, multiple1, unroundedPlayerScores, type2, value2, multiple2, orderX2, contraX2, contraX4, ribbonCase, ribbonColor, contractSuit);
        }
        private void GameEnded(bool win, int myScore, int enemyScore, int currentRedChips, int redChips,int currentGreenChips ,int greenChips, int points, int edge, int exp,bool isTournament,int bestScore, bool forceEnd, string roomType)
        {
            gameMenuManager.GameEnded(win, myScore, enemyScore, currentRedChips, redChips, currentGreenChips, greenChips, points, edge, exp, isTournament, bestScore, forceEnd, roomType);
        }
        private void HideUIForBazar(bool value)
        {
            // Inverted: true hides the round UI (during bidding) and false shows it.
            gameMenuManager.ShowRoundUI(!value);
        }
        private void SetGlobalScores(int[] scores,int playerTeam)
        {
            gameMenuManager.setGlobalScores(scores, playerTeam);
        }
        private void OpenAnnouncementOffer(bool active)
        {
            gameMenuManager.OpenAnnouncement(active);
        }
        private void StopShowLastHandCards()
        {
            gameMenuManager.ShowCardsBack();
        }
        private void ShowLastHandCards(int[] cardType, int[] cardNumber, int winCardIndex)
        {
            gameMenuManager.ShowPlayedCards(cardType, cardNumber, winCardIndex);
        }
        private void DisableTalkMenues()
        {
            gameMenuManager.DisableAllTalkMenues();
        }
        private void OpenTalkMenu(bool active)
        {
            // The sound plays only when opening, not when closing.
            if(active)
                SoundManager.instance.PlaySingle("Tooltip Open");
            gameMenuManager.OpenTalkMenu(active);
        }
        private void MarkCards(bool active)
        {
            cardsManager.MarkPlayerCards(active);
        }


        // Events
        public void Event_Talked_Pass()
        {
            // Each talk event passes exactly one true flag, or a suit, to sendTalk.
            sendTalk(true,false,false);
        }
        public void Event_Talked_Contra()
        {
            sendTalk(false, true, false);
        }
        public void Event_Talked_Recontra()
        {
            sendTalk(false, false, true);
        }
        public void Event_Talked_Number(int cardType)
        {
            sendTalk(cardType);
        }

        public void Event_CardSelected(int cardNumber,int cardType)
        {
            sendPlayedCard(cardNumber, cardType);
        }

        public void Event_Announce()
        {
            // Accepting and declining differ only in the cancel flag; both return the announcement
            // cards to the hand.
            sendCancelAnnouncement(false);
            cardsManager.ReturnAnnounceCards();
        }
        public void Event_Cancel_Announce()
        {
            sendCancelAnnouncement(true);
            cardsManager.ReturnAnnounceCards();
        }

        IEnumerator SayHelloIE()
        {
            // Greets in order bottom, left, top, right, 0.2 s apart.
            bottomUser.ShowTalk("Hello");
            yield return new WaitForSeconds(0.2f);
            leftUser.ShowTalk("Hello");
            yield return new WaitForSeconds(0.2f);
            topUser.ShowTalk("Hello");
            yield return new WaitForSeconds(0.2f);
            rightUser.ShowTalk("Hello");
        }

    }
}
