/*
 * Connects the game client to its backend and turns server messages into calls on GameManager and
 * UI. Start picks a login path; StartConnectIE reads the login response, stores the JWT and player
 * id, and opens the socket. When the socket signals "listen", onListen subscribes the user channel
 * and sends WELCOME_USER. Events that arrive before WELCOME_USER_CB are held in delayed_data and
 * replayed afterwards; JOIN_ROOM opens the room channels that game events then use. Handlers
 * decode loosely typed dictionaries and queue their results on Dispatcher.Current, while the HTTP
 * helpers each pair a request method with a coroutine that raises a static event.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Battlehub.Dispatcher;
using MEC;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace WelbeLix
{
    public class FrontEndManager : MonoBehaviour
    {
        #region Constants
        /// <summary>
        /// Prefix of the socket address. ConnectSocket and ReconnectSocket append the raw JWT to
        /// it, so the token ends up as the query value.
        /// </summary>
        private const string url_socket_connect =
            "wss://game-api.example/socketcluster/?token=";
        private const string url_auth = "https://game-api.example/api/dev/auth/";
        private const string url_auth_fb =
            "https://game-api.example/api/auth/fb/";
        private const string url_auth_ok =
            "https://game-api.example/api/auth/ok/";
        private const string url_video_viewed =
            "https://game-api.example/api/video_viewed/";
        private const string url_video_try =
            "https://game-api.example/api/try_view_video/";

        private const string url_user_info =
            "https://game-api.example/api/userUpdates/";

        private const string url_guest_login =
            "https://game-api.example/api/auth/native/";

        /// <summary>
        /// Fetched with a GET: get_getGameConfig appends userId, zone and platform as query
        /// parameters instead of posting a form.
        /// </summary>
        private const string url_game_config =
            "https://game-api.example/api/getGameConfig"; //Выгрузить настроки игры
        private const string url_wheel_data =
            "https://game-api.example/api/wheel_data/"; //Выгрузить настроки колеса
        private const string url_wheel_rolled =
            "https://game-api.example/api/wheel_rolled/"; //Уведомить сервер о том что игрок прокрутил колесо

        private const string url_check_levelup =
            "https://game-api.example/api/checkLevelUp/"; //Получить фишки за level up

        private const string url_buy_chips =
            "https://game-api.example/api/buy_chips/"; //Покупка фишек

        //------
        private const string url_tournament_list =
            "https://game-api.example/api/tournament/list"; //Список турниров
        private const string url_tournament_join =
            "https://game-api.example/api/tournament/join/"; //Принять участие в турнире
        private const string url_tournament_leave =
            "https://game-api.example/api/tournament/leave/"; //Выйти из турнира
        private const string url_tournament_get_user =
            "https://game-api.example/api/tournament/getUser/"; //Получить инфу о турнире юзера
        private const string url_tournament_top =
            "https://game-api.example/api/tournament/top/"; //Топ юзеров в турнире 
        private const string url_tournament_user_position =
            "https://game-api.example/api/tournament/userPosition/"; //Позиция игрока в турнире  
        private const string url_tournament_history =
            "https://game-api.example/api/tournament/history/"; //История турниров игрока

        private const string url_offers =
            "https://game-api.example/api/getOffers"; //Получить офферы

        private const string url_rateUs =
            "https://game-api.example/api/rateUs";

        private const string url_vip_change_name =
            "https://game-api.example/api/changeVipName";

        private const string url_vip_erase_leave_rate =
            "https://game-api.example/api/eraseLeaveRate";

        private const string url_get_all_gifts =
            "https://game-api.example/api/getAllGifts";

        private const string url_get_user_details =
            "https://game-api.example/api/getUserDetails";

        private const string url_give_gift_cards =
            "https://game-api.example/api/giveGiftCards";

        private const string url_check_badges_level_up =
            "https://game-api.example/api/checkBagesLevelUp";

        private const string url_get_user_badges =
            "https://game-api.example/api/getUserBages";

        private const string url_fast_game_video_viewed =
            "https://game-api.example/api/fast_game_video_viewed";
        private const string url_fast_game_data =
            "https://game-api.example/api/fast_game_data";

        private const string url_get_festivals =
            "https://game-api.example/api/getEvents";

        /// <summary>
        /// Public so other code can build the same request. CHARGE_USER_evt appends "?userId=" plus
        /// the player id to it.
        /// </summary>
        public const string url_check_notifications =
            "https://game-api.example/api/checkNotifications";

        #endregion

        #region Variables
        /// <summary>
        /// Set in Awake; the last instance to wake wins. SocketListener has no reference to the
        /// component and reaches back through this field to reconnect.
        /// </summary>
        public static FrontEndManager instance;

        /// <summary>
        /// Shared by all instances and replaced outright by ReconnectSocket. Every channel below is
        /// built on whichever socket was current when it was created.
        /// </summary>
        private static ScClient.Socket socket;
        /// <summary>
        /// The user client channel is subscribed for incoming messages, and the user server channel
        /// is only published to. Both are rebuilt by onListen on every "listen" signal.
        /// </summary>
        private static ScClient.Socket.Channel channel_user_client;
        private static ScClient.Socket.Channel channel_user_server;

        /// <summary>
        /// Set by JOIN_ROOM_evt. Send methods publish to the server channel and do nothing while it
        /// is null; FORCE_LEAVE_evt clears the client channel when the player is the one removed.
        /// </summary>
        private static ScClient.Socket.Channel channel_game_client;
        private static ScClient.Socket.Channel channel_game_server;

        /// <summary>
        /// Holds raw event dictionaries received before WELCOME_USER_CB, in arrival order. Only
        /// onListen empties it; ContinueDelayedData replays it.
        /// </summary>
        private List<System.Object> delayed_data = new List<System.Object>();

        private static string error;

        /// <summary>
        /// Channel names that onMessage compares against the incoming name to decide whether a
        /// message is a server event. The game name stays null until a room is joined.
        /// </summary>
        private string _roomNameGame;
        private string _roomNameUser;

        /// <summary>
        /// Login token with its surrounding quotes removed. It goes into the socket address, into
        /// the "jwt" header of badge and card-form requests, and into the body of the VIP requests.
        /// </summary>
        public string JWT { get; private set; }

        /// <summary>
        /// The server's user id from the login response. It names the user channels, fills the
        /// userId form fields, and marks which seat and which score entries belong to this player.
        /// </summary>
        private int _playerId;
        /// <summary>
        /// 0 when the player sits in seat 0 or 2, and 1 for seat 1 or 3. It indexes the per-team
        /// arrays in UPDATE_GLOBAL_SCORE_evt.
        /// </summary>
        private int _playerTeam;

        /// <summary>
        /// Gate for ServerEventHandler. onListen resets it to false and WELCOME_USER_CB_evt sets it
        /// to true, so each new "listen" restarts the buffering.
        /// </summary>
        private static bool welcomed = false;
        #endregion

        #region Events
        /// <summary>
        /// canView and the remaining time come from post_tryViewVideoIE; time stays 0 when viewing
        /// is allowed.
        /// </summary>
        public delegate void EventTryViewVideo(bool canView, int time);
        public static EventTryViewVideo onTryViewVideo;

        public delegate void EventGetVideoTime(int time);
        public static EventGetVideoTime onGetVideoTime;

        /// <summary>
        /// onVideoViewed reports red chips only, with yellow always 0. onBuyChips adds fromVIP,
        /// which is true when the purchase response carried a VIP end date.
        /// </summary>
        public delegate void EventNewChips(int red, int yellow);
        public static EventNewChips onVideoViewed;
        public delegate void EventNewChips2(int red, int yellow, bool fromVIP);
        public static EventNewChips2 onBuyChips;

        /// <summary>
        /// Every parameter has a default, so post_userInfoIE can leave out bestScore's real value
        /// and the notifications, which only the login path supplies.
        /// </summary>
        public delegate void EventUserInfo(int outs = 0, int wins = 0, int loses = 0, int total = 0, int red = 0, int green = 0, int yellow = 0, int lowedge = 0, int edge = 0, int points = 0, int level = 0, int bestScore = 0, bool inGameplayRequest = false, JSONObject notifications = null);
        public static EventUserInfo onUserInfo;

        /// <summary>
        /// endDate is the raw long from the server's vipDt field. VIPname is filled only by the
        /// purchase path.
        /// </summary>
        public delegate void EventVIPData(bool isVIP, long endDate, string VIPname = "");
        public static EventVIPData onVIPData;

        public delegate void EventUserInfo2(string username, int userId, Sprite avatar);
        public static EventUserInfo2 onUserInfo2;

        /// <summary>
        /// error is the numeric code from the server "message" field when play is refused, and 0
        /// otherwise.
        /// </summary>
        public delegate void EventAllowPlay(bool allowPlay, string roomType, int error);
        public static EventAllowPlay onAllowPlay;

        /// <summary>
        /// Handlers receive the whole parsed response. onTournamentUserPosition also gets the extra
        /// "index" field added by post_tournamentUserPositionIE.
        /// </summary>
        public delegate void EventJsonSender(JSONObject json);
        public static EventJsonSender onGameConfig;
        public static EventJsonSender onWheelData;
        public static EventJsonSender onWheelRolled;
        public static EventJsonSender onCheckLevelUp;

        public static EventJsonSender onTournamentList;
        public static EventJsonSender onTournamentJoin;
        public static EventJsonSender onTournamentGetUser;
        public static EventJsonSender onTournamentTop;
        public static EventJsonSender onTournamentUserPosition;
        public static EventJsonSender onTournamentHistory;

        public static EventJsonSender onOffers;

        public static EventJsonSender onGetGifts;

        /// <summary>
        /// onFirstLogin fires synchronously from ConnectSocket. onContinueLastSession is queued
        /// after a resumed session is rebuilt, and onCancelQueue is queued when a FORCE_LEAVE_USER
        /// message arrives.
        /// </summary>
        public delegate void EventWithoutParam();
        public static EventWithoutParam onFirstLogin;
        public static EventWithoutParam onContinueLastSession;

        public static EventWithoutParam onCancelQueue;
        #endregion

        #region Socket Events

        /// <summary>
        /// Numeric wire codes for the "event" field, sent as long and read back as boxed Int64.
        /// WELCOME_USER has no explicit value, so it is 0. ServerEventHandler dispatches only some
        /// codes; FIND_ROOM, PLAY, ANNOUNCEMENT, PARTNER_REPLAY and the *_SEND codes are only ever
        /// published from here.
        /// </summary>
        public enum EventType
        {
            WELCOME_USER,
            FIND_ROOM = 1,
            JOIN_ROOM = 2,
            GET_CARDS = 4,
            VALID_CARDS = 5,
            UPDATE_GLOBAL_SCORE = 6,
            PLAYED_CARD = 7,
            PLAY = 8,
            UPDATE_ROUND_SCORE = 11,
            TALK = 12,
            WELCOME_USER_CB = 14,
            PLAYERS_INFO = 16,
            ANNOUNCEMENT = 17,
            ANNOUNCEMENT_PUBLIC = 19,
            ALLOW_PLAY = 21,
            FIRST_PLAY = 23,
            FORCE_LEAVE = 24,
            GIFT_SEND = 25,
            GIFT_GET = 26,
            FORCE_LEAVE_USER = 27,
            NEXT = 30,
            PARTNER_REPLAY = 31,
            PARTNER_LEAVE = 32,
            EMOJI_SEND = 34,
            EMOJI_GET = 35,
            CHARGE_USER = 36
        };
        #endregion

        #region Monobehaviour
        /// <summary>
        /// Publishes the singleton before any Start runs, so code that starts from Start can
        /// already use instance.
        /// </summary>
        private void Awake ()
        {
            instance = this;
        }

        /// <summary>
        /// Runs only when some network is reachable. For FB and OK it just initialises the social
        /// SDK wrapper. For Native it logs in at once as a default guest. Any other stored type,
        /// such as None after a failed login, starts nothing.
        /// </summary>
        private void Start()
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                switch(Settings.authType)
                {
                    case Settings.AuthorizationType.FB:
                        SocialManager.InitFB();
                        break;
                    case Settings.AuthorizationType.OK:
                        SocialManager.InitOK();
                        break;
                    case Settings.AuthorizationType.Native:
                        post_defaultGuestLogin();
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Login pipeline shared by guest and social login. It waits for the request; on a
        /// non-empty response it records the auth type, and if the JSON has no "error" field it
        /// reads the profile, raises the profile events, loads the avatar, requests gifts and opens
        /// the socket. A transport failure or an "error" field resets the auth type to None and
        /// stops the loading indicator.
        /// </summary>
        IEnumerator StartConnectIE(WWW www, Settings.AuthorizationType type)
        {
            DebugConsole.Log("StartConnect");
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                DebugConsole.Log("GotWWW");
                // Stored before the JSON is checked, so in the error branch below
                // Settings.authType already equals the type of this attempt.
                Settings.SetAuthType(type);//Set AuthType
                if (type == Settings.AuthorizationType.Native)
                    Settings.SetGuestAuthed(); //Set GuestLogin Authed

                int outs = 0;
                int wins = 0;
                int loses = 0;
                int total = 0;

                int red = 0;
                int green = 0;
                int yellow = 0;

                int lowedge = 0;
                int edge = 0;

                int points = 0;
                int level = 0;
                int bestScore = 0;

                int payed = 0;

                bool isVIP = false;
                long vipEndDate = 0;

                int gender = 0;

                string username = string.Empty;
                string avatar = string.Empty;

                if (Settings.devMode)
                    Debug.Log("POST::" + www.text);

                // Every field read below uses GetField without a HasField check, except badges,
                // fast_game and the avatar handling, so the server must send them all.
                JSONObject json = new JSONObject(www.text);

                if (Settings.devMode)
                    Debug.Log(json.Print(true));
                
                if (!json.HasField("error"))
                {
                    // The printed form of a string field keeps its quotes, so the first and last
                    // characters are removed: the text "abc" in quotes becomes abc.
                    JWT = json.GetField("jwt").ToString();
                    JWT = JWT.Remove(0, 1);
                    JWT = JWT.Remove(JWT.Length - 1, 1);

                    var notifications = json.GetField("notificationPrize");

                    if (Settings.devMode)
                        Debug.Log(JWT);

                    // The .i value is a long and is narrowed to int. The id is also copied into
                    // GameManager.playerId for code outside this class.
                    _playerId = (int)json.GetField("userId").i;
                    GameManager.playerId = _playerId;
                    if (Settings.devMode)
                        Debug.Log(_playerId);

                    outs = (int)json.GetField("out").i;
                    wins = (int)json.GetField("wins").i;
                    loses = (int)json.GetField("looses").i;
                    total = (int)json.GetField("total").i;

                    red = (int)json.GetField("red").i;
                    green = (int)json.GetField("green").i;
                    yellow = (int)json.GetField("yellow").i;

                    edge = (int)json.GetField("edge").i;

                    points = (int)json.GetField("points").i;
                    level = (int)json.GetField("level").i;
                    bestScore = (int)json.GetField("bestScore").i;

                    gender = (int)json.GetField("gender").i;

                    payed = (int)json.GetField("payed").i;

                    // Badges are parsed only when the field exists and is not JSON null; otherwise
                    // Badges keeps whatever it had.
                    if (json.HasField("bages") && !json.GetField("bages").IsNull)
                    {
                        var badges = json.GetField("bages");
                        Badges.instance.ParseBadges(badges);
                    }

                    // The embedded fast_game object has the same shape as the fast game data
                    // response, so both go through ProcessFastGameData.
                    if (json.HasField("fast_game"))
                    {
                        var fastGamejson = json.GetField("fast_game");
                        ProcessFastGameData(fastGamejson);
                    }
                    

                    isVIP = json.GetField("vip").b;
                    vipEndDate = json.GetField("vipDt").i;

                    // Any payed value above zero marks the user as a paying player for AdsManager.
                    AdsManager.payer = (payed > 0 ? true : false);

                    if (onVIPData != null)
                        Dispatcher.Current.BeginInvoke(() => { onVIPData(isVIP, vipEndDate); });

                    // lowedge is never read from the response, so it is passed as 0. This is the
                    // only call that forwards the notificationPrize object.
                    if (onUserInfo != null)
                        Dispatcher.Current.BeginInvoke(() => { onUserInfo(outs, wins, loses, total, red, green, yellow, lowedge, edge, points, level, bestScore, false, notifications); });

                    username = json.GetField("fullName").str;
                    // Only the first word is kept: "Ann Lee" becomes "Ann". A name with no space
                    // stays whole.
                    username = username.Split(' ')[0];

                    avatar = json.GetField("avatar").str;
                    // The coroutine waits for the avatar download before raising onUserInfo2, so
                    // that event always comes after onUserInfo has been queued.
                    if (avatar != string.Empty)
                    {
                        WWW avatarWww = new WWW(avatar);
                        yield return avatarWww;
                        // The extension is judged by the last three characters of the address: one
                        // ending in "gif" gets the default avatar for the gender, as does a failed
                        // download.
                        if (avatarWww.error == null && avatar.Substring(avatar.Length - 3, 3) != "gif")
                        {
                            Dispatcher.Current.BeginInvoke(() =>
                            {
                                if (onUserInfo2 != null)
                                    onUserInfo2(username, _playerId, Sprite.Create(avatarWww.texture, new Rect(0, 0, avatarWww.texture.width, avatarWww.texture.height), new Vector2(0, 0)));
                            });
                        }
                        else
                        {
                            Dispatcher.Current.BeginInvoke(() =>
                            {
                                if (onUserInfo2 != null)
                                    onUserInfo2(username, _playerId, Settings.GetDefaultAvatar(gender));
                            });
                        }
                    }
                    else
                    {
                        Dispatcher.Current.BeginInvoke(() =>
                        {
                            if (onUserInfo2 != null)
                                onUserInfo2(username, _playerId, Settings.GetDefaultAvatar(gender));
                        });
                    }

                    // Gifts are requested before the socket exists. ConnectSocket is the last step
                    // of a successful login.
                    post_getAllGifts();

                    ConnectSocket();
                }
                else
                {
                    // Settings.authType was set to this attempt's type above, so the event fires
                    // only when an OK login was rejected.
                    if(Settings.authType == Settings.AuthorizationType.OK)
                    {
                        if (onAuthOKFailed != null)
                            onAuthOKFailed();
                    }

                    LoginLoading.Stop();

                    // Resetting to None means the next Start will not try automatic login again.
                    Settings.SetAuthType(Settings.AuthorizationType.None);
                }
            }
            else
            {
                LoginLoading.Stop();

                Settings.SetAuthType(Settings.AuthorizationType.None);

                if (Settings.devMode)
                    Debug.Log("ERROR: " + www.error);
            }
        }

        public static EventWithoutParam onSocketDisconnect;
        
        /// <summary>
        /// Registers the listener and routes both "listen" and "data" to onMessage before connect
        /// is called. onFirstLogin fires as soon as connect() returns, without waiting for the
        /// connection to open.
        /// </summary>
        private void ConnectSocket()
        {
            socket = new ScClient.Socket(url_socket_connect + JWT);
            socket.setListerner(new SocketListener());
            socket.on("listen", onMessage);
            socket.on("data", onMessage);
            socket.setReconnectStrategy(new ScClient.ReconnectStrategy());
            socket.connect();

            if (onFirstLogin != null)
                onFirstLogin();
        }

        /// <summary>
        /// Acts only when a socket exists and is neither Open nor Connecting, so repeated
        /// disconnect callbacks do not stack sockets. It reuses the stored JWT and builds a fresh
        /// socket with the same handlers, but does not raise onFirstLogin.
        /// </summary>
        public void ReconnectSocket()
        {
            if (socket != null && socket._socket.State != WebSocket4Net.WebSocketState.Open && socket._socket.State != WebSocket4Net.WebSocketState.Connecting)
            {
                socket = new ScClient.Socket(url_socket_connect + JWT);
                socket.setListerner(new SocketListener());
                socket.on("listen", onMessage);
                socket.on("data", onMessage);
                socket.setReconnectStrategy(new ScClient.ReconnectStrategy());
                socket.connect();
            }
        }

        /// <summary>
        /// Requires that a socket has already been created by a successful login.
        /// </summary>
        public void DisconnectSocket()
        {
            socket.disconnect();
        }

        public static EventWithoutParam onAuthOKFailed; //Только для ОК
        /// <summary>
        /// Callback sink for ScClient. Apart from logging, it reconnects on disconnect and answers
        /// a new auth token with the mobile handshake.
        /// </summary>
        internal class SocketListener : ScClient.BasicListener
        {
            public void onConnected(ScClient.Socket socket)
            {
                if (Settings.devMode)
                    Debug.Log("connected got called");
            }

            /// <summary>
            /// Logs only. The socket.on registrations point at the outer class's onMessage, not at
            /// this one.
            /// </summary>
            private static void onMessage(string name, System.Object data)
            {
                if (Settings.devMode)
                    Debug.Log("Message from " + name + " a " + data.ToString());
            }

            public void onDisconnected(ScClient.Socket socket)
            {
                // The reconnect is queued on the dispatcher rather than run inside the socket
                // callback, and it goes through the static instance.
                Dispatcher.Current.BeginInvoke(() => { instance.ReconnectSocket(); });
            }

            public void onConnectError(ScClient.Socket socket, SuperSocket.ClientEngine.ErrorEventArgs e)
            {
                if (Settings.devMode)
                    Debug.Log("on connect error got called:" + e.Exception);
            }

            public void onAuthentication(ScClient.Socket socket, bool status)
            {
                if (Settings.devMode)
                    Debug.Log(status ? "Socket is authenticated" : "Socket is not authenticated");
            }

            public void onSetAuthToken(string token, ScClient.Socket socket)
            {
                if (Settings.devMode)
                    Debug.Log("Token taken");
                // The token is stored on the socket first. Then two "MobileAuth" emits follow: the
                // value 1, and then a dictionary of device and game details taken from Settings.
                socket.setAuthToken(token);
                socket.emit("MobileAuth",1);
                var authDict = new Dictionary<string, System.Object>()
                {
                    {"device_version", Settings.osVersion },
                    {"device_type", Settings.osType },
                    {"device_model", Settings.deviceModel },
                    {"game_version", Settings.version},
                    {"onesignalId", Settings.OneSignalId}
                };
                socket.emit("MobileAuth", authDict);
            }
        }

        /// <summary>
        /// Messages from the user client channel and the game client channel both go to
        /// ServerEventHandler. The "listen" name starts the handshake, and any other name,
        /// including "data", is ignored here.
        /// </summary>
        private void onMessage(string name, System.Object data)
        {
            if (name == _roomNameUser)
            {
                ServerEventHandler(data);
            }
            else if (name == _roomNameGame)
            {
                ServerEventHandler(data);
            }
            else if (name == "listen")
            {
                onListen();
            }
        }

        /// <summary>
        /// For player 42 this builds "user_42_client" and "user_42_server". It subscribes the
        /// client side with onMessage attached, clears welcomed and the buffer, shows the waiting
        /// screen, and publishes event 0 (WELCOME_USER) as a long. Each reconnect repeats the whole
        /// handshake.
        /// </summary>
        private void onListen()
        {
            channel_user_client = new ScClient.Socket.Channel(socket,
                "user_" + _playerId + "_client");
            channel_user_server = new ScClient.Socket.Channel(socket,
                "user_" + _playerId + "_server");

            _roomNameUser = "user_" + _playerId + "_client";
            channel_user_client.onMessage(onMessage);
            channel_user_client.subscribe();

            welcomed = false;

            Dispatcher.Current.BeginInvoke(() => { PopUps.SetWaitingScreen(true); });

            delayed_data.Clear();
            Dictionary<string, System.Object> data = new Dictionary<string, System.Object>()
            {
                {"event", (long)EventType.WELCOME_USER}
            };
            channel_user_server.publish(data);
            if (Settings.devMode)
                Debug.Log("onListen");
        }
            
        /// <summary>
        /// The message must be a Dictionary&lt;string, object&gt; whose "event" is a boxed Int64.
        /// The unbox to long and narrowing to int both happen before the enum cast, so a boxed int
        /// or a missing key would throw. Until the welcome reply arrives, every other code except
        /// JOIN_ROOM is queued. Codes with no case fall through silently.
        /// </summary>
        private void ServerEventHandler(System.Object data)
        {
            System.Object evt = new object();
            Dictionary<String, System.Object> dict = (Dictionary<String, System.Object>)data;
            dict.TryGetValue("event", out evt);

            EventType eventType = (EventType)(int)(System.Int64)evt;

            // JOIN_ROOM passes the gate because room channels may need to exist before the welcome
            // reply, for example when the server joins the player to a running room on reconnect.
            if (!welcomed && eventType != EventType.WELCOME_USER_CB && eventType != EventType.JOIN_ROOM)
            {
                delayed_data.Add(data);
                return;
            }

            switch (eventType)
            {                
                case EventType.JOIN_ROOM:
                    JOIN_ROOM_evt(dict);
                    break;

                case EventType.GET_CARDS:
                    GET_CARDS_evt(dict);
                    break;

                case EventType.VALID_CARDS:
                    VALID_CARDS_evt(dict);
                    break;

                case EventType.UPDATE_GLOBAL_SCORE:
                    UPDATE_GLOBAL_SCORE_evt(dict);
                    break;

                case EventType.PLAYED_CARD:
                    PLAYED_CARD_evt(dict);
                    break;

                case EventType.UPDATE_ROUND_SCORE:
                    UPDATE_ROUNDE_SCORE_evt(dict);
                    break;

                case EventType.TALK:
                    TALK_evt(dict);
                    break;

                case EventType.WELCOME_USER_CB:
                    // The welcome handler is a coroutine, because it waits for the game config
                    // request, so it is started through the dispatcher rather than called
                    // directly.
                    Dispatcher.Current.BeginInvoke(() => StartCoroutine(WELCOME_USER_CB_evt(dict)));
                    break;

                case EventType.PLAYERS_INFO:
                    PLAYERS_INFO_evt(dict);
                    break;   

                case EventType.ANNOUNCEMENT_PUBLIC:
                    ANNOUNCEMENT_PUBLIC_evt(dict);
                    break;

                case EventType.ALLOW_PLAY:
                    ALLOW_PLAY_evt(dict);
                    break; 

                case EventType.FIRST_PLAY:
                    FIRST_PLAY_evt(dict);
                    break;

                case EventType.FORCE_LEAVE:
                    FORCE_LEAVE_evt(dict);
                    break;

                case EventType.FORCE_LEAVE_USER:
                    FORCE_LEAVE_USER_evt(dict);
                    break;

                case EventType.NEXT:
                    NEXT_evt(dict);
                    break;

                case EventType.PARTNER_LEAVE:
                    PARTNER_LEAVE_evt(dict);
                    break;

                case EventType.GIFT_GET:
                    GIFT_evt(dict);
                    break;

                case EventType.GIFT_SEND:
                    GIFT_SEND_evt(dict);
                    break;

                case EventType.EMOJI_GET:
                    EMOJI_evt(dict);
                    break;

                case EventType.CHARGE_USER:
                    CHARGE_USER_evt(dict);
                    break;
            }
        }

        /// <summary>
        /// Runs after welcomed is set, so each replayed message passes the gate and is handled in
        /// its original order. The list is not emptied here.
        /// </summary>
        private void ContinueDelayedData()
        {
            for (int i = 0; i < delayed_data.Count; i++)
            {
                ServerEventHandler(delayed_data[i]);
            }
        }

        /// <summary>
        /// Handles one bidding step. isContra and isRecontra become true when the key is merely
        /// present, whatever its value. nextUser is set only when nextUsers has exactly one entry
        /// and is otherwise 0. Talked is queued first, then FirstPlay if the message also closes
        /// the bidding.
        /// </summary>
        void TALK_evt(Dictionary<string, object> dict)
        {
            int state = 0;
            int userId = 0;
            int cardType = 0;
            int botCount = 0;

            int nextUser = 0;
            bool pass = false;
            bool isContra = false;
            bool isRecontra = false;
            bool isBot = false;

            float timeout = 0;

            System.Object getter = null;
            List<System.Object> nextUsers = new List<System.Object>();

            dict.TryGetValue("userId", out getter);
            if (getter != null)
                userId = Convert_ToInt32(getter);

            dict.TryGetValue("suit", out getter);
            if (getter != null)
                cardType = Convert_ToInt32(getter);

            dict.TryGetValue("isContra", out getter);
            isContra = getter != null ? true : false;

            dict.TryGetValue("isRecontra", out getter);
            isRecontra = getter != null ? true : false;

            dict.TryGetValue("pass", out getter);
            if (getter != null)
                pass = (bool)getter;

            // Timeout is parsed as a whole number and widened to float, so a value of 12.7 reaches
            // Convert.ToInt32 and rounds to 13.
            dict.TryGetValue("timeout", out getter);
            if (getter != null)
                timeout = Convert_ToInt32(getter);

            dict.TryGetValue("nextUsers", out getter);
            if (getter != null)
            {
                nextUsers = (List<System.Object>)getter;
                if (nextUsers.Count == 1)
                    nextUser = Convert_ToInt32(nextUsers[0]);
            }

            dict.TryGetValue("botCount", out getter);
            if (getter != null)
                botCount = Convert_ToInt32(getter);

            dict.TryGetValue("isBot", out getter);
            if (getter != null)
                isBot = Convert_ToBoolean(getter);

            dict.TryGetValue("state", out getter);
            if (getter != null)
                state = Convert_ToInt32(getter);

            Dispatcher.Current.BeginInvoke(() => { GameManager.instance.Talked(state, userId, pass, isContra, isRecontra, cardType, nextUser, timeout, isBot, botCount); });

            dict.TryGetValue("bazarFinish", out getter);
            if (getter != null)
            {
                Dictionary<String, System.Object> bazarFinish = (Dictionary<string, object>)getter;
                int suit = 0;
                int user = 0;
                int contraUser = 0;
                int recontraUser = 0;

                bazarFinish.TryGetValue("userId", out getter);
                if (getter != null)
                    user = Convert_ToInt32(getter);

                bazarFinish.TryGetValue("contractSuit", out getter);
                if (getter != null)
                    suit = Convert_ToInt32(getter);

                // The field may be a plain bool or an object with "userId". For an object such as
                // {"userId":17}, contraUser becomes 17. For a bool, Convert gives 1 for true and 0
                // for false.
                bazarFinish.TryGetValue("isContra", out getter);
                if (getter != null)
                {
                    if (getter.GetType() != typeof(bool))
                    {
                        ((Dictionary<string, object>)getter).TryGetValue("userId", out getter);
                    }
                    if (getter != null)
                        contraUser = Convert_ToInt32(getter);
                }

                bazarFinish.TryGetValue("isRecontra", out getter);
                if (getter != null)
                {
                    if (getter.GetType() != typeof(bool))
                    {
                        ((Dictionary<string, object>)getter).TryGetValue("userId", out getter);
                    }
                    if (getter != null)
                        recontraUser = Convert_ToInt32(getter);
                }

                Dispatcher.Current.BeginInvoke(() => { GameManager.instance.FirstPlay(user, suit, contraUser, recontraUser); });
                
            }
        }

        /// <summary>
        /// allowPlay is cast directly to bool, so the field must be present and boolean. When play
        /// is refused, "message" is read as the error code, and a non-numeric message yields 0
        /// through Convert_ToInt32. When play is allowed, only roomType is read.
        /// </summary>
        void ALLOW_PLAY_evt(Dictionary<String, object> dict)
        {
            bool allowPlay = false;
            string roomType = string.Empty;
            int error = 0;
            System.Object getter = null;

            dict.TryGetValue("allowPlay", out getter);
            if (!(bool)getter)
            {
                allowPlay = false;
                dict.TryGetValue("message", out getter);
                error = Convert_ToInt32(getter);
            }
            else
            {
                allowPlay = true;
                dict.TryGetValue("roomType", out getter);
                if (getter != null)
                    roomType = (string)getter;
            }

            Dispatcher.Current.BeginInvoke(() =>
            {
                if (onAllowPlay != null)
                    onAllowPlay(allowPlay, roomType, error);
            });
        }

        /// <summary>
        /// The raw card and index lists go to GameManager undecoded, both flags are true, and
        /// either list is null when its key is missing.
        /// </summary>
        void GET_CARDS_evt(Dictionary<String, object> dict)
        {
            System.Object getter = null;
            dict.TryGetValue("cards", out getter);
            List<System.Object> cards = (List<System.Object>)getter;       

            dict.TryGetValue("lastCardsIndexes", out getter);
            List<System.Object> lastIndices = (List<System.Object>)getter;

            Dispatcher.Current.BeginInvoke(() => { GameManager.instance.CardsForPlayer(cards, lastIndices, true, true); });

        }

        /// <summary>
        /// Seat info for a four-player table. "data.users" lists user ids in seat order, and the
        /// player's seat sets _playerTeam: with users [5,9,42,7] and player 42, seat 2 gives team
        /// 0. "data.usersInfo" supplies per-player details in its own order. Both, plus the avatar
        /// coroutines, are handed over in one queued call.
        /// </summary>
        void PLAYERS_INFO_evt(Dictionary<String, object> dict)
        {
            // A PLAYERS_INFO message means a fresh table rather than a restored session, so the
            // resume flag is cleared.
            GameManager.isContinuingLastSession = false;

            int[] userId = new int[4];
            int[] users = new int[4];

            string[] username = new string[4];
            string[] name = new string[4];
            string[] avatar = new string[4];

            int[] wins = new int[4];
            int[] loses = new int[4];
            int[] total = new int[4];
            int[] leaves = new int[4];
            int[] level = new int[4];
            int[] gender = new int[4];

            List<int>[] gifts = new List<int>[4];
            Dictionary<string, int>[] badgeLevelsDictionaries = new Dictionary<string, int>[4];

            bool[] isBot = new bool[4];
            bool[] isVIP = new bool[4];

            System.Object getter = null;
            System.Object usersGetter = null;
            List<System.Object> dataArray = new List<System.Object>();
            List<System.Object> usersArray = new List<System.Object>();

            dict.TryGetValue("data", out getter);
            ((Dictionary<String, System.Object>)getter).TryGetValue("users", out usersGetter);
            if (usersGetter != null)
            {
                usersArray = (List<System.Object>)usersGetter;
                // Exactly four seats are read, so a shorter users list throws on indexing.
                for (int i = 0; i < 4; i++)
                {
                    users[i] = Convert_ToInt32(usersArray[i]);
                    if (users[i] == _playerId)
                    {
                        if (i == 0 || i == 2)
                            _playerTeam = 0;
                        else
                            _playerTeam = 1;
                    }
                }
            }

            ((Dictionary<String, System.Object>)getter).TryGetValue("usersInfo", out getter);
            if (getter != null)
                dataArray = (List<System.Object>)getter;

            Dictionary<String, System.Object> dataGetter;
            Dictionary<string, object> giftDict;
            List<object> giftsInUse;
            for (int i = 0; i < dataArray.Count; i++)
            {
                dataGetter = (Dictionary<String, System.Object>)dataArray[i];
                dataGetter.TryGetValue("userId", out getter);
                userId[i] = Convert_ToInt32(getter);

                dataGetter.TryGetValue("username", out getter);
                username[i] = (string)getter;

                dataGetter.TryGetValue("name", out getter);
                name[i] = (string)getter;

                dataGetter.TryGetValue("avatar", out getter);
                avatar[i] = (string)getter;

                dataGetter.TryGetValue("wins", out getter);
                wins[i] = Convert_ToInt32(getter);

                dataGetter.TryGetValue("looses", out getter);
                loses[i] = Convert_ToInt32(getter);

                dataGetter.TryGetValue("total", out getter);
                total[i] = Convert_ToInt32(getter);

                dataGetter.TryGetValue("out", out getter);
                leaves[i] = Convert_ToInt32(getter);

                dataGetter.TryGetValue("level", out getter);
                level[i] = Convert_ToInt32(getter);

                dataGetter.TryGetValue("gender", out getter);
                gender[i] = Convert_ToInt32(getter);

                dataGetter.TryGetValue("isBot", out getter);
                isBot[i] = Convert_ToBoolean(getter);

                dataGetter.TryGetValue("vip", out getter);
                isVIP[i] = Convert_ToBoolean(getter);

                // Gift lists hold only the "id" of each gift object; entries without an id are
                // skipped.
                gifts[i] = new List<int>();
                dataGetter.TryGetValue("gifts", out getter);
                if (getter != null)
                {
                    giftsInUse = (List<System.Object>)getter;
                    if (giftsInUse != null)
                    {
                        for(int j = 0; j < giftsInUse.Count; j++)
                        {                                                       
                            giftDict = (Dictionary<string, object>)giftsInUse[j];
                            giftDict.TryGetValue("id", out getter);
                            if (getter != null)
                            {
                                gifts[i].Add(Convert_ToInt32(getter));
                            }
                        }
                    }
                }

                // Badge levels are keyed by the "bage" name. Two entries with the same name make
                // Dictionary.Add throw and end the handler before anything is queued.
                badgeLevelsDictionaries[i] = new Dictionary<string, int>();
                dataGetter.TryGetValue("bages", out getter);
                if (getter != null)
                {
                    List<object> givenBadges = (List<System.Object>)getter;
                    if (givenBadges != null)
                    {
                        for (int j = 0; j < givenBadges.Count; j++)
                        {        
                            string badgeName = string.Empty;
                            int badgeLevel = 0;

                            Dictionary<string, object> badgeDict = (Dictionary<string, object>)givenBadges[j];

                            badgeDict.TryGetValue("bage", out getter);
                            if (getter != null)
                                badgeName = Convert_ToString(getter);

                            badgeDict.TryGetValue("level", out getter);
                            if (getter != null)
                                badgeLevel = Convert_ToInt32(getter);

                            badgeLevelsDictionaries[i].Add(badgeName, badgeLevel);
                        }
                    }
                }
            }

            // Avatar coroutines start for all four usersInfo slots. GetAvatarsIE ignores the
            // player's own id, whose avatar came from login.
            Dispatcher.Current.BeginInvoke(() =>
            {
                GameManager.instance.setUsers(users, userId, username, name, wins, loses, leaves, total, level, isBot, true, isVIP, gifts, badgeLevelsDictionaries);
                for (int i = 0; i < 4; i++)
                    StartCoroutine(GetAvatarsIE(avatar[i], userId[i], gender[i]));
            });
        }

        /// <summary>
        /// Turns an all-pass result into GameManager.AllPass. bazarState is 0 when absent.
        /// </summary>
        void FOUR_PASS_evt(Dictionary<String, object> dict)
        {
            int bazarState = 0;

            System.Object getter = null;

            dict.TryGetValue("bazarState", out getter);
            if (getter != null)
                bazarState = Convert_ToInt32(getter);

            Dispatcher.Current.BeginInvoke(() => { GameManager.instance.AllPass(bazarState); });
        }

        /// <summary>
        /// Reports the start of play after bidding. Here isContra and isRecontra are objects with
        /// "status" and "userId", and the user is taken only when status converts to true. "value"
        /// is read but not passed on.
        /// </summary>
        void FIRST_PLAY_evt(Dictionary<String, object> dict)
        {
            int userId = 0;

            int contraUser = 0;
            int recontraUser = 0;

            System.Object getter = null;

            int value = 0;
            int suit = 0;

            dict.TryGetValue("userId", out getter);
            if (getter != null)
                userId = Convert_ToInt32(getter);

            dict.TryGetValue("value", out getter);
            if (getter != null)
                value = Convert_ToInt32(getter);

            dict.TryGetValue("suit", out getter);
            if (getter != null)
                suit = Convert_ToInt32(getter);

            dict.TryGetValue("isContra", out getter);
            if (getter != null)
            {
                Dictionary<string, object> isContraGetter = (Dictionary<string, object>)getter;
                isContraGetter.TryGetValue("status", out getter);
                if (getter != null && Convert_ToBoolean(getter))
                {
                    isContraGetter.TryGetValue("userId", out getter);
                    if (getter != null)
                        contraUser = Convert_ToInt32(getter);
                }
            }

            dict.TryGetValue("isRecontra", out getter);
            if (getter != null)
            {
                Dictionary<string, object> isRecontraGetter = (Dictionary<string, object>)getter;
                isRecontraGetter.TryGetValue("status", out getter);
                if (getter != null && Convert_ToBoolean(getter))
                {
                    isRecontraGetter.TryGetValue("userId", out getter);
                    if (getter != null)
                        recontraUser = Convert_ToInt32(getter);
                }
            }

            Dispatcher.Current.BeginInvoke(() => { GameManager.instance.FirstPlay(userId, suit, contraUser, recontraUser); });
        }

        /// <summary>
        /// Handles a played card, then whatever the same message carries. In order it queues
        /// CardPlayed, any announcement, the round score, the next turn via Play, announcement
        /// cards to show, and the finished trick. Each part is optional except Play, which is
        /// queued even when "users" is missing, with nextUser 0 and timeout 0.
        /// </summary>
        void PLAYED_CARD_evt(Dictionary<String, System.Object> dict)
        {
            int playState = 0; //0 - если card, 1 - если contra, 2 - если recontra
            int userId = 0; //Кто сходил          

            int cardNumber = 0;
            int cardType = 0;
            int botCount = 0;

            bool isBot = false;

            System.Object getter = null;

            dict.TryGetValue("userId", out getter);
            if (getter != null)
                userId = Convert_ToInt32(getter);

            // A string playState is ignored and the default 0 kept; only non-string values are
            // converted.
            dict.TryGetValue("playState", out getter);//0 - с card , 1 - с contra, 2 - recontra
            if (getter != null)
                if (getter.GetType() != typeof(string))
                    playState = Convert_ToInt32(getter);

            dict.TryGetValue("card", out getter);
            // The card arrives as a string that CardDeserializer splits into suit type and number
            // by reference.
            if (getter != null)
                CardDeserializer.GetNumbers(getter.ToString(), ref cardType, ref cardNumber);

            dict.TryGetValue("botCount", out getter);
            if (getter != null)
                botCount = Convert_ToInt32(getter);

            dict.TryGetValue("isBot", out getter);
            if (getter != null)
                isBot = Convert_ToBoolean(getter);

            Dispatcher.Current.BeginInvoke(() => { GameManager.instance.CardPlayed(cardNumber, cardType, userId, playState, isBot, botCount); });

            dict.TryGetValue("declareAnnouncementWords", out getter);
            if(getter != null)
            {
                List<System.Object> getterList = (List<object>)getter;

                string[] announces;

                System.Object anc;
                dict.TryGetValue("isBlot", out anc);

                if (anc != null)
                {
                    // A blot is appended after the declared words: words ["a","b"] plus isBlot
                    // give a three-element array with the blot at index 2.
                    announces = new string[getterList.Count + 1];
                    announces[announces.Length - 1] = Convert_ToString(anc);
                }
                else
                {
                    announces = new string[getterList.Count];
                }
                for (int i = 0; i < getterList.Count; i++)
                {
                    announces[i] = Convert_ToString(getterList[i]);
                }

                Dispatcher.Current.BeginInvoke(() => { GameManager.instance.AnnouncementPublish(userId, announces); });
            }
            else
            {
                // With no declared words but a blot, the announcement is the blot alone.
                dict.TryGetValue("isBlot", out getter);
                if(getter != null)
                {
                    string[] announces = new string[1];
                    announces[0] = Convert_ToString(getter);
                    Dispatcher.Current.BeginInvoke(() => { GameManager.instance.AnnouncementPublish(userId, announces); });
                }
            }

            dict.TryGetValue("score", out getter);
            if (getter != null)
            {
                List<System.Object> scoreList = (List<System.Object>)getter;
                int[] roundScore = new int[scoreList.Count];
                for (int i = 0; i < scoreList.Count; i++)
                {
                    roundScore[i] = Convert_ToInt32(scoreList[i]);
                }

                Dispatcher.Current.BeginInvoke(() => { GameManager.instance.UpdateRoundScore(roundScore); });
            }

            int nextUser = 0;
            float timeout = 0f;

            dict.TryGetValue("users", out getter);
            // The next player is the first id in "users"; any later ids are ignored.
            if (getter != null)
                nextUser = Convert_ToInt32(((List<System.Object>)getter)[0]);

            dict.TryGetValue("timeout", out getter);
            if (getter != null)
                timeout = Convert_ToInt32(getter);

            Dispatcher.Current.BeginInvoke(() => { GameManager.instance.Play(nextUser, timeout); });

            dict.TryGetValue("showAnnouncements", out getter);
            if (getter != null)
            {
                List<System.Object> announcementsList = (List<System.Object>)getter;
                List<int[]> announce_cardNumbers = new List<int[]>();
                List<int[]> announce_cardTypes = new List<int[]>();

                if (announcementsList.Count != 0)
                {
                    for (int i = 0; i < announcementsList.Count; i++)
                    {
                        List<System.Object> announceCards = (List<System.Object>)announcementsList[i];
                        int[] announceNumbers = new int[announceCards.Count];
                        int[] announceTypes = new int[announceCards.Count];
                        for (int j = 0; j < announceCards.Count; j++)
                        {
                            // Each card string is decoded straight into the matching slot of the
                            // per-announcement arrays, so lists of different lengths stay aligned.
                            CardDeserializer.GetNumbers(Convert_ToString(announceCards[j]), ref announceTypes[j], ref announceNumbers[j]);
                        }
                        announce_cardNumbers.Add(announceNumbers);
                        announce_cardTypes.Add(announceTypes);
                    }

                    Dispatcher.Current.BeginInvoke(() =>
                    {
                        for (int i = 0; i < announce_cardNumbers.Count; i++)
                            GameManager.instance.AnnouncementShow(nextUser, i * 2, announce_cardNumbers[i], announce_cardTypes[i]);
                    });
                }
            }

            dict.TryGetValue("hand", out getter);
            if (getter != null)
            {
                Dictionary<string, object> hand = (Dictionary<string, object>)getter;
                int winnerUser = 0;
                int startFrom = 0;

                hand.TryGetValue("cards", out getter);
                List<System.Object> handCards = (List<System.Object>)getter;
                int[] handCardNumbers = new int[handCards.Count];
                int[] handCardTypes = new int[handCards.Count];
                int handCardType = 0;
                int handCardNumber = 0;
                for (int i = 0; i < handCards.Count; i++)
                {
                    // The shared temporaries are overwritten by every decode and copied into the
                    // arrays right away.
                    CardDeserializer.GetNumbers(handCards[i].ToString(), ref handCardType, ref handCardNumber);
                    handCardTypes[i] = handCardType;
                    handCardNumbers[i] = handCardNumber;
                }

                hand.TryGetValue("winnerUser", out getter);
                if (getter != null)
                    winnerUser = Convert_ToInt32(getter);

                hand.TryGetValue("startFrom", out getter);
                if (getter != null)
                    startFrom = Convert_ToInt32(getter);

                Dispatcher.Current.BeginInvoke(() => { GameManager.instance.LastHandCards(handCardTypes, handCardNumbers, winnerUser, startFrom); });
            }
        }

        /// <summary>
        /// The "cards" list is required; without it cards.Count throws. After the valid cards are
        /// queued, the same message is scanned for the player's own announcement offers.
        /// </summary>
        void VALID_CARDS_evt(Dictionary<String, object> dict)
        {
            System.Object getter = null;
            dict.TryGetValue("cards", out getter);
            List<System.Object> cards = (List<System.Object>)getter;

            int[] cardNumber = new int[cards.Count];
            int[] cardType = new int[cards.Count];
            int type = 0;
            int number = 0;
            for (int i = 0; i < cards.Count; i++)
            {
                CardDeserializer.GetNumbers(cards[i].ToString(), ref type, ref number);
                cardNumber[i] = number;
                cardType[i] = type;
            }

            Dispatcher.Current.BeginInvoke(() => { GameManager.instance.ValidCards(cardNumber, cardType); });

            ANNOUNCEMENT_PRIVATE_evt(dict);
        }

        /// <summary>
        /// Same word and blot assembly as in PLAYED_CARD_evt, for announcements that arrive in
        /// their own message.
        /// </summary>
        void ANNOUNCEMENT_PUBLIC_evt(Dictionary<String, object> dict)
        {
            int userId = 0;

            System.Object getter = null;

            dict.TryGetValue("userId", out getter);
            if (getter != null)
                userId = Convert_ToInt32(getter);

            dict.TryGetValue("declareAnnouncementWords", out getter);
            if (getter != null)
            {
                List<System.Object> getterList = (List<object>)getter;

                string[] announces;

                dict.TryGetValue("isBlot", out getter);
                if (getter != null)
                {
                    announces = new string[getterList.Count + 1];
                    announces[announces.Length - 1] = Convert_ToString(getter);
                }
                else
                {
                    announces = new string[getterList.Count];
                }
                for (int i = 0; i < getterList.Count; i++)
                {
                    announces[i] = Convert_ToString(getterList[i]);
                }

                Dispatcher.Current.BeginInvoke(() => { GameManager.instance.AnnouncementPublish(userId, announces); });
            }
            else
            {
                dict.TryGetValue("isBlot", out getter);
                if (getter != null)
                {
                    string[] announces = new string[1];
                    announces[0] = Convert_ToString(getter);
                    Dispatcher.Current.BeginInvoke(() => { GameManager.instance.AnnouncementPublish(userId, announces); });
                }
            }
        }

        /// <summary>
        /// Builds "room_&lt;roomId&gt;_client" and "room_&lt;roomId&gt;_server". The client
        /// channel's own name is stored so onMessage recognises it, then the channel is subscribed.
        /// A later JOIN_ROOM replaces both references.
        /// </summary>
        void JOIN_ROOM_evt(Dictionary<String, object> dict)
        {
            System.Object getter = null;
            dict.TryGetValue("roomId", out getter);
            string roomId = (string)getter;

            channel_game_client = new ScClient.Socket.Channel(socket, "room_" + roomId + "_client");
            channel_game_server = new ScClient.Socket.Channel(socket, "room_" + roomId + "_server");

            _roomNameGame = channel_game_client.getChannelName();
            channel_game_client.subscribe();
            channel_game_client.onMessage(onMessage);

            Dispatcher.Current.BeginInvoke(() => { GameManager.instance.JoinedRoom(roomId); });
        }

        /// <summary>
        /// Reply to WELCOME_USER. Without "data" it is a fresh session and only an interstitial ad
        /// may be shown. With "data" it restores a running game: it waits for game config, rebuilds
        /// seats, hand, current trick, scores and bidding, then raises onContinueLastSession. Both
        /// paths open the gate, hide the waiting screen and replay buffered events.
        /// </summary>
        IEnumerator WELCOME_USER_CB_evt(Dictionary<String, object> dict)
        {
            System.Object getter = null;
            dict.TryGetValue("data", out getter);

            if (getter == null)
            {
                Dispatcher.Current.BeginInvoke(() =>
                {
                    if (!AdsManager.watchedInter)
                        AdsManager.ShowInterstitial();
                });
            }
            else
            {
                // The config request finishes, and onGameConfig is queued, before any restored
                // state is queued. Buffered events stay held during this wait because welcomed is
                // still false.
                yield return StartCoroutine(get_getGameConfig());

                GameManager.isContinuingLastSession = true;

                Dictionary<String, System.Object> data = new Dictionary<String, System.Object>();
                dict.TryGetValue("data", out getter);
                if (getter != null)
                    data = (Dictionary<String, System.Object>)getter;

                int[] userId = new int[4];
                int[] users = new int[4];

                string[] username = new string[4];
                string[] name = new string[4];
                string[] avatar = new string[4];

                int[] wins = new int[4];
                int[] loses = new int[4];
                int[] total = new int[4];
                int[] leaves = new int[4];
                int[] level = new int[4];
                int[] gender = new int[4];

                List<int>[] gifts = new List<int>[4];
                Dictionary<string, int>[] badgeLevelsDictionaries = new Dictionary<string, int>[4];

                bool[] isBot = new bool[4];
                bool[] isVIP = new bool[4];

                List<System.Object> dataArray = new List<System.Object>();
                List<System.Object> usersArray = new List<System.Object>();

                string roomType = string.Empty;
                data.TryGetValue("roomType", out getter);
                if (getter != null)
                    roomType = Convert_ToString(getter);

                // A restored session reports itself as allowed to play, with error 0, so the UI
                // takes the same route as a normal ALLOW_PLAY.
                Dispatcher.Current.BeginInvoke(() =>
                {
                    if (onAllowPlay != null)
                        onAllowPlay(true, roomType, 0);
                });

                data.TryGetValue("users", out getter);
                if (getter != null)
                {
                    usersArray = (List<System.Object>)getter;
                    for (int i = 0; i < 4; i++)
                    {
                        users[i] = Convert_ToInt32(usersArray[i]);
                        if (users[i] == _playerId)
                        {
                            if (i == 0 || i == 2)
                                _playerTeam = 0;
                            else
                                _playerTeam = 1;
                        }
                    }
                }

                data.TryGetValue("usersInfo", out getter);
                if (getter != null)
                    dataArray = (List<System.Object>)getter;

                for (int i = 0; i < dataArray.Count; i++)
                {
                    Dictionary<String, System.Object> dataGetter = (Dictionary<String, System.Object>)dataArray[i];
                    dataGetter.TryGetValue("userId", out getter);
                    userId[i] = Convert_ToInt32(getter);

                    dataGetter.TryGetValue("username", out getter);
                    username[i] = (string)getter;

                    dataGetter.TryGetValue("name", out getter);
                    name[i] = (string)getter;

                    dataGetter.TryGetValue("avatar", out getter);
                    avatar[i] = (string)getter;

                    dataGetter.TryGetValue("wins", out getter);
                    wins[i] = Convert_ToInt32(getter);

                    dataGetter.TryGetValue("looses", out getter);
                    loses[i] = Convert_ToInt32(getter);

                    dataGetter.TryGetValue("total", out getter);
                    total[i] = Convert_ToInt32(getter);

                    dataGetter.TryGetValue("out", out getter);
                    leaves[i] = Convert_ToInt32(getter);

                    dataGetter.TryGetValue("level", out getter);
                    level[i] = Convert_ToInt32(getter);

                    dataGetter.TryGetValue("gender", out getter);
                    gender[i] = Convert_ToInt32(getter);

                    dataGetter.TryGetValue("isBot", out getter);
                    isBot[i] = Convert_ToBoolean(getter);

                    dataGetter.TryGetValue("vip", out getter);
                    isVIP[i] = Convert_ToBoolean(getter);

                    gifts[i] = new List<int>();
                    dataGetter.TryGetValue("gifts", out getter);
                    if (getter != null)
                    {
                        List<object> giftsInUse = (List<System.Object>)getter;
                        if (giftsInUse != null)
                        {
                            for (int j = 0; j < giftsInUse.Count; j++)
                            {
                                Dictionary<string, object> giftDict = (Dictionary<string, object>)giftsInUse[j];
                                giftDict.TryGetValue("id", out getter);
                                if (getter != null)
                                {
                                    gifts[i].Add(Convert_ToInt32(getter));
                                }
                            }
                        }
                    }

                    badgeLevelsDictionaries[i] = new Dictionary<string, int>();
                    dataGetter.TryGetValue("bages", out getter);
                    if (getter != null)
                    {
                        List<object> givenBadges = (List<System.Object>)getter;
                        if (givenBadges != null)
                        {
                            for (int j = 0; j < givenBadges.Count; j++)
                            {
                                string badgeName = string.Empty;
                                int badgeLevel = 0;

                                Dictionary<string, object> badgeDict = (Dictionary<string, object>)givenBadges[j];

                                badgeDict.TryGetValue("bage", out getter);
                                if (getter != null)
                                    badgeName = Convert_ToString(getter);

                                badgeDict.TryGetValue("level", out getter);
                                if (getter != null)
                                    badgeLevel = Convert_ToInt32(getter);

                                badgeLevelsDictionaries[i].Add(badgeName, badgeLevel);
                            }
                        }
                    }
                }

                Dispatcher.Current.BeginInvoke(() =>
                {
                    // Same seat decoding as PLAYERS_INFO_evt. The third argument is false here,
                    // where the fresh-table path passes true.
                    GameManager.instance.setUsers(users, userId, username, name, wins, loses, leaves, total, level, isBot, false, isVIP, gifts, badgeLevelsDictionaries);
                    for (int i = 0; i < 4; i++)
                        StartCoroutine(GetAvatarsIE(avatar[i], userId[i], gender[i]));
                });

                data.TryGetValue("cards", out getter);
                List<System.Object> cards = (List<System.Object>)getter;

                // lastCardsIndexes is read from the top-level message, not from "data".
                dict.TryGetValue("lastCardsIndexes", out getter);
                List<System.Object> lastIndices = (List<System.Object>)getter;

                int bazarState = 0;
                data.TryGetValue("bazarState", out getter);
                if (getter != null)
                    bazarState = Convert_ToInt32(getter);

                // A bazarState of -1 passes false as the last flag; a missing state defaults to 0
                // and passes true.
                Dispatcher.Current.BeginInvoke(() => { GameManager.instance.CardsForPlayer(cards, lastIndices, false, bazarState != -1); });

                List<System.Object> currentHand = new List<System.Object>();
                int handStartFrom = 0;
                int state = 0;
                // Index 0 and 1 hold team0 and team1. Missing teams or fields leave 0, and
                // handStartFrom is read only when a current hand exists.
                int[] globalScores = new int[2];
                int[] roundScores = new int[2];

                data.TryGetValue("currentHand", out getter);
                if (getter != null)
                {
                    currentHand = (List<System.Object>)getter;
                    data.TryGetValue("handStartFrom", out getter);
                    if (getter != null)
                        handStartFrom = Convert_ToInt32(getter);
                }

                data.TryGetValue("team0", out getter);
                if (getter != null)
                {
                    Dictionary<string, object> team0 = (Dictionary<string, object>)getter;
                    team0.TryGetValue("score", out getter);
                    if (getter != null)
                        roundScores[0] = Convert_ToInt32(getter);

                    team0.TryGetValue("globalScore", out getter);
                    if (getter != null)
                        globalScores[0] = Convert_ToInt32(getter);
                }

                data.TryGetValue("team1", out getter);
                if (getter != null)
                {
                    Dictionary<string, object> team1 = (Dictionary<string, object>)getter;
                    team1.TryGetValue("score", out getter);
                    if (getter != null)
                        roundScores[1] = Convert_ToInt32(getter);

                    team1.TryGetValue("globalScore", out getter);
                    if (getter != null)
                        globalScores[1] = Convert_ToInt32(getter);
                }

                data.TryGetValue("state", out getter);
                if (getter != null)
                    state = Convert_ToInt32(getter);

                Dispatcher.Current.BeginInvoke(() => { GameManager.instance.setLastSessionInfo(currentHand.ToArray(), handStartFrom, state, roundScores, globalScores); });

                // -1 marks "not set" for cardType, user and nextUser, while the contra users
                // default to 0.
                int cardType = -1;
                int user = -1;
                int contraUser = 0;
                int recontraUser = 0;
                int nextUser = -1;

                List<BazarTalk> bazar = new List<BazarTalk>();
                Dictionary<string, object> bazarInfo = new Dictionary<string, object>();
                List<System.Object> bazarTalks = new List<System.Object>();

                data.TryGetValue("bazarInfo", out getter);
                if (getter != null)
                    bazarInfo = (Dictionary<string, object>)getter;

                // Each entry of the bidding history becomes a BazarTalk. Fields that are missing
                // keep BazarTalk's own defaults.
                bazarInfo.TryGetValue("bazarTalks", out getter);
                if (getter != null)
                {
                    bazarTalks = (List<System.Object>)getter;
                    foreach (System.Object talkObject in bazarTalks)
                    {
                        Dictionary<string, object> talkDict = (Dictionary<string, object>)talkObject;
                        BazarTalk talk = new BazarTalk();

                        talkDict.TryGetValue("isContra", out getter);
                        if (getter != null)
                            talk.isContra = Convert_ToBoolean(getter);

                        talkDict.TryGetValue("isRecontra", out getter);
                        if (getter != null)
                            talk.isRecontra = Convert_ToBoolean(getter);

                        talkDict.TryGetValue("team", out getter);
                        if (getter != null)
                            talk.team = Convert_ToInt32(getter);

                        talkDict.TryGetValue("userId", out getter);
                        if (getter != null)
                            talk.userId = Convert_ToInt32(getter);

                        talkDict.TryGetValue("pass", out getter);
                        if (getter != null)
                            talk.pass = Convert_ToBoolean(getter);

                        talkDict.TryGetValue("suit", out getter);
                        if (getter != null)
                            talk.suit = Convert_ToInt32(getter);

                        bazar.Add(talk);
                    }
                }

                bazarInfo.TryGetValue("cardType", out getter);
                if (getter != null)
                    cardType = Convert_ToInt32(getter);

                bazarInfo.TryGetValue("user", out getter);
                if (getter != null)
                    user = Convert_ToInt32(getter);

                // As in TALK_evt, the field is either a bool, converted to 1 or 0, or an object.
                // Here the object's id is under "user" rather than "userId".
                bazarInfo.TryGetValue("isContra", out getter);
                if (getter != null)
                {
                    if (getter.GetType() != typeof(bool))
                    {
                        ((Dictionary<string, object>)getter).TryGetValue("user", out getter);
                    }
                    if (getter != null)
                        contraUser = Convert_ToInt32(getter);
                }

                bazarInfo.TryGetValue("isRecontra", out getter);
                if (getter != null)
                {
                    if (getter.GetType() != typeof(bool))
                    {
                        ((Dictionary<string, object>)getter).TryGetValue("user", out getter);
                    }
                    if (getter != null)
                        recontraUser = Convert_ToInt32(getter);
                }

                data.TryGetValue("nextUser", out getter);
                if (getter != null)
                    nextUser = Convert_ToInt32(((List<System.Object>)getter)[0]);

                Dispatcher.Current.BeginInvoke(() => { GameManager.instance.setLastSessionBazarInfo(bazar, cardType, user, contraUser, recontraUser, bazarState, nextUser); });

                Dispatcher.Current.BeginInvoke(() => { onContinueLastSession(); });
            }

            // Set after all restore work is queued and before the replay, so replayed events are
            // dispatched instead of being buffered again.
            welcomed = true;

            Dispatcher.Current.BeginInvoke(() => { PopUps.SetWaitingScreen(false); });

            ContinueDelayedData();
        }

        /// <summary>
        /// A missing roundScore still queues an update, with an empty array.
        /// </summary>
        void UPDATE_ROUNDE_SCORE_evt(Dictionary<String, object> dict)
        {
            int[] roundScore = new int[0];

            System.Object getter = null;
            List<System.Object> getterList = new List<object>();

            dict.TryGetValue("roundScore", out getter);
            if (getter != null)
            {
                getterList = (List<System.Object>)getter;
                roundScore = new int[getterList.Count];
            }
            for (int i = 0; i < getterList.Count; i++)
            {
                roundScore[i] = Convert_ToInt32(getterList[i]);
            }

            Dispatcher.Current.BeginInvoke(() => { GameManager.instance.UpdateRoundScore(roundScore); });
        }

        /// <summary>
        /// End-of-deal scoring. When the game has ended it also reads rewards for this player, and
        /// stops early on a forced end. Then it reads team totals and contract details and builds
        /// two breakdown rows, the player's team first and the opponents second. Each row holds
        /// parallel lists of type, value and multiplier: Order for the contract team, Taken, merged
        /// extras and Total. Both rows go to GameManager in one queued call.
        /// </summary>
        void UPDATE_GLOBAL_SCORE_evt(Dictionary<String, object> dict)
        {
            bool isContra = false;
            bool isRecontra = false;
            bool isCapout = false;
            bool gameEnded = false;

            System.Object getter = null;
            bool contractStatus = false;
            bool forceEnd = false;
            int[] roundScore = new int[0];
            int[] globalScore = new int[0];
            int[] unroundedCollectedScore = new int[0];
            int[] unroundedCollectedScores = new int[0];

            List<int> scoreValue1 = new List<int>();
            List<int> scoreValue2 = new List<int>();

            List<int> scoreMultiple1 = new List<int>();
            List<int> scoreMultiple2 = new List<int>();

            int contractTeam = 0;
            int order = 0;
            int contractValue = 0;
            int multiplyFactor = 1;
            int bestScore = 0;
            int contractSuit = -1;
            string roomType = string.Empty;

            List<string> scoreType1 = new List<string>();
            List<string> scoreType2 = new List<string>();

            int winnerTeam = 0;
            int points = 0;
            int edge = 0;
            int exp = 0;
            int currentRedChips = 0;
            int currentGreenChips = 0;
            int redChips = 0;
            int greenChips = 0;

            bool isTournament = false;

            List<object> getterList = new List<object>();
            List<object> extraScoreList = new List<object>();

            dict.TryGetValue("gameEnded", out getter);
            if (getter != null)
            {
                gameEnded = Convert_ToBoolean(getter);
                if (gameEnded)
                {
                    // A finished game clears the interstitial flag and refreshes fast game
                    // availability.
                    AdsManager.watchedInter = false;

                    Dispatcher.Current.BeginInvoke(() => { post_getFastGameData(); });

                    dict.TryGetValue("forceEnd", out getter);
                    if (getter != null)
                        forceEnd = Convert_ToBoolean(getter);

                    dict.TryGetValue("roomType", out getter);
                    if (getter != null)
                        roomType = Convert_ToString(getter);

                    dict.TryGetValue("winnerTeam", out getter);
                    if (getter != null)
                        winnerTeam = Convert_ToInt32(getter);


                    // The walk usersInfo → usersInfo → player id → chipsInfo replaces infoGetter
                    // only when each level exists. A missing level leaves the previous dictionary
                    // in place, and later lookups read from that one.
                    Dictionary<string, object> infoGetter = new Dictionary<string, object>();

                    dict.TryGetValue("usersInfo", out getter);
                    if (getter != null)
                        infoGetter = (Dictionary<string, object>)getter;

                    infoGetter.TryGetValue("usersInfo", out getter);
                    if (getter != null)
                        infoGetter = (Dictionary<string, object>)getter;

                    infoGetter.TryGetValue(_playerId.ToString(), out getter);
                    if (getter != null)
                        infoGetter = (Dictionary<string, object>)getter;

                    infoGetter.TryGetValue("gainedPoints", out getter);
                    if (getter != null)
                        exp = Convert_ToInt32(getter);

                    infoGetter.TryGetValue("bestScore", out getter);
                    if (getter != null)
                        bestScore = Convert_ToInt32(getter);

                    infoGetter.TryGetValue("red", out getter);
                    if (getter != null)
                        currentRedChips = Convert_ToInt32(getter);

                    infoGetter.TryGetValue("green", out getter);
                    if (getter != null)
                        currentGreenChips = Convert_ToInt32(getter);

                    infoGetter.TryGetValue("edge", out getter);
                    if (getter != null)
                        edge = Convert_ToInt32(getter);

                    infoGetter.TryGetValue("chipsInfo", out getter);
                    if (getter != null)
                        infoGetter = (Dictionary<string, object>)getter;

                    infoGetter.TryGetValue("red", out getter);
                    if (getter != null)
                        redChips = Convert_ToInt32(getter);

                    infoGetter.TryGetValue("green", out getter);
                    if (getter != null)
                        greenChips = Convert_ToInt32(getter);

                    // On a forced end only the reward values are sent; globalScore and roundScore
                    // are still empty arrays and the breakdown is skipped.
                    if (forceEnd)
                    {
                        Dispatcher.Current.BeginInvoke(() => { GameManager.instance.UpdateGlobalScore(gameEnded, winnerTeam, currentRedChips, redChips, points, edge, exp, currentGreenChips,  greenChips, isTournament, order, isContra, isRecontra, isCapout, globalScore, roundScore, bestScore, forceEnd, roomType); });
                        return;
                    }

                    // For tournament results the walk restarts from the outer usersInfo object,
                    // one level above the per-player data.
                    dict.TryGetValue("usersInfo", out getter);
                    if (getter != null)
                        infoGetter = (Dictionary<string, object>)getter;

                    infoGetter.TryGetValue("tournamentResult", out getter);
                    if(getter != null)
                    {
                        isTournament = true;
                        List<System.Object> tournamentResults = (List<System.Object>)getter;

                        // Four entries are expected. Plain Int64 entries are skipped, and for the
                        // player's entry the points come from score.score.
                        for(int i = 0; i < 4; i++)
                        {
                            if(tournamentResults[i].GetType() != typeof(System.Int64))
                            {
                                ((Dictionary<String, System.Object>)tournamentResults[i]).TryGetValue("userId", out getter);
                                if (Convert_ToInt32(getter) == _playerId)
                                {
                                    ((Dictionary<String, System.Object>)tournamentResults[i]).TryGetValue("score", out getter);
                                    ((Dictionary<String, System.Object>)getter).TryGetValue("score", out getter);
                                    points = Convert_ToInt32(getter);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            dict.TryGetValue("score", out getter);           
            if(getter != null)
            {
                getterList = (List<System.Object>)getter;
                globalScore = new int[getterList.Count];              
                for (int i = 0; i < getterList.Count; i++)
                {
                    globalScore[i] = Convert_ToInt32(getterList[i]);
                }
            }
            
            if (getterList.Count == 0)            
                return; //Если нет счета команд (одному из игроков вышли), то с UpdateGlobalScore ничему не делаем    

            // Derived from _playerTeam so that index lookups below always pick the opponents'
            // slot.
            int opponentTeam;
            if (_playerTeam == 1)
                opponentTeam = 0;
            else
                opponentTeam = 1;

            dict.TryGetValue("collectedScore", out getter);
            if (getter != null)
            {
                getterList = (List<System.Object>)getter;
                // The first two values are per-team totals kept in team order. Values 2 and 3,
                // when present, are reordered player-first: [80,82,81,83] with player team 1 gives
                // [83,81]. Otherwise the second array stays [-1,-1].
                unroundedCollectedScore = new int[2];
                for (int i = 0; i < 2; i++)
                {
                    unroundedCollectedScore[i] = Convert_ToInt32(getterList[i]);
                }

                unroundedCollectedScores = new int[] { -1, -1 };

                if (getterList.Count > 2)
                {
                    unroundedCollectedScores[0] = Convert_ToInt32(getterList[_playerTeam + 2]);
                    unroundedCollectedScores[1] = Convert_ToInt32(getterList[opponentTeam + 2]);
                }
            }

            dict.TryGetValue("isContra", out getter);
            if (getter != null)
            {
                // Set true only when the value is not a bool, such as an object. A bool, even
                // true, leaves it false.
                isContra = getter.GetType() == typeof(System.Boolean) ? false : true;
            }

            dict.TryGetValue("isRecontra", out getter);
            if (getter != null)
            {
                isRecontra = getter.GetType() == typeof(System.Boolean) ? false : true;
            }

            dict.TryGetValue("isCapout", out getter);
            if (getter != null)
            {
                isCapout = getter.GetType() == typeof(System.Boolean) ? false : true;
            }

            dict.TryGetValue("contractStatus", out getter);
            if (getter != null)
            {
                contractStatus = Convert_ToBoolean(getter);
            }

            dict.TryGetValue("contractTeam", out getter);
            if (getter != null)
            {
                contractTeam = Convert_ToInt32(getter);
            }

            dict.TryGetValue("roundScore", out getter);
            if (getter != null)
            {
                getterList = (List<System.Object>)getter;
                roundScore = new int[getterList.Count];
                for (int i = 0; i < getterList.Count; i++)
                {
                    roundScore[i] = Convert_ToInt32(getterList[i]);
                }
            }

            dict.TryGetValue("contractValue", out getter);
            if (getter != null)
            {
                contractValue = Convert_ToInt32(getter);
            }

            dict.TryGetValue("multiplyFactor", out getter);
            if (getter != null)
            {
                multiplyFactor = Convert_ToInt32(getter);
            }

            string flagCase = string.Empty;
            string flagColor = string.Empty;

            dict.TryGetValue("cases", out getter);

            Dictionary<string, object> scoreGetter;
            Dictionary<string, object> teamCaseGetter;

            System.Object subGetter;

            if (getter != null)
            {
                scoreGetter = (Dictionary<string, object>)getter;
                // Case and ribbon are looked up under the player's team number as a string key;
                // the opponents' entry is not read.
                scoreGetter.TryGetValue(_playerTeam.ToString(), out subGetter);

                if(subGetter != null)
                {
                    teamCaseGetter = (Dictionary<string, object>)subGetter;

                    teamCaseGetter.TryGetValue("case", out subGetter);
                    if (subGetter != null)
                        flagCase = subGetter.ToString();

                    teamCaseGetter.TryGetValue("ribbon", out subGetter);
                    if (subGetter != null)
                        flagColor = subGetter.ToString();
                }                
            }

            dict.TryGetValue("contractSuit", out getter);
            if(getter != null)
            {
                contractSuit = Convert_ToInt32(getter);
            }

            bool orderX2 = false;
            bool contraX2 = false;
            bool contraX4 = false;

            // The null tests check the outer object, not each flag. A missing flag is still false
            // because Convert.ToBoolean of null returns false.
            dict.TryGetValue("multiplyFactors", out getter);
            if(getter != null)
            {
                Dictionary<string, object> multiplyFactorsGetter = (Dictionary<string, object>)getter;
                multiplyFactorsGetter.TryGetValue("orderX2", out subGetter);
                if (getter != null)
                    orderX2 = Convert_ToBoolean(subGetter);

                multiplyFactorsGetter.TryGetValue("contraX2", out subGetter);
                if (getter != null)
                    contraX2 = Convert_ToBoolean(subGetter);

                multiplyFactorsGetter.TryGetValue("contraX4", out subGetter);
                if (getter != null)
                    contraX4 = Convert_ToBoolean(subGetter);
            }

            // The contract line goes in the row of whichever team took the contract, with the
            // server's multiplyFactor.
            if (contractTeam != _playerTeam)
            {
                scoreValue2.Add(contractValue);
                scoreType2.Add("Order");
                scoreMultiple2.Add(multiplyFactor);
            } 
            else
            {
                scoreValue1.Add(contractValue);
                scoreType1.Add("Order");
                scoreMultiple1.Add(multiplyFactor);
            }

            // Taken entries are added only when collectedScore was present, and are read in team
            // order from the first two values.
            if (unroundedCollectedScore.Length > 0)
            {
                scoreValue1.Add(unroundedCollectedScore[_playerTeam]);
                scoreType1.Add("Taken");
                scoreMultiple1.Add(1);

                scoreValue2.Add(unroundedCollectedScore[opponentTeam]);
                scoreType2.Add("Taken");
                scoreMultiple2.Add(1);
            }

            List<int> tmp;

            dict.TryGetValue("extraScore", out getter);
            if (getter != null)
            {
                extraScoreList = (List<System.Object>)getter;
                // extraScore is a list indexed by team, and each item has a type and a value.
                extraScoreList = (List<System.Object>)(extraScoreList[_playerTeam]);
                for (int i = 0; i < extraScoreList.Count; i++)
                {
                    scoreGetter = (Dictionary<string, object>)extraScoreList[i];
                    scoreGetter.TryGetValue("type", out getter);

                    if (getter != null)
                    {
                        string type = Convert_ToString(getter);
                        // A repeated type is merged instead of added: two {"type":"X","value":20}
                        // items give one X entry with multiplier 2 and value 40. A type equal to
                        // an existing row such as "Order" merges into that row.
                        if (scoreType1.Contains(type))
                        {
                            int index = scoreType1.FindIndex( x => x.StartsWith(type));
                            tmp = scoreMultiple1;
                            // The pre-increment already stores the new value, so the net effect is
                            // adding one to the multiplier.
                            tmp[index] = ++tmp[index];

                            scoreGetter.TryGetValue("value", out getter);
                            if(getter != null)
                            {
                                tmp = scoreValue1;
                                tmp[index] = tmp[index] + Convert_ToInt32(getter);
                            }
                        }
                        else
                        {
                            scoreGetter.TryGetValue("value", out getter);
                            if(getter != null)
                                scoreValue1.Add(Convert_ToInt32(getter));
                            
                            scoreMultiple1.Add(1);
                            scoreType1.Add(type);
                        }
                    }
                }
            }

            dict.TryGetValue("extraScore", out getter);
            if (getter != null)
            {
                extraScoreList = (List<System.Object>)getter;
                extraScoreList = (List<System.Object>)(extraScoreList[opponentTeam]);
                for (int i = 0; i < extraScoreList.Count; i++)
                {
                    scoreGetter = (Dictionary<string, object>)extraScoreList[i];
                    scoreGetter.TryGetValue("type", out getter);

                    if (getter != null)
                    {
                        string type = Convert_ToString(getter);
                        if (scoreType2.Contains(type))
                        {
                            int index = scoreType2.FindIndex( x => x.StartsWith(type));
                            tmp = scoreMultiple2;
                            tmp[index] = ++tmp[index];

                            scoreGetter.TryGetValue("value", out getter);
                            if(getter != null)
                            {
                                tmp = scoreValue2;
                                tmp[index] = tmp[index] + Convert_ToInt32(getter);
                            }
                        }
                        else
                        {
                            scoreGetter.TryGetValue("value", out getter);
                            if(getter !=null)
                                scoreValue2.Add(Convert_ToInt32(getter));

                            scoreMultiple2.Add(1);
                            scoreType2.Add(type);
                        }
                    }
                }
            }

            // Total comes last in each row, taken from roundScore by team index.
            if (roundScore.Length > 0)
            {
                scoreValue1.Add(roundScore[_playerTeam]);
                scoreType1.Add("Total");
                scoreMultiple1.Add(1);

                scoreValue2.Add(roundScore[opponentTeam]);
                scoreType2.Add("Total");
                scoreMultiple2.Add(1);
            }

            Dispatcher.Current.BeginInvoke(() =>
            {

                GameManager.instance.UpdateGlobalScore(gameEnded, winnerTeam, currentRedChips, redChips, points, edge, exp, currentGreenChips, greenChips, isTournament, order, isContra, isRecontra, isCapout, globalScore, roundScore, bestScore, forceEnd, roomType);

                ////RoundScore 
                GameManager.instance.RoundScore(scoreType1.ToArray(), scoreValue1.ToArray(), scoreMultiple1.ToArray(), unroundedCollectedScores, scoreType2.ToArray(), scoreValue2.ToArray(), scoreMultiple2.ToArray(), orderX2, contraX2, contraX4, flagCase, flagColor, contractSuit);

            });
        }

        /// <summary>
        /// Offers the player's own announcements. Each entry of "announcements" is a list of card
        /// strings decoded into new arrays. The arrays are copied into loop-local variables so each
        /// queued call keeps its own pair instead of the last one assigned.
        /// </summary>
        void ANNOUNCEMENT_PRIVATE_evt(Dictionary<String, object> dict)
        {
            string type = string.Empty;
            int[] cardNumber = new int[0];
            int[] cardType = new int[0];

            System.Object getter = null;
            List<System.Object> getterList = new List<object>();
            List<System.Object> subGetterList = new List<object>();

            dict.TryGetValue("announcements", out getter);
            if (getter != null)            
                getterList = (List<object>)getter;            

            for(int i = 0; i < getterList.Count; i++)
            {
                subGetterList = (List<System.Object>)getterList[i];
                cardNumber = new int[subGetterList.Count];
                cardType = new int[subGetterList.Count];
                for (int j = 0; j < subGetterList.Count; j++)
                {
                    CardDeserializer.GetNumbers(Convert_ToString(subGetterList[j]), ref cardType[j], ref cardNumber[j]);
                }

                int[] offerNumbers = cardNumber;
                int[] offerTypes = cardType;
                Dispatcher.Current.BeginInvoke(() => { GameManager.instance.AnnouncementOffer(type, offerNumbers, offerTypes); });
            }
        }

        /// <summary>
        /// When the removed user is this player, the game client channel is unsubscribed and its
        /// reference cleared, so later messages from that room are no longer routed. The server
        /// channel reference is kept. For anyone else, GameManager is told which seat left.
        /// </summary>
        void FORCE_LEAVE_evt(Dictionary<String, object> dict)
        {
            int userId = 0;

            System.Object getter = null;

            dict.TryGetValue("userId", out getter);
            if (getter != null)
                userId = Convert_ToInt32(getter);

            if (userId == _playerId)
            {
                if (channel_game_client != null)
                {
                    channel_game_client.unsubscribe();
                    channel_game_client = null;
                }
            }
            else
            {
                Dispatcher.Current.BeginInvoke(() => { GameManager.instance.ForceLeave(userId); });
            }
        }

        /// <summary>
        /// The payload is ignored; receiving this code only cancels the matchmaking queue in the
        /// UI.
        /// </summary>
        void FORCE_LEAVE_USER_evt(Dictionary<String, object> dict)
        {
            if (onCancelQueue != null)
                Dispatcher.Current.BeginInvoke(() => { onCancelQueue(); });
        }

        /// <summary>
        /// The state value comes from bazarState, which also marks the turn as bidding. A playState
        /// in the same message overrides the value but leaves isBazar set.
        /// </summary>
        void NEXT_evt(Dictionary<String, object> dict)
        {
            int startFrom = 0;
            int state = 0;
            int userId = 0;

            float timeout = 0f;

            System.Object getter = null;

            bool isBazar = false;

            dict.TryGetValue("userId", out getter);
            if (getter != null)
                userId = Convert_ToInt32(getter);

            dict.TryGetValue("startFrom", out getter);
            if (getter != null)
                startFrom = Convert_ToInt32(getter);

            dict.TryGetValue("bazarState", out getter);
            if (getter != null)
            {
                isBazar = true;
                state = Convert_ToInt32(getter);
            }

            dict.TryGetValue("playState", out getter);
            if(getter != null)
            {
                state = Convert_ToInt32(getter);
            }

            dict.TryGetValue("timeout", out getter);
            if (getter != null)
                timeout = Convert_ToInt32(getter);

            Dispatcher.Current.BeginInvoke(() => { GameManager.instance.Next(userId, startFrom, state, timeout, isBazar); });
        }

        /// <summary>
        /// Only a departure by someone other than the player is reported.
        /// </summary>
        void PARTNER_LEAVE_evt(Dictionary<String, object> dict)
        {
            System.Object getter = null;

            int userId = 0;

            dict.TryGetValue("userId", out getter);
            if (getter != null)
                userId = Convert_ToInt32(getter);

            if (userId != _playerId)
            {
                Dispatcher.Current.BeginInvoke(() => { GameManager.instance.PartnerLeave(); });
            }
        }

        /// <summary>
        /// The "userId" field is the sender's id.
        /// </summary>
        void GIFT_evt(Dictionary<string, object> dict)
        {
            int giftId = 0;
            int receiverId = 0;
            int senderId = 0;

            System.Object getter = null;

            dict.TryGetValue("userId", out getter);
            if (getter != null)
                senderId = Convert_ToInt32(getter);

            dict.TryGetValue("giftId", out getter);
            if (getter != null)
                giftId = Convert_ToInt32(getter);

            dict.TryGetValue("receiverId", out getter);
            if (getter != null)
                receiverId = Convert_ToInt32(getter);

            Dispatcher.Current.BeginInvoke(() => { GameManager.instance.GiftSent(senderId, receiverId, giftId); });
            
        }

        /// <summary>
        /// The same id field carries either an emoji or a chat phrase; the "chat" flag decides
        /// which GameManager call receives it.
        /// </summary>
        void EMOJI_evt(Dictionary<string, object> dict)
        {
            int userId = 0;
            int emojiId = 0;

            bool isChat = false;

            System.Object getter = null;

            dict.TryGetValue("userId", out getter);
            if (getter != null)
                userId = Convert_ToInt32(getter);

            dict.TryGetValue("emojiId", out getter);
            if (getter != null)
                emojiId = Convert_ToInt32(getter);

            dict.TryGetValue("chat", out getter);
            if (getter != null)
                isChat = Convert_ToBoolean(getter);

            Dispatcher.Current.BeginInvoke(() => {
                if (!isChat)
                    GameManager.instance.Emoji(userId, emojiId);
                else
                    GameManager.instance.ChatDialogue(userId, emojiId);
            });

        }

        /// <summary>
        /// Ignored while MenuManager reports the player is in a game. Otherwise the notification
        /// check starts through the dispatcher.
        /// </summary>
        void CHARGE_USER_evt(Dictionary<string, object> dict)
        {
            if(MenuManager.inGame)
            {
                return;
            }

            Dispatcher.Current.BeginInvoke(() => {
                WWWForm form = new WWWForm();
                WWW www = new WWW(url_check_notifications + "?userId=" + _playerId);
                StartCoroutine(CheckNotifications(www));
            });
        }

        /// <summary>
        /// Three checks in turn must pass: a "success" field, success true, and a "notifications"
        /// field. Only then is the notification list passed to PopUps.AddResources.
        /// </summary>
        IEnumerator CheckNotifications(WWW www)
        {
            yield return www;
            Debug.Log("CheckNotifications");
            if (www.error == null && www.text != string.Empty)
            {
                var json = new JSONObject(www.text);

                Debug.Log(json.Print(false));
                
                if (!json.HasField("success"))
                    yield break;

                var success = json.GetField("success").b;

                if (!success)
                    yield break;

                if (!json.HasField("notifications"))
                    yield break;

                var notifications = json.GetField("notifications").list;

                if (Settings.devMode)
                    Debug.Log(json.Print(true));

                Dispatcher.Current.BeginInvoke(() => {
                    PopUps.AddResources(notifications);
                });        
            }
        }

        /// <summary>
        /// Acknowledges the player's own gift purchase. Nothing is queued unless "success" converts
        /// to true.
        /// </summary>
        void GIFT_SEND_evt(Dictionary<string, object> dict)
        {
            int giftId = 0;
            System.Object getter = null;
            bool success = false;

            dict.TryGetValue("success", out getter);
            if(getter != null)
            {
                success = Convert_ToBoolean(getter);
            }

            if (success)
            {
                dict.TryGetValue("giftId", out getter);
                if (getter != null)
                    giftId = Convert_ToInt32(getter);

                Dispatcher.Current.BeginInvoke(() => { GiftsPanel.GiftBought(giftId); });
            }
        }

        #region EventSenders

        /// <summary>
        /// Adds "event" to the caller's dictionary, so passing one that already has that key
        /// throws. The send is silently skipped while no room is joined.
        /// </summary>
        public void sendTalk(Dictionary<string, System.Object> data)
        {
            data.Add("event", (long)EventType.TALK);
            if (channel_game_server != null)
                channel_game_server.publish(data);
        }

        public void sendCard(Dictionary<string, System.Object> data)
        {
            data.Add("event", (long)EventType.PLAY);
            if (channel_game_server != null)
                channel_game_server.publish(data);
        }

        public void sendAnnounce(Dictionary<string, System.Object> data)
        {
            data.Add("event", (long)EventType.ANNOUNCEMENT);
            if (channel_game_server != null)
                channel_game_server.publish(data);
        }
            
        /// <summary>
        /// Two overloads differ only in the "tournament" value: a bool flag here, a tournament id
        /// string in the next one.
        /// </summary>
        public void sendFindRoom(string roomType, bool isTournament = false)
        {
            if (channel_user_server != null)
            {
                var data = new Dictionary<string, System.Object>()
                {
                    {"event", (long)EventType.FIND_ROOM},
                    {"tournament", isTournament},
                    {"roomType", roomType }
                };
                channel_user_server.publish(data);
            }
        }

        public void sendFindRoom(string roomType, string tournament)
        {
            if (channel_user_server != null)
            {
                var data = new Dictionary<string, System.Object>()
                {
                    {"event", (long)EventType.FIND_ROOM},
                    {"tournament", tournament},
                    {"roomType", roomType }
                };
                channel_user_server.publish(data);
            }
        }

        /// <summary>
        /// The guard checks the client channel but publishes on the server channel. A training game
        /// omits partnerId. Afterwards the client channel is unsubscribed, but both references stay
        /// set.
        /// </summary>
        public void sendForceLeave(int partnerId, bool isTraining)
        {
            if (channel_game_client != null)
            {
                if (!isTraining)
                    channel_game_server.publish(MakeDict(
                        new string[]{ "event", "partnerId"},
                        new System.Object[]{(long)EventType.FORCE_LEAVE, partnerId}));
                else
                    channel_game_server.publish(MakeDict(new string[] { "event" }, new System.Object[] { (long)EventType.FORCE_LEAVE }));

                if (channel_game_client != null)
                {
                    channel_game_client.unsubscribe();
                }
            }
        }

        /// <summary>
        /// Sends the same FORCE_LEAVE_USER code that FORCE_LEAVE_USER_evt handles when it arrives
        /// from the server.
        /// </summary>
        public void sendStopWaiting()
        {
            if (channel_user_server != null)
                channel_user_server.publish(MakeDict(
                new string[]{ "event"},
                new System.Object[]{(long)EventType.FORCE_LEAVE_USER}));
        }

        public void sendPartnerReplay(int partnerId, string roomType, bool isTournament)
        {
            if (channel_user_server != null)
            {
                var data = new Dictionary<string, System.Object>()
                {
                    {"event", (long)EventType.PARTNER_REPLAY },
                    {"partnerId" , partnerId },
                    {"roomType" , roomType },
                    {"tournament" , isTournament }
                };
                channel_user_server.publish(data);
            }
        }

        /// <summary>
        /// Unsubscribes both client channels and disposes the underlying web socket. Any exception,
        /// such as a socket that was never created, is swallowed.
        /// </summary>
        public void Disconnect ()
        {
            try
            {
                if (channel_user_client != null)
                    channel_user_client.unsubscribe();
                if (channel_game_client != null)
                    channel_game_client.unsubscribe();
                socket._socket.Dispose();
            }
            catch (System.Exception e)
            {

            }
        }

        /// <summary>
        /// Emoji and dialogue share EMOJI_SEND and the "emojiId" key; only the "chat" flag tells
        /// them apart, mirroring EMOJI_evt.
        /// </summary>
        public void sendEmoji(int emojiId)
        {
            var data = new Dictionary<string, System.Object>()
            {
                { "event", (long)EventType.EMOJI_SEND },
                { "emojiId", emojiId }
            };
            data.Add("chat", false);

            if (channel_game_server != null)
                channel_game_server.publish(data);
        }

        public void sendDialogue(int dialogueId)
        {
            var data = new Dictionary<string, System.Object>()
            {
                { "event", (long)EventType.EMOJI_SEND },
                { "emojiId", dialogueId }
            };
            data.Add("chat", true);

            if (channel_game_server != null)
                channel_game_server.publish(data);
        }

        public void sendGift(int giftId, int receiverId)
        {
            var data = new Dictionary<string, System.Object>()
            {
                {"event", (long)EventType.GIFT_SEND },
                {"giftId", giftId },
                {"receiverId", receiverId }
            };

            if (channel_game_server != null)
                channel_game_server.publish(data);
        }
        #endregion

        #region PostRequests
        /// <summary>
        /// Posts the user id; the coroutine raises onTryViewVideo once the reply arrives.
        /// </summary>
        public void post_tryViewVideo()
        {
            WWWForm form = new WWWForm();
            form.AddField("userId", _playerId.ToString());
            WWW www = new WWW(url_video_try, form);
            StartCoroutine(post_tryViewVideoIE(www));
        }
        IEnumerator post_tryViewVideoIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                bool canView = false;
                int time = 0;
                JSONObject json = new JSONObject(www.text);
                // The status is compared with its printed form. When viewing is not allowed, "ms"
                // is converted from its printed text, so "1500" becomes 1500.
                canView = json.GetField("status").ToString() == "true"; //Не трогать (может игрок помотрел уже сколько-то времени)
                if (!canView)
                    time = Convert_ToInt32(json.GetField("ms").ToString());

                if (onTryViewVideo != null)
                    Dispatcher.Current.BeginInvoke(() => { onTryViewVideo(canView, time); });
            }               
        }

        public void post_videoViewed()
        {
            WWWForm form = new WWWForm();
            form.AddField("userId", _playerId.ToString());
            WWW www = new WWW(url_video_viewed, form);
            StartCoroutine(post_videoViewedIE(www));
        }
        IEnumerator post_videoViewedIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                int red = 0;
                bool error;
                JSONObject json = new JSONObject(www.text);
                // The response carries either "red" or "error". The event fires only for a
                // non-zero red amount.
                if (json.HasField("red"))
                    red = Convert_ToInt32(json.GetField("red").ToString());
                else
                    error = json.GetField("error").ToString() == "true"; //Не трогать

                if (red != 0 && onVideoViewed != null)
                    Dispatcher.Current.BeginInvoke(() => { onVideoViewed(red, 0); });
            }
        }


        public void post_fastGameVideoViewed()
        {
            // Sent as a PUT with a JSON body; for player 42 the body is {"userId":42}.
            UnityWebRequest www = UnityWebRequest.Put(url_fast_game_video_viewed, "{\"userId\":" + _playerId.ToString() + "}");
            www.uploadHandler.contentType = "application/json";
            StartCoroutine(post_fastGameVideoViewedIE(www));
        }

        IEnumerator post_fastGameVideoViewedIE(UnityWebRequest www)
        {
            yield return www.SendWebRequest();
            if (!www.isNetworkError && !www.isHttpError)
            {
                Debug.Log(www.downloadHandler.text);
                var json = new JSONObject(www.downloadHandler.text);
                json.Print(false);
                // On status true it marks the video as watched, hides the popup, puts the menu
                // into waiting, and immediately searches for a "fast" room without the tournament
                // flag.
                if(json.HasField("status") && json.GetField("status").b)
                {
                    Debug.Log("status true");
                    FastGamePopup.videoViewed = true;
                    FastGamePopup.instance.Hide();
                    MenuManager.SetWaitingForGame();
                    sendFindRoom("fast", false);
                }
            }
            else
            {
                Debug.Log(www.error);
            }
        }

        //Получить инфу про быструю игру
        public void post_getFastGameData()
        {
            // Called again after every finished game from UPDATE_GLOBAL_SCORE_evt; the response
            // goes through ProcessFastGameData.
            WWWForm form = new WWWForm();
            form.AddField("userId", _playerId.ToString());
            WWW www = new WWW(url_fast_game_data, form);
            StartCoroutine(post_getFastGameDataIE(www));
        }

        IEnumerator post_getFastGameDataIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                var json = new JSONObject(www.text);
                if (Settings.devMode)
                    Debug.Log(json.Print(true));

                ProcessFastGameData(json);
            }
        }

        /// <summary>
        /// Needs both "game" and "video". The checks run in priority order: video allowed opens the
        /// popup with 0; otherwise game allowed marks the video as already watched; otherwise the
        /// popup gets willBeAvailableIn.
        /// </summary>
        void ProcessFastGameData(JSONObject json)
        {
            if(!json.IsNull)
            {
                if (json.HasField("game") && json.HasField("video"))
                {
                    var gameJson = json.GetField("game");
                    var videoJson = json.GetField("video");

                    if (videoJson.HasField("allowed") && videoJson.GetField("allowed").b)
                    {
                        FastGamePopup.instance.Init(0);
                    }
                    else if (gameJson.HasField("allowed") && gameJson.GetField("allowed").b)
                    {
                        FastGamePopup.videoViewed = true;
                    }
                    else if (gameJson.HasField("willBeAvailableIn"))
                    {
                        int willBeAvailableIn = (int)gameJson.GetField("willBeAvailableIn").i;
                        FastGamePopup.instance.Init(willBeAvailableIn);
                    }
                }
            }                

        }

        public void post_userInfo(bool inGameplayRequest, float delay = 0)
        {
            WWWForm form = new WWWForm();
            form.AddField("userId", _playerId.ToString());
            // A delay of exactly 0 sends at once. Any other value schedules the request through
            // MEC's Timing, and the WWW is created only when the delay ends.
            if (delay == 0)
            {
                StartCoroutine(post_userInfoIE(new WWW(url_user_info, form), inGameplayRequest));
            }
            else
            {
                Timing.CallDelayed(delay, () => { Timing.RunCoroutine(post_userInfoDelayIE(new WWW(url_user_info, form), inGameplayRequest)); });
            }
        }
        /// <summary>
        /// Bridges MEC to Unity by starting the real request as a Unity coroutine on this
        /// component.
        /// </summary>
        IEnumerator<float> post_userInfoDelayIE(WWW www, bool inGameplayRequest)
        {
            StartCoroutine(post_userInfoIE(www, inGameplayRequest));
            return null;
        }
        IEnumerator post_userInfoIE(WWW www, bool inGameplayRequest)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                int outs = 0;
                int wins = 0;
                int loses = 0;
                int total = 0;

                int red = 0;
                int green = 0;
                int yellow = 0;

                int lowedge = 0;
                int edge = 0;

                int points = 0;
                int level = 0;
                JSONObject json = new JSONObject(www.text);
                if (Settings.devMode)
                    Debug.Log(json.Print(true));
                // Fields are converted from their printed form, and each must exist because
                // GetField is used without HasField. bestScore is sent as 0 and notifications left
                // at its default.
                outs = Convert_ToInt32(json.GetField("out").ToString());
                wins = Convert_ToInt32(json.GetField("wins").ToString());
                loses = Convert_ToInt32(json.GetField("looses").ToString());
                total = Convert_ToInt32(json.GetField("total").ToString());
                red = Convert_ToInt32(json.GetField("red").ToString());
                green = Convert_ToInt32(json.GetField("green").ToString());
                yellow = Convert_ToInt32(json.GetField("yellow").ToString());
                edge = Convert_ToInt32(json.GetField("edge").ToString());
                points = Convert_ToInt32(json.GetField("points").ToString());
                level = Convert_ToInt32(json.GetField("level").ToString());
                // Every successful profile refresh also refreshes the badges.
                post_getUserBadges();

                if (onUserInfo != null)
                    Dispatcher.Current.BeginInvoke(() => { onUserInfo(outs, wins, loses, total, red, green, yellow, lowedge, edge, points, level, 0, inGameplayRequest); });
            }
            else
                Debug.Log("Post error");
        }

        /// <summary>
        /// The body is JSON with the user id, and the token goes in a "jwt" header.
        /// </summary>
        public void post_getUserBadges()
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            headers.Add("jwt", JWT);

            JSONObject obj = new JSONObject();
            obj.AddField("userId", _playerId);

            var json = System.Text.Encoding.UTF8.GetBytes(obj.Print(false));
            WWW www = new WWW(url_get_user_badges, json, headers);
            StartCoroutine(post_getUserbadgesIE(www));
        }

        IEnumerator post_getUserbadgesIE(WWW www)
        {
            yield return www;

            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                if (Settings.devMode)
                    Debug.Log(json.Print(true));

                Dispatcher.Current.BeginInvoke(() =>
                {
                    Badges.instance.ParseBadges(json);
                });
            }
        }

        public void post_defaultGuestLogin()
        {
            // The default guest is named "default" and marked male, which becomes gender 0.
            PostGuestLogin("default", true);
        }

        /// <summary>
        /// Configures Play Games to request the email and authenticates. On success the email
        /// becomes the "playerId" field, with gender 0 for male and 1 otherwise, and login runs
        /// through StartConnectIE as Native. The callback may fire after this method returns. On
        /// failure it only logs, so the loading indicator is never started.
        /// </summary>
        public void PostGuestLogin(string username, bool male)
        {
            WWWForm form = new WWWForm();

            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration
           .Builder()
           .RequestEmail()
           .Build();

            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();

            PlayGamesPlatform.Instance.Authenticate((bool success)=> {
                if (success == true)
                {
                    DebugConsole.Log(PlayGamesPlatform.Instance.GetUserEmail());
                    form.AddField("playerId", PlayGamesPlatform.Instance.GetUserEmail());

                    form.AddField("name", username);
                    form.AddField("gender", (male ? 0 : 1));
                    form.AddField("device_version", Settings.osVersion);
                    form.AddField("device_type", Settings.osType);
                    form.AddField("device_model", Settings.deviceModel);
                    form.AddField("game_version", Settings.version);
                    form.AddField("onesignalId", Settings.OneSignalId);
                
                    UnityEngine.Debug.Log("Auth https://game-api.example/api/auth/native/");

                    LoginLoading.StartLoading();

                    WWW www = new WWW(url_guest_login, form);
                    StartCoroutine(StartConnectIE(www, Settings.AuthorizationType.Native));
                }
                else
                {
                    Dispatcher.Current.BeginInvoke(()=> {

                        DebugConsole.Log("not success");

                    });

                }
            });
            
        }

        /// <summary>
        /// The same form serves both social logins: "zone" and the endpoint are picked from isFB,
        /// and the result goes through StartConnectIE with the matching auth type.
        /// </summary>
        public void post_socialLogin(string accesToken, bool isFB)
        {
            WWWForm form = new WWWForm();
            form.AddField("access_token", accesToken);
            form.AddField("zone", (isFB ? "fb" : "ok"));
            form.AddField("device_version", Settings.osVersion);
            form.AddField("device_type", Settings.osType);
            form.AddField("device_model", Settings.deviceModel);
            form.AddField("game_version", Settings.version);
            form.AddField("onesignalId", Settings.OneSignalId);

            WWW www = new WWW(isFB ? url_auth_fb : url_auth_ok, form);

            LoginLoading.StartLoading();

            StartCoroutine(StartConnectIE(www, isFB ? Settings.AuthorizationType.FB : Settings.AuthorizationType.OK));
        }

        public void post_getLevelUp()
        {
            WWWForm form = new WWWForm();
            form.AddField("userId", _playerId);
            form.AddField("mobile", "true");
            WWW www = new WWW(url_check_levelup, form);
            StartCoroutine(post_getLevelUpIE(www));
        }

        IEnumerator post_getLevelUpIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                if (Settings.devMode)
                    Debug.Log(json.Print(true));
                // The printed status is converted with Convert.ToBoolean, so "true" becomes true.
                // The whole response goes to onCheckLevelUp.
                bool status = Convert_ToBoolean(json.GetField("status").ToString());

                if (status && onCheckLevelUp != null) //Если прошло, то выполняем событие
                    Dispatcher.Current.BeginInvoke(() => { onCheckLevelUp(json); });
            }
        }

        //Пост запрос для получения настроек игры (валюта за звезду, бонус по дефолту и.т.п)
        public IEnumerator get_getGameConfig()
        {
            // The zone is the enum name of the stored auth type, such as "Native".
            // WELCOME_USER_CB_evt waits on this coroutine before restoring a session.
            WWWForm form = new WWWForm();
            WWW www = new WWW(url_game_config + "?userId=" + _playerId + "&zone=" + Settings.authType + "&platform=" + Settings.osType);
            yield return StartCoroutine(get_getGameConfigIE(www));           
        }

        IEnumerator get_getGameConfigIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                if (Settings.devMode)
                    Debug.Log(json.Print(true));
                if (onGameConfig != null)
                    Dispatcher.Current.BeginInvoke(() => { onGameConfig(json); });

                // Events are loaded only after config has been fetched successfully.
                GetFestivals();
            }
        }

        public void GetFestivals()
        {
            WWW www = new WWW(url_get_festivals + "?userId=" + _playerId);
            StartCoroutine(GetFestivalsIE(www));
        }

        IEnumerator GetFestivalsIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                if (Settings.devMode)
                    Debug.Log(json.Print(true));

                Dispatcher.Current.BeginInvoke(() =>
                {
                    FestivalsManager.instance.Parse(json);
                });

            }
        }

        //Пост запрос для получения настроек колестка (приз за поражение, приз если все красно,  призы на колесе и.т.п)
        public void post_getWheelData()
        {
            // Posts the user id; the full response is forwarded to onWheelData.
            WWWForm form = new WWWForm();
            form.AddField("userId", _playerId.ToString());
            WWW www = new WWW(url_wheel_data, form);
            StartCoroutine(post_getWheelDataIE(www));
        }

        IEnumerator post_getWheelDataIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                if (Settings.devMode)
                    Debug.Log(json.Print(true));
                if (onWheelData != null)
                    Dispatcher.Current.BeginInvoke(() => { onWheelData(json); });
            }
        }

        //Пост запрос, если прокручивали колесо
        public void post_sendWheelRolled()
        {
            // Posts the user id; the full response is forwarded to onWheelRolled.
            WWWForm form = new WWWForm();
            form.AddField("userId", _playerId.ToString());
            WWW www = new WWW(url_wheel_rolled, form);
            StartCoroutine(post_sendWheelRolledIE(www));
        }

        IEnumerator post_sendWheelRolledIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                if (Settings.devMode)
                    Debug.Log(json.Print(true));
                if (onWheelRolled != null)
                    Dispatcher.Current.BeginInvoke(() => { onWheelRolled(json); });
            }
        }

        //Пост запрос после получения информации, что была совершена ПОКУПКА
        public void post_sendBuyChips(string receipt, string currency, string amount)
        {
            // The receipt goes as its own field. User id, currency and amount are packed into a
            // JSON string sent as the "params" field.
            WWWForm form = new WWWForm();
            form.AddField("platform", Settings.osType);
            form.AddField("receipt", receipt);

            JSONObject json = new JSONObject();
            json.AddField("userId", _playerId.ToString());
            json.AddField("currency", currency);
            json.AddField("amount", amount);

            form.AddField("params", json.Print(false));

            WWW www = new WWW(url_buy_chips, form);
            StartCoroutine(post_sendBuyChipsIE(www));
        }

        IEnumerator post_sendBuyChipsIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                int red = 0;
                int yellow = 0;

                long vipEndDate = 0;
                string vipName = string.Empty;

                bool fromVIP = false;
                if (json.HasField("red"))
                    red = Convert_ToInt32(json.GetField("red").ToString());
                if (json.HasField("yellow"))
                    yellow = Convert_ToInt32(json.GetField("yellow").ToString());
                // A "vipDt" field marks a VIP purchase, which suppresses the purchase effects
                // through fromVIP.
                if (json.HasField("vipDt"))
                {
                    fromVIP = true; //Если покупка была VIP, то не проигрувать эффекты покупки
                    vipEndDate = Convert_ToInt64(json.GetField("vipDt").ToString());
                    if (json.HasField("fullName")) //Получить имя из транзакции фишек
                    {
                        // The quotes are removed and the first word kept: the quoted text "Ann
                        // Lee" becomes Ann. IndexOf must be above 0, so a name starting with a
                        // space stays whole.
                        vipName = json.GetField("fullName").ToString();
                        vipName = vipName.Remove(0, 1);
                        vipName = vipName.Remove(vipName.Length - 1, 1);
                        if (vipName.IndexOf(' ') > 0)
                            vipName = vipName.Substring(0, vipName.IndexOf(' '));
                    }
                }
                
                // SetPlayerVIP and onVIPData run together, and only when a handler is attached.
                // Chips are reported separately whenever either amount is positive.
                if (vipEndDate != 0)
                { 
                    if (onVIPData != null)
                    {
                        Dispatcher.Current.BeginInvoke(() =>
                        {
                            GameManager.instance.SetPlayerVIP();
                            onVIPData(true, vipEndDate, vipName);
                        });
                    }
                }

                if (red > 0 || yellow > 0)
                {
                    if (onBuyChips != null)
                        Dispatcher.Current.BeginInvoke(() => { onBuyChips(red, yellow, fromVIP); });
                }
            }
        }

        public void post_getAllGifts()
        {
            WWWForm form = new WWWForm();
            form.AddField(string.Empty, string.Empty);
            WWW www = new WWW(url_get_all_gifts, form);
            StartCoroutine(post_getAllGiftsIE(www));
        }

        IEnumerator post_getAllGiftsIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                if (onGetGifts != null)
                    Dispatcher.Current.BeginInvoke(() => { onGetGifts(json); });
            }
        }

        public void post_getTournamentList()
        {
            Debug.Log("post_getTournamentList");
            WWWForm form = new WWWForm();
            form.AddField("userId", _playerId);
            WWW www = new WWW(url_tournament_list, form);
            StartCoroutine(post_getTournamentListIE(www));
        }

        /// <summary>
        /// On any failure, including an empty body, the same request is sent again at once, with no
        /// delay or limit.
        /// </summary>
        IEnumerator post_getTournamentListIE(WWW www)
        {
             yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                if (onTournamentList != null)
                    Dispatcher.Current.BeginInvoke(() => { onTournamentList(json); });
            }
            else
            {
                post_getTournamentList();
            }
        }

        //Получить прошлые турниры, где участвовал игрок
        public void post_getTournamentHistory()
        {
            WWWForm form = new WWWForm();
            form.AddField("userId", _playerId.ToString());
            WWW www = new WWW(url_tournament_history, form);
            StartCoroutine(post_tournamentHistoryIE(www));
        }

        IEnumerator post_tournamentHistoryIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                if (onTournamentHistory != null)
                    Dispatcher.Current.BeginInvoke(() => { onTournamentHistory(json); });
            }
        }

        //Получить позицию польщзователя (ищется положение относительно id игроки и id турнира)
        public void post_getTournamentUserPosition(string tournamentId, int index)
        {
            WWWForm form = new WWWForm();
            form.AddField("userId", _playerId.ToString());
            form.AddField("tourId", tournamentId);
            WWW www = new WWW(url_tournament_user_position, form);
            StartCoroutine(post_tournamentUserPositionIE(www, index));
        }

        /// <summary>
        /// The caller's index is added to the response so the handler can match the answer to the
        /// row that asked.
        /// </summary>
        IEnumerator post_tournamentUserPositionIE(WWW www, int index)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                json.AddField("index", index);
                if (Settings.devMode)
                    Debug.Log(json.Print(true));
                if (onTournamentUserPosition != null)
                    Dispatcher.Current.BeginInvoke(() => { onTournamentUserPosition(json); });
            }
        }

        //Принять участие в турнире
        public void post_getTournamentJoin(string tournamentId)
        {
            // Sends the tournament id and the name from Account.username along with the user id.
            WWWForm form = new WWWForm();
            form.AddField("userId", _playerId.ToString());
            form.AddField("tourId", tournamentId);
            form.AddField("name", Account.username);
            WWW www = new WWW(url_tournament_join, form);
            StartCoroutine(post_tournamentJoinIE(www));


        }

        IEnumerator post_tournamentJoinIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                if (onTournamentJoin != null)
                    Dispatcher.Current.BeginInvoke(() => { onTournamentJoin(json); });
            }

            

            // This text check runs whether or not the request succeeded.
            if (www.text == "invalid params") {
                Debug.Log("Join unsuccessful");
            }
           
        }

        //Получить информацию о турнире, в котором находится игрок
        //Если не участвует ни в одном, тогда error true, code 404, elsewhere code 500
        public void post_getTournamentGetUser()
        {
            // On failure the coroutine retries unless the body reports error true with code 404,
            // which means the player is in no tournament.
            WWWForm form = new WWWForm();
            form.AddField("userId", _playerId);
            WWW www = new WWW(url_tournament_get_user, form);
            StartCoroutine(post_tournamentGetUserIE(www));
        }

        IEnumerator post_tournamentGetUserIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                if (onTournamentGetUser != null)
                    Dispatcher.Current.BeginInvoke(() => { onTournamentGetUser(json); });
            }
            else
            {
                JSONObject json = new JSONObject(www.text);
                if (json.HasField("error") && json.GetField("error").b && json.HasField("code") && json.GetField("code").i == 404)
                    yield break; //Если игрок не найден, то выводим 0
                post_getTournamentGetUser();
            }
        }

        //Топ по турниру
        public void post_getTournamentTop(string tournamentId)
        {
            // Asks for the first 300 entries, skipping none.
            WWWForm form = new WWWForm();            
            form.AddField("tourId", tournamentId);
            form.AddField("skip", 0);
            form.AddField("limit", 300);
            WWW www = new WWW(url_tournament_top, form);
            StartCoroutine(post_tournamentTopIE(www));
        }

        IEnumerator post_tournamentTopIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);                
                if (onTournamentTop != null)
                    Dispatcher.Current.BeginInvoke(() => { onTournamentTop(json); });
            }
        }

        //Получить список офферов
        public void post_getOffers(int state) //Если 2, то покажет только первый оффер
        {
            // The JSON body is built by string joining. For player 42 and state 2 it starts
            // {"userId":42,"state":2, and the platform and version are fixed values.
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            var json = System.Text.Encoding.UTF8.GetBytes("{ \"userId\" : " + _playerId + ", \"state\" : " + state + ", \"platform\" : \"ios\", \"version\" : \"1.0.0\" }");
            WWW www = new WWW(url_offers, json, headers);
            StartCoroutine(post_getOffersIE(www));
        }

        IEnumerator post_getOffersIE (WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                if (onOffers != null)
                    Dispatcher.Current.BeginInvoke(() => { onOffers(json); });
            }
        }

        public void post_rateUs(int state) //0: Didn`t like, 1: Liked, -1: Error
        {
            WWWForm form = new WWWForm();
            form.AddField("userId", _playerId);
            form.AddField("state", state);
            WWW www = new WWW(url_rateUs, form);
            StartCoroutine(post_rateUsIE(www));
        }

        /// <summary>
        /// The response is parsed but nothing acts on it.
        /// </summary>
        IEnumerator post_rateUsIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                Dispatcher.Current.BeginInvoke(() =>
                {
                });
            }
        }

        //Поменять имя в vip
        public void post_changeVipName(string name)
        {
            // Unlike the badge requests, the token goes inside the JSON body here.
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            JSONObject json = new JSONObject();
            json.AddField("jwt", JWT);
            json.AddField("vipName", name);
            var data = System.Text.Encoding.UTF8.GetBytes(json.Print(false));
            WWW www = new WWW(url_vip_change_name, data, headers);
            StartCoroutine(post_changeVipNameIE(www));
        }

        IEnumerator post_changeVipNameIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                Debug.Log(json);
                Dispatcher.Current.BeginInvoke(() =>
                {

                });
            }
        }

        //Удалить неудачный выход из игры
        public void post_eraseLeaveRate()
        {
            // The token is again sent in the body, and the response is only logged.
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            JSONObject json = new JSONObject();
            json.AddField("jwt", JWT);
            var data = System.Text.Encoding.UTF8.GetBytes(json.Print(false));
            WWW www = new WWW(url_vip_erase_leave_rate, data, headers);
            StartCoroutine(post_eraseLeaveRateIE(www));
        }

        IEnumerator post_eraseLeaveRateIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                Debug.Log(json);
                if (Settings.devMode)
                    Debug.Log(json.Print(true));
                Dispatcher.Current.BeginInvoke(() =>
                {

                });
            }
        }

        //Отправить инфу для создания запроса карты в тюрьму. Имя, фамилия, Email, и/или телефон
        public void post_realCardForm(Dictionary<string, string> dictionary)
        {
            // Sends the user id plus every caller field as a flat JSON object, with the token in
            // the "jwt" header.
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            headers.Add("jwt", JWT);
            JSONObject json = new JSONObject();
            json.AddField("userId", _playerId);
            foreach(var x in dictionary)
            {
                json.AddField(x.Key, x.Value);
            }
            var data = System.Text.Encoding.UTF8.GetBytes(json.Print(false));
            WWW www = new WWW(url_give_gift_cards, data, headers);
            StartCoroutine(post_realCardFormIE(www));
        }

        IEnumerator post_realCardFormIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                Debug.Log(json);
               
                // A missing "status" counts as failure and opens the failure popup.
                bool status = false;
                if (json.HasField("status"))
                    status = json.GetField("status").b;

                if (Settings.devMode)
                    Debug.Log(json.Print(true));
                Dispatcher.Current.BeginInvoke(() =>
                {
                    if (status)
                        PopUps.OpenRealCardSubmitFormSuccess();
                    else
                        PopUps.OpenRealCardSubmitFormFail();

                });
            }
        }

        //Получить инфу для формы запроса карты в тюрьму
        public void post_getRealCardForm()
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            headers.Add("jwt", JWT);
            JSONObject json = new JSONObject();
            json.AddField("userId", _playerId);
            var data = System.Text.Encoding.UTF8.GetBytes(json.Print(false));
            WWW www = new WWW(url_get_user_details, data, headers);
            StartCoroutine(post_getRealCardFormIE(www));
        }

        IEnumerator post_getRealCardFormIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);

                // Here a missing "status" counts as success. The form is always filled; fields the
                // server omits stay empty.
                bool status = true;
                Dictionary<string, string> dictionary = new Dictionary<string, string>() {
                    { "fullName" , string.Empty },
                    { "email" , string.Empty },
                    { "country" , string.Empty },
                    { "city" , string.Empty },
                    { "address" , string.Empty },
                    { "zipCode" , string.Empty },
                    { "phone" , string.Empty } };

                if (json.HasField("status"))
                    status = json.GetField("status").b;

                if (status)
                {
                    if (json.HasField("fullName"))
                        dictionary["fullName"] = json.GetField("fullName").str;
                    if (json.HasField("email"))
                        dictionary["email"] = json.GetField("email").str;
                    if (json.HasField("country"))
                        dictionary["country"] = json.GetField("country").str;
                    if (json.HasField("city"))
                        dictionary["city"] = json.GetField("city").str;
                    if (json.HasField("address"))
                        dictionary["address"] = json.GetField("address").str;
                    if (json.HasField("zipCode"))
                        dictionary["zipCode"] = json.GetField("zipCode").str;
                    if (json.HasField("phone"))
                        dictionary["phone"] = json.GetField("phone").str;
                }

                if (Settings.devMode)
                    Debug.Log(json.Print(true));
                Dispatcher.Current.BeginInvoke(() =>
                {
                    PopUps.FillRealCardSubmitForm(dictionary);
                });
            }
        }

        public void post_getBadgeRewards() //События для BadgeRewards
        {
            // JSON body with the user id and a "jwt" header; the reply's top-level list goes to
            // BadgePopupManager.
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            headers.Add("jwt", JWT);
            JSONObject json = new JSONObject();
            json.AddField("userId", _playerId);
            var data = System.Text.Encoding.UTF8.GetBytes(json.Print(false));

            WWW www = new WWW(url_check_badges_level_up, data, headers);
            StartCoroutine(post_getBadgeRewardsIE(www));
        }

        IEnumerator post_getBadgeRewardsIE(WWW www)
        {
            yield return www;
            if (www.error == null && www.text != string.Empty)
            {
                JSONObject json = new JSONObject(www.text);
                List<JSONObject> badgeRewards = json.list;
                if (Settings.devMode)
                    Debug.Log(json.Print(true));

                Dispatcher.Current.BeginInvoke(() =>
                {
                    BadgePopupManager.instance.ParseRewards(badgeRewards);
                });
            }
        }

        #endregion

        #region Convertations
        /// <summary>
        /// The four converters wrap System.Convert and, on an exception, log a warning and return
        /// 0, false or an empty string. A null input converts without error: Convert.ToInt32(null)
        /// is 0. "abc" throws a format error and yields 0, and 3000000000 overflows Int32 and also
        /// yields 0.
        /// </summary>
        private int Convert_ToInt32(System.Object value)
        {
            try { return System.Convert.ToInt32(value); }
            catch(Exception e)
            {
                Debug.LogWarning("EXCEPTED:: " + e);
                return 0;
            }
        }

        private long Convert_ToInt64(System.Object value)
        {
            try { return System.Convert.ToInt64(value); }
            catch (Exception e)
            {
                Debug.LogWarning("EXCEPTED:: " + e);
                return 0;
            }
        }

        private bool Convert_ToBoolean(System.Object value)
        {
            try { return System.Convert.ToBoolean(value); }
            catch (Exception e)
            {
                Debug.LogWarning("EXCEPTED:: " + e);
                return false;
            }
        }

        private string Convert_ToString(System.Object value)
        {
            try { return System.Convert.ToString(value); }
            catch (Exception e)
            {
                Debug.LogWarning("EXCEPTED:: " + e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Pairs keys[i] with objs[i]. objs must have at least as many items as keys, and a
        /// repeated key throws.
        /// </summary>
        private Dictionary<string, System.Object> MakeDict(string[] keys, System.Object[] objs)
        {
            Dictionary<string, System.Object> data = new Dictionary<string, System.Object>();
            for (int i = 0; i < keys.Length; i++)
            {
                data.Add(keys[i], objs[i]);
            }
            return data;
        }
        #endregion

        /// <summary>
        /// The player's own avatar is skipped because login already supplied it. For others the
        /// download is awaited, then an address ending in "gif", or an empty one, gives the default
        /// avatar for the gender. Anything else becomes a sprite from the downloaded texture,
        /// pivoted at its lower-left corner.
        /// </summary>
        IEnumerator GetAvatarsIE(string url, int userId, int gender)
        {
            if (userId != _playerId)
            {
                WWW www = new WWW(url);
                yield return www;
                if (url != string.Empty)
                {
                    if (url.Substring(url.Length - 3, 3) == "gif")
                        GameManager.instance.setUserAvatar(Settings.GetDefaultAvatar(gender), userId);
                    else
                        GameManager.instance.setUserAvatar(Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0)), userId);
                }
                else
                    GameManager.instance.setUserAvatar(Settings.GetDefaultAvatar(gender), userId);
            }
        }

        /// <summary>
        /// Disconnects on quit and swallows any failure, including when no socket was ever created.
        /// </summary>
        private void OnApplicationQuit()
        {
            try
            {
                socket.disconnect();
            }
            catch (System.Exception e)
            {

            }
        }
    }
}
