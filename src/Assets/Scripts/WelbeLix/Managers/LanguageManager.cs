/*
 * Hands out every text of the game in the chosen language. Each text member looks its own name up
 * in one static table whose rows hold an English, a Russian and an Armenian string, and T picks
 * the column given by the current Language. SetLanguage switches that column, has Settings store
 * the choice under its saved name and then runs each OnLanguageChange handler, so labels on screen
 * can fetch their texts again. A key missing from the table is returned in place of a text, and a
 * few members build their key from an argument or fill placeholders with string.Format.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace WelbeLix
{
    // The game's texts in its three languages: English, Russian and Armenian.
    public static class LanguageManager
    {
        #region Fields

        // The third language is Armenian (its button is btnArmenian, it is saved as "Armenian" and the offers
        // page gets the locale HY); the scripts name it Bulgarian, and GameMenuManager.SetRoomLogo names it Uzbek.
        public enum Language
        {
            /// <summary>
            /// English is 0 and picks each row's first column; the enum's numbers double as indexes
            /// into every row of texts and into savedNames, so the order of the members must follow
            /// the order of the columns.
            /// </summary>
            English,
            /// <summary>
            /// Russian is 1, the second column of every row.
            /// </summary>
            Russian,
            /// <summary>
            /// Bulgarian is 2 and reads the third column of every row.
            /// </summary>
            Bulgarian,
            /// <summary>
            /// Uzbek is only a second name for 2: it compares equal to Bulgarian and reads the same
            /// column, so switching between the two changes no text.
            /// </summary>
            Uzbek = Bulgarian
        }

        /// <summary>
        /// Starts as English and is read afresh by each call to T, so a text fetched before a
        /// change keeps its old language until it is fetched again; assigning this field directly,
        /// unlike SetLanguage, neither stores the choice nor raises OnLanguageChange.
        /// </summary>
        public static Language language = Language.English;

        // The names under which Settings saves the choice and Settings.Initialize reads it back, by Language.
        private static readonly string[] savedNames = { "English", "Russian", "Armenian" };

        #endregion

        #region Callbacks

        /// <summary>
        /// Null while nobody listens, hence the check in SetLanguage; being static, it holds each
        /// handler until that handler is removed with -=.
        /// </summary>
        public static event Action OnLanguageChange;

        #endregion

        #region Set

        /// <summary>
        /// lang must be 0 to 2, as savedNames has three names. language is stored before the
        /// handlers run, so a handler calling any text member already gets the new language: after
        /// SetLanguage(Language.Russian), Menu_Back() gives "Назад".
        /// </summary>
        public static void SetLanguage(Language lang)
        {
            language = lang;
            // Settings receives the name at the enum's index, so Bulgarian and Uzbek both store
            // "Armenian".
            Settings.SetLanguage(savedNames[(int)lang]);

            // With no subscribers there is no delegate to list, so the call ends here, after the
            // choice is stored.
            if (OnLanguageChange == null)
                return;

            // One failing label must not keep the others untranslated.
            foreach (Action handler in OnLanguageChange.GetInvocationList())
            {
                // Each handler runs in its own try. The array from GetInvocationList is a snapshot
                // taken before the loop, so a handler that adds or removes handlers changes only
                // the next language change, not this round.
                try
                {
                    handler();
                }
                catch (Exception e)
                {
                    // The exception is logged with its stack trace and the loop goes on to the
                    // next handler; SetLanguage never rethrows it, and the new language stays set.
                    Debug.LogException(e);
                }
            }
        }

        #endregion

        #region Texts

        /// <summary>
        /// Each member with no argument calls T() bare, and CallerMemberName fills in the member's
        /// own name as the key, so that name must match a row of texts letter for letter:
        /// Ads_NotAvailable() looks up "Ads_NotAvailable". A member renamed without its row returns
        /// its own name, "Ads_NotAvailable", in every language.
        /// </summary>
        public static string Ads_NotAvailable() => T();
        /// <summary>
        /// With language Russian this gives "Смотреть все", with Bulgarian the third column of the
        /// same row.
        /// </summary>
        public static string Badges_ViewAll() => T();
        public static string ConnectionLost_Title() => T();

        /// <summary>
        /// End-of-game texts; End_Newgame1 and End_Newgame2 are separate rows, fetched one by one,
        /// as are End_Replay and End_Share.
        /// </summary>
        public static string End_NewBest() => T();
        public static string End_Newgame1() => T();
        public static string End_Newgame2() => T();
        public static string End_Replay() => T();
        public static string End_Share() => T();

        /// <summary>
        /// Two separate rows, each fetched by its own call: the question whether to quit and the
        /// line about free chips.
        /// </summary>
        public static string Exit_Text1() => T();
        public static string Exit_Text2() => T();

        /// <summary>
        /// The three flag captions; Flag_YouWon() in Russian gives "Вы выиграли!".
        /// </summary>
        public static string Flag_Congrats() => T();
        public static string Flag_YouLost() => T();
        public static string Flag_YouWon() => T();

        /// <summary>
        /// Gameplay_Blot and Gameplay_Pass have rows of their own, apart from Talk_blot and
        /// Talk_pass read by Gameplay_TalkString, so editing one of these rows leaves the other
        /// text as it was.
        /// </summary>
        public static string Gameplay_4x() => T();
        public static string Gameplay_Announce() => T();
        public static string Gameplay_Blot() => T();
        public static string Gameplay_CancelAnnounce() => T();
        public static string Gameplay_ChatPanel_Dialogues_Title() => T();
        public static string Gameplay_ChatPanel_Emojies_Title() => T();
        public static string Gameplay_GiftPanel_Buy() => T();
        public static string Gameplay_GiftPanel_Title() => T();
        public static string Gameplay_LeaveSure() => T();
        public static string Gameplay_Pass() => T();
        public static string Gameplay_Taken() => T();
        public static string Gameplay_Them() => T();
        public static string Gameplay_Tierce() => T();
        public static string Gameplay_Total() => T();
        public static string Gameplay_Us() => T();
        public static string Gameplay_Waiting() => T();

        // The chat phrases of the chat panel, numbered from 1; an unknown number says nothing.
        public static string Gameplay_ChatDialogue(int id)
        {
            // The key is built here and passed to T explicitly, since a bare T() would look up
            // "Gameplay_ChatDialogue". Rows exist for 1 to 6: id 3 gives "Well played!" in
            // English, while 0 or 7 fail ContainsKey and give an empty string instead of the key.
            string key = "Gameplay_ChatDialogue_" + id;
            return texts.ContainsKey(key) ? T(key) : string.Empty;
        }

        // A word said at the table (bazar talk and announcements); a word not in the table is shown as it came.
        public static string Gameplay_TalkString(string word)
        {
            // word must not be null, as ToLowerInvariant is called on it. The key is lowercased,
            // so any casing matches: "CONTRA" becomes Talk_contra and gives "Контра" in Russian.
            // The spellings belot and blot, rebelot and reblot lead to the same texts. A word
            // without a row, such as "Bonus", comes back with its own casing untouched.
            string key = "Talk_" + word.ToLowerInvariant();
            return texts.ContainsKey(key) ? T(key) : word;
        }

        /// <summary>
        /// Names and prices of the game list; the members taking arguments still get their key from
        /// CallerMemberName, because they call T() with no argument inside their own bodies.
        /// </summary>
        public static string Games_Big() => T();
        public static string Games_Bonus() => T();
        public static string Games_Fast() => T();
        public static string Games_FastSoon() => T();
        public static string Games_Fast_Game() => T();
        public static string Games_Fast_Watch() => T();
        public static string Games_Micro() => T();
        public static string Games_Professional() => T();
        public static string Games_Training() => T();
        public static string Games_Training_Cost() => T();
        /// <summary>
        /// Games_Cost(100, 190) in English fills "Bet {0}  Win {1}" to "Bet 100  Win 190". If the
        /// row were missing, T would return the bare key, which has no placeholders, so
        /// string.Format would return it unchanged and drop the numbers.
        /// </summary>
        public static string Games_Cost(int bet, int win) => string.Format(T(), bet, win);
        /// <summary>
        /// One placeholder: Games_Bonus_Cost(50) gives "Bet 50" in English and "Ставка 50" in
        /// Russian.
        /// </summary>
        public static string Games_Bonus_Cost(int bet) => string.Format(T(), bet);
        /// <summary>
        /// Games_UnlockLevel(5) gives "Unlocks at level 5" in English and "Откроется на 5 уровне"
        /// in Russian.
        /// </summary>
        public static string Games_UnlockLevel(int level) => string.Format(T(), level);
        /// <summary>
        /// The arguments fill the template out of order: chips is {0}, endScore {1}, hours {2}.
        /// hours goes through the format 0.#, at most one decimal, so 1.5 shows as 1.5 and 2 as 2;
        /// string.Format uses the device's current culture, so the decimal point may show as a
        /// comma.
        /// </summary>
        public static string Games_Fast_Description(int chips, int endScore, float hours) => string.Format(T(), chips, endScore, hours);
        /// <summary>
        /// timeLeft arrives already formatted and goes in as {0} unchanged; chips fills {1}.
        /// </summary>
        public static string Games_Fast_InGame_Description(string timeLeft, int chips) => string.Format(T(), timeLeft, chips);

        /// <summary>
        /// The guest profile dialogs: the Guest1 rows hold the name form's title, placeholder,
        /// choices and buttons; the Guest2 rows hold the question whether to go on as a guest and
        /// its yes and no.
        /// </summary>
        public static string Guest1_Cancel() => T();
        public static string Guest1_Confirm() => T();
        public static string Guest1_Female() => T();
        public static string Guest1_Male() => T();
        public static string Guest1_Placeholder() => T();
        public static string Guest1_Title() => T();
        public static string Guest1_Warning() => T();
        public static string Guest2_No() => T();
        public static string Guest2_Title() => T();
        public static string Guest2_Yes() => T();

        /// <summary>
        /// Loading screen texts; Loader_Connecting() gives "Подключение..." in Russian.
        /// </summary>
        public static string Loader_Connecting() => T();
        public static string Loader_Loading() => T();

        /// <summary>
        /// Login_ButtonText gives "Play as guest" in English, Login_Or the single word "or".
        /// </summary>
        public static string Login_ButtonText() => T();
        public static string Login_Or() => T();
        public static string Login_Title() => T();

        /// <summary>
        /// Maintenance screen: a title and two lines, each its own row.
        /// </summary>
        public static string Maintenance_Text1() => T();
        public static string Maintenance_Text2() => T();
        public static string Maintenance_Title() => T();

        /// <summary>
        /// Menu texts; Menu_BuyChips_Tab_RedChips and Menu_BuyChips_Tab_GoldChips give "Red chips"
        /// and "Gold chips", and Menu_Wheel_Spin and Menu_Wheel_Stop are separate rows.
        /// </summary>
        public static string Menu_Back() => T();
        public static string Menu_BuyChips_BestSeller() => T();
        public static string Menu_BuyChips_BestValue() => T();
        public static string Menu_BuyChips_Tab_GoldChips() => T();
        public static string Menu_BuyChips_Tab_RedChips() => T();
        public static string Menu_CashGames() => T();
        public static string Menu_FreeChips_Friend() => T();
        public static string Menu_FreeChips_Title() => T();
        public static string Menu_FreeChips_Video() => T();
        public static string Menu_Tournament() => T();
        public static string Menu_Wheel_Spin() => T();
        public static string Menu_Wheel_Stop() => T();
        public static string Menu_Wheel_Title() => T();

        /// <summary>
        /// The not-enough-chips dialog's title and its two buttons; NotEnough_Free gives "Free".
        /// </summary>
        public static string NotEnough_BuyNow() => T();
        public static string NotEnough_Free() => T();
        public static string NotEnough_Title() => T();

        /// <summary>
        /// RateUs_Rated gives the question "Do you like the game? Rate us!", RateUs_Rate and
        /// RateUs_Later the two answers.
        /// </summary>
        public static string RateUs_Later() => T();
        public static string RateUs_Rate() => T();
        public static string RateUs_Rated() => T();

        /// <summary>
        /// The real playing cards form: field labels (Address, City, Country, Email, FullName,
        /// Phone, ZIP), title, buttons and the success and failure messages;
        /// RealCardOffer_CancelButton and RealCardOffer_CancelTitle are different rows.
        /// </summary>
        public static string RealCardOffer_Address() => T();
        public static string RealCardOffer_Bonus() => T();
        public static string RealCardOffer_CancelButton() => T();
        public static string RealCardOffer_CancelTitle() => T();
        public static string RealCardOffer_City() => T();
        public static string RealCardOffer_Country() => T();
        public static string RealCardOffer_Email() => T();
        public static string RealCardOffer_FailTitle() => T();
        public static string RealCardOffer_Fill() => T();
        public static string RealCardOffer_FullName() => T();
        public static string RealCardOffer_No() => T();
        public static string RealCardOffer_Phone() => T();
        public static string RealCardOffer_PlayingCards() => T();
        public static string RealCardOffer_SubmitButton() => T();
        public static string RealCardOffer_SuccessTitle() => T();
        public static string RealCardOffer_Title() => T();
        public static string RealCardOffer_Yes() => T();
        public static string RealCardOffer_ZIP() => T();

        /// <summary>
        /// Settings menu labels; Settings_Language gives "Язык" in Russian.
        /// </summary>
        public static string Settings_Badges() => T();
        public static string Settings_BuyChips() => T();
        public static string Settings_Language() => T();
        public static string Settings_Leave() => T();
        public static string Settings_Logout() => T();
        public static string Settings_Music() => T();
        public static string Settings_Shop() => T();
        public static string Settings_Sound() => T();
        public static string Settings_Support() => T();

        /// <summary>
        /// Tournament texts; Tournament_Place and Tournament_GamePick_Points give lowercase words
        /// ("place", "points"), as their rows hold them, while Tournament_Score gives "Points" with
        /// a capital.
        /// </summary>
        public static string Tournament_About_DescriptionTitle_1() => T();
        public static string Tournament_About_DescriptionTitle_2() => T();
        public static string Tournament_Capot() => T();
        public static string Tournament_EndDate() => T();
        public static string Tournament_Game() => T();
        public static string Tournament_GameList_Play() => T();
        public static string Tournament_GameList_Position() => T();
        public static string Tournament_GameList_Reward() => T();
        public static string Tournament_GameList_Status() => T();
        public static string Tournament_GamePick_Points() => T();
        public static string Tournament_History_History() => T();
        public static string Tournament_History_TitleHistory() => T();
        public static string Tournament_Join_Join() => T();
        public static string Tournament_Join_More() => T();
        public static string Tournament_Mars() => T();
        public static string Tournament_Place() => T();
        public static string Tournament_Score() => T();
        public static string Tournament_Win() => T();
        // The parts of the locked tournament's label: 0 title, 1 and 2 "unlocks" "on", 3 "level" (its number follows).
        public static string Tournament_Unlock(int part) => T("Tournament_Unlock_" + part);

        /// <summary>
        /// The update screen; Update_Title and Update_Update read the same "Update" in English but
        /// differ in Russian (Обновление, Обновить), so each keeps its own row.
        /// </summary>
        public static string Update_Text1() => T();
        public static string Update_Text2() => T();
        public static string Update_Title() => T();
        public static string Update_Update() => T();

        /// <summary>
        /// Profile labels; UserInfo_WinRate() gives "Процент побед" in Russian.
        /// </summary>
        public static string UserInfo_EditName() => T();
        public static string UserInfo_GamesPlayed() => T();
        public static string UserInfo_LeaveRate() => T();
        public static string UserInfo_WinRate() => T();
        public static string UserInfo_Won() => T();

        /// <summary>
        /// VIP texts; VIP_Info_Button and VIP_Required_Button1 hold the same words in each language
        /// but are separate rows, so either can change alone.
        /// </summary>
        public static string VIP_Buy_Flag() => T();
        public static string VIP_Buy_Month() => T();
        public static string VIP_Buy_Week() => T();
        public static string VIP_Buy_Year() => T();
        public static string VIP_EditName_Cancel() => T();
        public static string VIP_EditName_EnterNickname() => T();
        public static string VIP_EditName_Save() => T();
        public static string VIP_Expired_Button() => T();
        public static string VIP_Expired_Text() => T();
        public static string VIP_Info_Button() => T();
        public static string VIP_Info_Flag() => T();
        public static string VIP_Required_Button1() => T();
        public static string VIP_Required_Button2() => T();
        public static string VIP_Required_Text() => T();
        // The VIP benefits, lines 1 to 7 of the VIP info panel.
        public static string VIP_Info_Text(int line) => T("VIP_Info_Text_" + line);

        // The text of the row named key (by default the calling member's name) in the current language.
        private static string T([CallerMemberName] string key = null)
        {
            // A key passed as an argument overrides CallerMemberName; that is how
            // Tournament_Unlock and VIP_Info_Text reach rows whose names end in a number, so
            // Tournament_Unlock(4) or VIP_Info_Text(8), having no row, show "Tournament_Unlock_4"
            // or "VIP_Info_Text_8".
            string[] row;
            // A missing key is shown as its own name instead of throwing. Every row has three
            // entries, one per Language value, so row[(int)language] stays inside the array while
            // language is 0 to 2; T("Menu_Back") with Russian reads index 1, "Назад".
            return texts.TryGetValue(key, out row) ? row[(int)language] : key;
        }

        #endregion

        #region Table

        // Each row: English, Russian, Armenian.
        private static readonly Dictionary<string, string[]> texts = new Dictionary<string, string[]>
        {
            { "Ads_NotAvailable", new[] { "No video is available right now. Please try again later.", "Сейчас нет доступных видео. Попробуйте позже.", "Այս պահին տեսանյութ հասանելի չէ։ Փորձեք ավելի ուշ։" } },
            { "Badges_ViewAll", new[] { "View all", "Смотреть все", "Տեսնել բոլորը" } },
            { "ConnectionLost_Title", new[] { "Connection lost", "Соединение потеряно", "Կապը խզվեց" } },

            { "End_NewBest", new[] { "New best score!", "Новый рекорд!", "Նոր ռեկորդ!" } },
            { "End_Newgame1", new[] { "New game?", "Новая игра?", "Նոր խա՞ղ" } },
            { "End_Newgame2", new[] { "Find a table with new players?", "Найти стол с новыми игроками?", "Գտնե՞լ սեղան նոր խաղացողներով" } },
            { "End_Replay", new[] { "Play again with the same players?", "Сыграть ещё раз с теми же игроками?", "Խաղա՞լ կրկին նույն խաղացողների հետ" } },
            { "End_Share", new[] { "Share", "Поделиться", "Կիսվել" } },

            { "Exit_Text1", new[] { "Do you want to quit the game?", "Вы хотите выйти из игры?", "Ցանկանու՞մ եք դուրս գալ խաղից" } },
            { "Exit_Text2", new[] { "Come back soon for your free chips!", "Возвращайтесь скорее за бесплатными фишками!", "Վերադարձեք շուտով՝ անվճար չիպերի համար։" } },

            { "Flag_Congrats", new[] { "Congratulations!", "Поздравляем!", "Շնորհավորում ենք!" } },
            { "Flag_YouLost", new[] { "You lost", "Вы проиграли", "Դուք պարտվեցիք" } },
            { "Flag_YouWon", new[] { "You won!", "Вы выиграли!", "Դուք հաղթեցիք!" } },

            { "Gameplay_4x", new[] { "4x", "Каре", "4 հատ" } },
            { "Gameplay_Announce", new[] { "Announce", "Объявить", "Հայտարարել" } },
            { "Gameplay_Blot", new[] { "Blot", "Блот", "Բլոտ" } },
            { "Gameplay_CancelAnnounce", new[] { "Don't announce", "Не объявлять", "Չհայտարարել" } },
            { "Gameplay_ChatPanel_Dialogues_Title", new[] { "Phrases", "Фразы", "Արտահայտություններ" } },
            { "Gameplay_ChatPanel_Emojies_Title", new[] { "Emojis", "Смайлы", "Էմոջիներ" } },
            { "Gameplay_GiftPanel_Buy", new[] { "Buy", "Купить", "Գնել" } },
            { "Gameplay_GiftPanel_Title", new[] { "Gifts", "Подарки", "Նվերներ" } },
            { "Gameplay_LeaveSure", new[] { "Are you sure you want to leave the game?", "Вы уверены, что хотите покинуть игру?", "Վստա՞հ եք, որ ուզում եք լքել խաղը" } },
            { "Gameplay_Pass", new[] { "Pass", "Пас", "Պաս" } },
            { "Gameplay_Taken", new[] { "Taken", "Взятки", "Վերցված" } },
            { "Gameplay_Them", new[] { "Them", "Они", "Նրանք" } },
            { "Gameplay_Tierce", new[] { "Tierce", "Терц", "Տերց" } },
            { "Gameplay_Total", new[] { "Total", "Итого", "Ընդամենը" } },
            { "Gameplay_Us", new[] { "Us", "Мы", "Մենք" } },
            { "Gameplay_Waiting", new[] { "Waiting for players...", "Ожидание игроков...", "Սպասում ենք խաղացողներին..." } },

            { "Gameplay_ChatDialogue_1", new[] { "Hello!", "Привет!", "Բարև!" } },
            { "Gameplay_ChatDialogue_2", new[] { "Good luck!", "Удачи!", "Հաջողություն!" } },
            { "Gameplay_ChatDialogue_3", new[] { "Well played!", "Отличный ход!", "Լավ խաղացիր!" } },
            { "Gameplay_ChatDialogue_4", new[] { "Thank you!", "Спасибо!", "Շնորհակալություն!" } },
            { "Gameplay_ChatDialogue_5", new[] { "Hurry up, please!", "Поторопитесь!", "Արագացրու, խնդրում եմ!" } },
            { "Gameplay_ChatDialogue_6", new[] { "Good game!", "Хорошая игра!", "Լավ խաղ էր!" } },

            { "Talk_pass", new[] { "Pass", "Пас", "Պաս" } },
            { "Talk_contra", new[] { "Contra", "Контра", "Կոնտրա" } },
            { "Talk_recontra", new[] { "Recontra", "Реконтра", "Ռեկոնտրա" } },
            { "Talk_blot", new[] { "Blot", "Блот", "Բլոտ" } },
            { "Talk_reblot", new[] { "Reblot", "Реблот", "Ռեբլոտ" } },
            { "Talk_belot", new[] { "Blot", "Блот", "Բլոտ" } },
            { "Talk_rebelot", new[] { "Reblot", "Реблот", "Ռեբլոտ" } },
            { "Talk_tierce", new[] { "Tierce", "Терц", "Տերց" } },
            { "Talk_capot", new[] { "Capot", "Капот", "Կապուտ" } },

            { "Games_Big", new[] { "Big", "Большая", "Մեծ" } },
            { "Games_Bonus", new[] { "Bonus", "Бонус", "Բոնուս" } },
            { "Games_Bonus_Cost", new[] { "Bet {0}", "Ставка {0}", "Խաղադրույք {0}" } },
            { "Games_Cost", new[] { "Bet {0}  Win {1}", "Ставка {0}  Выигрыш {1}", "Խաղադրույք {0}  Շահում {1}" } },
            { "Games_Fast", new[] { "Fast", "Быстрая", "Արագ" } },
            { "Games_FastSoon", new[] { "Coming soon", "Скоро", "Շուտով" } },
            { "Games_Fast_Description", new[] { "A quick game up to {1} points. Entry {0} chips. Watch a video to play: one video every {2:0.#} h.", "Быстрая игра до {1} очков. Вход {0} фишек. Посмотрите видео, чтобы сыграть: одно видео раз в {2:0.#} ч.", "Արագ խաղ մինչև {1} միավոր։ Մուտքը՝ {0} չիպ։ Խաղալու համար դիտեք տեսանյութ՝ ամեն {2:0.#} ժամը մեկ անգամ։" } },
            { "Games_Fast_Game", new[] { "Fast game", "Быстрая игра", "Արագ խաղ" } },
            { "Games_Fast_InGame_Description", new[] { "Next fast game in {0}. Entry {1} chips.", "Следующая быстрая игра через {0}. Вход {1} фишек.", "Հաջորդ արագ խաղը՝ {0} հետո։ Մուտքը՝ {1} չիպ։" } },
            { "Games_Fast_Watch", new[] { "Watch video", "Смотреть видео", "Դիտել տեսանյութը" } },
            { "Games_Micro", new[] { "Micro", "Микро", "Միկրո" } },
            { "Games_Professional", new[] { "Professional", "Профи", "Պրոֆեսիոնալ" } },
            { "Games_Training", new[] { "Training", "Тренировка", "Մարզում" } },
            { "Games_Training_Cost", new[] { "Free", "Бесплатно", "Անվճար" } },
            { "Games_UnlockLevel", new[] { "Unlocks at level {0}", "Откроется на {0} уровне", "Հասանելի է {0} մակարդակից" } },

            { "Guest1_Cancel", new[] { "Cancel", "Отмена", "Չեղարկել" } },
            { "Guest1_Confirm", new[] { "Confirm", "Подтвердить", "Հաստատել" } },
            { "Guest1_Female", new[] { "Female", "Женский", "Իգական" } },
            { "Guest1_Male", new[] { "Male", "Мужской", "Արական" } },
            { "Guest1_Placeholder", new[] { "Enter your name", "Введите имя", "Մուտքագրեք անունը" } },
            { "Guest1_Title", new[] { "Guest profile", "Профиль гостя", "Հյուրի պրոֆիլ" } },
            { "Guest1_Warning", new[] { "A guest's progress is kept on this device only.", "Прогресс гостя сохраняется только на этом устройстве.", "Հյուրի առաջընթացը պահպանվում է միայն այս սարքում։" } },
            { "Guest2_No", new[] { "No", "Нет", "Ոչ" } },
            { "Guest2_Title", new[] { "Continue as a guest?", "Продолжить как гость?", "Շարունակե՞լ որպես հյուր" } },
            { "Guest2_Yes", new[] { "Yes", "Да", "Այո" } },

            { "Loader_Connecting", new[] { "Connecting...", "Подключение...", "Միացում..." } },
            { "Loader_Loading", new[] { "Loading...", "Загрузка...", "Բեռնում..." } },

            { "Login_ButtonText", new[] { "Play as guest", "Играть как гость", "Խաղալ որպես հյուր" } },
            { "Login_Or", new[] { "or", "или", "կամ" } },
            { "Login_Title", new[] { "Log in", "Вход", "Մուտք" } },

            { "Maintenance_Text1", new[] { "The game is being updated.", "Игра обновляется.", "Խաղը թարմացվում է։" } },
            { "Maintenance_Text2", new[] { "Please come back a little later.", "Пожалуйста, зайдите чуть позже.", "Խնդրում ենք վերադառնալ մի փոքր ուշ։" } },
            { "Maintenance_Title", new[] { "Maintenance", "Технические работы", "Տեխնիկական աշխատանքներ" } },

            { "Menu_Back", new[] { "Back", "Назад", "Հետ" } },
            { "Menu_BuyChips_BestSeller", new[] { "Best seller", "Хит продаж", "Ամենավաճառվող" } },
            { "Menu_BuyChips_BestValue", new[] { "Best value", "Самое выгодное", "Ամենաշահավետ" } },
            { "Menu_BuyChips_Tab_GoldChips", new[] { "Gold chips", "Золотые фишки", "Ոսկե չիպեր" } },
            { "Menu_BuyChips_Tab_RedChips", new[] { "Red chips", "Красные фишки", "Կարմիր չիպեր" } },
            { "Menu_CashGames", new[] { "Cash games", "Игры на фишки", "Խաղեր չիպերով" } },
            { "Menu_FreeChips_Friend", new[] { "Invite a friend", "Пригласить друга", "Հրավիրել ընկերոջը" } },
            { "Menu_FreeChips_Title", new[] { "Free chips", "Бесплатные фишки", "Անվճար չիպեր" } },
            { "Menu_FreeChips_Video", new[] { "Watch a video", "Посмотреть видео", "Դիտել տեսանյութ" } },
            { "Menu_Tournament", new[] { "Tournament", "Турнир", "Մրցաշար" } },
            { "Menu_Wheel_Spin", new[] { "Spin", "Крутить", "Պտտել" } },
            { "Menu_Wheel_Stop", new[] { "Stop", "Стоп", "Կանգնեցնել" } },
            { "Menu_Wheel_Title", new[] { "Wheel of fortune", "Колесо фортуны", "Բախտի անիվ" } },

            { "NotEnough_BuyNow", new[] { "Buy now", "Купить сейчас", "Գնել հիմա" } },
            { "NotEnough_Free", new[] { "Free", "Бесплатно", "Անվճար" } },
            { "NotEnough_Title", new[] { "Not enough chips", "Недостаточно фишек", "Չիպերը բավարար չեն" } },

            { "RateUs_Later", new[] { "Later", "Позже", "Ավելի ուշ" } },
            { "RateUs_Rate", new[] { "Rate", "Оценить", "Գնահատել" } },
            { "RateUs_Rated", new[] { "Do you like the game? Rate us!", "Нравится игра? Оцените нас!", "Հավանու՞մ եք խաղը։ Գնահատեք մեզ։" } },

            { "RealCardOffer_Address", new[] { "Address", "Адрес", "Հասցե" } },
            { "RealCardOffer_Bonus", new[] { "Bonus", "Бонус", "Բոնուս" } },
            { "RealCardOffer_CancelButton", new[] { "Cancel", "Отмена", "Չեղարկել" } },
            { "RealCardOffer_CancelTitle", new[] { "Are you sure you don't want your playing cards?", "Вы уверены, что отказываетесь от карт?", "Վստա՞հ եք, որ հրաժարվում եք խաղաքարտերից" } },
            { "RealCardOffer_City", new[] { "City", "Город", "Քաղաք" } },
            { "RealCardOffer_Country", new[] { "Country", "Страна", "Երկիր" } },
            { "RealCardOffer_Email", new[] { "Email", "Эл. почта", "Էլ. փոստ" } },
            { "RealCardOffer_FailTitle", new[] { "Something went wrong. Please try again.", "Что-то пошло не так. Попробуйте ещё раз.", "Ինչ-որ բան այն չէ։ Փորձեք կրկին։" } },
            { "RealCardOffer_Fill", new[] { "Fill in the form to get your real playing cards", "Заполните форму, чтобы получить настоящие карты", "Լրացրեք ձևը՝ իսկական խաղաքարտեր ստանալու համար" } },
            { "RealCardOffer_FullName", new[] { "Full name", "Имя и фамилия", "Անուն ազգանուն" } },
            { "RealCardOffer_No", new[] { "No", "Нет", "Ոչ" } },
            { "RealCardOffer_Phone", new[] { "Phone", "Телефон", "Հեռախոս" } },
            { "RealCardOffer_PlayingCards", new[] { "Real playing cards", "Настоящие карты", "Իսկական խաղաքարտեր" } },
            { "RealCardOffer_SubmitButton", new[] { "Submit", "Отправить", "Ուղարկել" } },
            { "RealCardOffer_SuccessTitle", new[] { "Thank you! Your playing cards will be sent soon.", "Спасибо! Ваши карты скоро будут отправлены.", "Շնորհակալություն։ Ձեր խաղաքարտերը շուտով կուղարկվեն։" } },
            { "RealCardOffer_Title", new[] { "Real playing cards as a gift", "Настоящие карты в подарок", "Իսկական խաղաքարտեր նվեր" } },
            { "RealCardOffer_Yes", new[] { "Yes", "Да", "Այո" } },
            { "RealCardOffer_ZIP", new[] { "ZIP code", "Индекс", "Փոստային ինդեքս" } },

            { "Settings_Badges", new[] { "Badges", "Значки", "Կրծքանշաններ" } },
            { "Settings_BuyChips", new[] { "Buy chips", "Купить фишки", "Գնել չիպեր" } },
            { "Settings_Language", new[] { "Language", "Язык", "Լեզու" } },
            { "Settings_Leave", new[] { "Leave game", "Покинуть игру", "Լքել խաղը" } },
            { "Settings_Logout", new[] { "Log out", "Выйти", "Դուրս գալ" } },
            { "Settings_Music", new[] { "Music", "Музыка", "Երաժշտություն" } },
            { "Settings_Shop", new[] { "Shop", "Магазин", "Խանութ" } },
            { "Settings_Sound", new[] { "Sound", "Звук", "Ձայն" } },
            { "Settings_Support", new[] { "Support", "Поддержка", "Աջակցություն" } },

            { "Tournament_About_DescriptionTitle_1", new[] { "How to play", "Как играть", "Ինչպես խաղալ" } },
            { "Tournament_About_DescriptionTitle_2", new[] { "Points", "Очки", "Միավորներ" } },
            { "Tournament_Capot", new[] { "Capot", "Капот", "Կապուտ" } },
            { "Tournament_EndDate", new[] { "Ends in", "До конца", "Ավարտին մնաց" } },
            { "Tournament_Game", new[] { "Game", "Игра", "Խաղ" } },
            { "Tournament_GameList_Play", new[] { "Play", "Играть", "Խաղալ" } },
            { "Tournament_GameList_Position", new[] { "Position", "Место", "Տեղ" } },
            { "Tournament_GameList_Reward", new[] { "Reward", "Награда", "Պարգև" } },
            { "Tournament_GameList_Status", new[] { "Status", "Статус", "Կարգավիճակ" } },
            { "Tournament_GamePick_Points", new[] { "points", "очков", "միավոր" } },
            { "Tournament_History_History", new[] { "History", "История", "Պատմություն" } },
            { "Tournament_History_TitleHistory", new[] { "Tournament history", "История турниров", "Մրցաշարերի պատմություն" } },
            { "Tournament_Join_Join", new[] { "Join", "Участвовать", "Միանալ" } },
            { "Tournament_Join_More", new[] { "More", "Подробнее", "Մանրամասն" } },
            { "Tournament_Mars", new[] { "Mars", "Марс", "Մարս" } },
            { "Tournament_Place", new[] { "place", "место", "տեղ" } },
            { "Tournament_Score", new[] { "Points", "Очки", "Միավոր" } },
            { "Tournament_Win", new[] { "Win", "Победа", "Հաղթանակ" } },
            { "Tournament_Unlock_0", new[] { "Tournament", "Турнир", "Մրցաշար" } },
            { "Tournament_Unlock_1", new[] { "Unlocks", "Откроется", "Կբացվի" } },
            { "Tournament_Unlock_2", new[] { "on", "на", "" } },
            { "Tournament_Unlock_3", new[] { "level", "уровне", "մակարդակ" } },

            { "Update_Text1", new[] { "A new version of the game is available.", "Доступна новая версия игры.", "Հասանելի է խաղի նոր տարբերակը։" } },
            { "Update_Text2", new[] { "Update to keep playing.", "Обновите, чтобы продолжить игру.", "Թարմացրեք՝ խաղը շարունակելու համար։" } },
            { "Update_Title", new[] { "Update", "Обновление", "Թարմացում" } },
            { "Update_Update", new[] { "Update", "Обновить", "Թարմացնել" } },

            { "UserInfo_EditName", new[] { "Edit name", "Изменить имя", "Փոխել անունը" } },
            { "UserInfo_GamesPlayed", new[] { "Games played", "Сыграно игр", "Խաղացած խաղեր" } },
            { "UserInfo_LeaveRate", new[] { "Leave rate", "Процент уходов", "Լքումների տոկոս" } },
            { "UserInfo_WinRate", new[] { "Win rate", "Процент побед", "Հաղթանակների տոկոս" } },
            { "UserInfo_Won", new[] { "Won", "Побед", "Հաղթանակներ" } },

            { "VIP_Buy_Flag", new[] { "Become VIP", "Стать VIP", "Դառնալ VIP" } },
            { "VIP_Buy_Month", new[] { "1 month", "1 месяц", "1 ամիս" } },
            { "VIP_Buy_Week", new[] { "1 week", "1 неделя", "1 շաբաթ" } },
            { "VIP_Buy_Year", new[] { "1 year", "1 год", "1 տարի" } },
            { "VIP_EditName_Cancel", new[] { "Cancel", "Отмена", "Չեղարկել" } },
            { "VIP_EditName_EnterNickname", new[] { "Enter a nickname", "Введите никнейм", "Մուտքագրեք մականունը" } },
            { "VIP_EditName_Save", new[] { "Save", "Сохранить", "Պահպանել" } },
            { "VIP_Expired_Button", new[] { "Renew", "Продлить", "Երկարաձգել" } },
            { "VIP_Expired_Text", new[] { "Your VIP status has expired.", "Срок вашего VIP-статуса истёк.", "Ձեր VIP կարգավիճակի ժամկետը լրացել է։" } },
            { "VIP_Info_Button", new[] { "Get VIP", "Получить VIP", "Ստանալ VIP" } },
            { "VIP_Info_Flag", new[] { "VIP benefits", "Преимущества VIP", "VIP առավելություններ" } },
            { "VIP_Info_Text_1", new[] { "VIP frame on your avatar", "VIP-рамка на аватаре", "VIP շրջանակ ձեր նկարի շուրջ" } },
            { "VIP_Info_Text_2", new[] { "Your name in VIP colour", "Имя в цвете VIP", "Ձեր անունը VIP գույնով" } },
            { "VIP_Info_Text_3", new[] { "Chat phrases at the table", "Фразы в чате за столом", "Արտահայտություններ սեղանի զրույցում" } },
            { "VIP_Info_Text_4", new[] { "Emojis at the table", "Смайлы за столом", "Էմոջիներ սեղանի շուրջ" } },
            { "VIP_Info_Text_5", new[] { "Exclusive VIP gifts", "Эксклюзивные VIP-подарки", "Բացառիկ VIP նվերներ" } },
            { "VIP_Info_Text_6", new[] { "Change your nickname", "Смена никнейма", "Մականվան փոփոխություն" } },
            { "VIP_Info_Text_7", new[] { "Bonus chips and real playing cards", "Бонусные фишки и настоящие карты", "Բոնուսային չիպեր և իսկական խաղաքարտեր" } },
            { "VIP_Required_Button1", new[] { "Get VIP", "Получить VIP", "Ստանալ VIP" } },
            { "VIP_Required_Button2", new[] { "Later", "Позже", "Ավելի ուշ" } },
            { "VIP_Required_Text", new[] { "This is for VIP players only.", "Это доступно только VIP-игрокам.", "Սա հասանելի է միայն VIP խաղացողներին։" } },
        };

        #endregion
    }
}
