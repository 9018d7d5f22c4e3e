/*
 * Builds the Main scene's sign-in and menu hierarchy in code. BuildMenu creates a FrontEndManager
 * root and a MenuManager under the canvas, then goes through MenuManager's named fields, placing
 * each object under the screen it belongs to and attaching localization components to the labels
 * they own. BuildCashGames and BuildPopUps run from inside BuildMenu and read objects that
 * BuildMenu has already placed or set, so the order of its steps matters. The static fields keep
 * the built menu, popups and panels for the rest of the partial Scenes class.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeLix;

namespace Player
{
    // The Main scene's sign-in and menus: FrontEndManager, the login screen, the guest form and its confirmation,
    // the loading, the main menu with its upper panel (name, chips, level), the game pick and cash games list,
    // the player's card and badges, and the common popups (waiting, exit, not enough chips, maintenance, VIP).
    public static partial class Scenes
    {
        // What the other areas build into or point at.
        private static MenuManager menu;
        /// <summary>
        /// Set by BuildPopUps; it stays unset until BuildMenu has reached that call.
        /// </summary>
        private static PopUps popUps;
        private static Transform mainRect, submenu1, submenu2, upperPanel, gameplayRect;

        private static void BuildMenu()
        {
            // FrontEndManager is made with Root, not Add, so it does not go under the canvas the
            // way the menu does.
            One(Root<FrontEndManager>("FrontEndManager"));
            // Every other step reads fields of this MenuManager, so it has to be created first.
            menu = One(Add<MenuManager>(canvas, "Menu"));
            Transform menuRoot = menu.transform;

            // Login: the Facebook, OK and guest buttons.
            Transform login = Move(menu, "loginRect", menuRoot);
            Localization_Login loginTexts = Add<Localization_Login>(login, "loginTexts");
            Move(menu, "loginFBButton", login);
            Move(menu, "loginOKButton", login);
            // The Transform that Move returns for the guest button becomes the parent of its
            // label, so the text travels with the button.
            Move(loginTexts, "txt_button", Move(menu, "loginGuestButton", login));

            // The guest form: name, male or female, submit or cancel; then "continue as a guest?" yes or no.
            Transform guest = Move(menu, "guestRect", menuRoot);
            Localization_Guest1 guestTexts = Add<Localization_Guest1>(guest, "guestTexts");
            Move(guestTexts, "txt_placeholder", Move(menu, "guestNameInput", guest));
            // The male toggle is fetched from its field before it is moved. The female one is
            // created under guest and then moved into the group at 39, with local values kept.
            Toggle male = Get<Toggle>(menu, "guestMaleToggle");
            Toggle female = Add<Toggle>(guest, "guestFemaleToggle");
            ToggleGroup gender = Add<ToggleGroup>(guest, "gender");
            Move(menu, "guestMaleToggle", gender.transform);
            female.transform.SetParent(gender.transform, false);
            // Male is switched on before either toggle joins the group, so the group starts with
            // exactly one toggle on (male) and female off.
            male.isOn = true;
            male.group = gender;
            female.group = gender;
            Move(guestTexts, "txt_male", male.transform);
            Move(guestTexts, "txt_female", female.transform);
            Move(guestTexts, "txt_submit", Move(menu, "submitGuestButton", guest));
            Move(guestTexts, "txt_cancel", Move(menu, "cancelGuestButton", guest));

            Transform guest2 = Move(menu, "guest2Rect", menuRoot);
            Localization_Guest2 guest2Texts = Add<Localization_Guest2>(guest2, "guest2Texts");
            Move(guest2Texts, "txt_yes", Move(menu, "guest2YesButton", guest2));
            Move(guest2Texts, "txt_no", Move(menu, "guest2NoButton", guest2));

            // The main menu: its canvas, the upper panel, and two submenus (the menu elements; the wheel).
            mainRect = Move(menu, "mainRect", menuRoot);
            // A nested Canvas on mainRect, and another on the upper panel at 57, lets each be
            // redrawn apart from the root canvas. MenuManager receives both through Set.
            Set(menu, "mainMenuCanvas", mainRect.gameObject.AddComponent<Canvas>());
            upperPanel = Move(menu, "upperPanelRect", mainRect);
            Set(menu, "upperPanelCanvas", upperPanel.gameObject.AddComponent<Canvas>());
            Add<Localization_UpperPanel>(upperPanel, "upperPanelTexts");
            foreach (string field in new[] { "usernameText", "redChipsText", "yellowChipsText", "greenChipsText", "avatarButton", "settingsButton",
                "upperPanelBuyRedChipsButton", "upperPanelBuyGoldChipsButton", "upperPanelBuyChips2Button", "upperPanelVIPButton", "upperPanelFreeChipsButton" })
            {
                // Each name here is a MenuManager field, and each object goes straight under the
                // upper panel.
                Move(menu, field, upperPanel);
            }
            // The avatar, level and experience, simple or VIP: the VIP ones show for a VIP player.
            Transform avatarSimple = Move(menu, "avatarSimpleGameobject", upperPanel);
            Transform avatarVIP = Move(menu, "avatarVIPGameobject", upperPanel);
            // Each pattern is filled twice. For example, "level{0}Text" gives "levelSimpleText",
            // placed under avatarSimple, and "levelVIPText", placed under avatarVIP. So each
            // holder gets its own image, level and slider.
            foreach (string part in new[] { "avatar{0}Image", "level{0}Text", "experience{0}Slider" })
            {
                Move(menu, string.Format(part, "Simple"), avatarSimple);
                Move(menu, string.Format(part, "VIP"), avatarVIP);
            }
            // The simple avatar is the one shown until something switches the VIP holder on.
            avatarVIP.gameObject.SetActive(false);
            Set(menu, "simpleColor", Color.white);
            // BuildPopUps reads this colour back from the menu at 215, so it must be set before
            // that call.
            Set(menu, "vipColor", new Color(1f, 0.8f, 0.2f, 1f));

            submenu1 = Move(menu, "submenu1Rect", mainRect);
            // Each submenu gets a CanvasGroup, which MenuManager receives so it can fade or block
            // that whole submenu.
            Set(menu, "submenu1CanvasGroup", submenu1.gameObject.AddComponent<CanvasGroup>());
            submenu2 = Move(menu, "submenu2Rect", mainRect);
            Set(menu, "submenu2CanvasGroup", submenu2.gameObject.AddComponent<CanvasGroup>());

            // The menu elements that SwitchMenuElement moves in and out; the game pick shows first.
            Transform gamePick = Move(menu, "gamePickRect", submenu1);
            Localization_GamePick gamePickTexts = Add<Localization_GamePick>(gamePick, "gamePickTexts");
            Move(gamePickTexts, "txt_cashgames", Move(menu, "toCashGamesButton", gamePick));
            Move(gamePickTexts, "txt_tournament", Move(menu, "toTournamentButton", gamePick));
            Localization_SubMenu backTexts = Add<Localization_SubMenu>(submenu1, "backTexts");
            // These arrays have one slot per entry in elements. If an element is added without
            // enlarging them, the loop throws at index 5.
            Button[] backButtons = new Button[5];
            Text[] backLabels = new Text[5];
            string[] elements = { "cashGamesRect", "tournamentRect", "freeChipsRect", "buyChipsRect", "badgesRect" };
            for (int i = 0; i < elements.Length; i++)
            {
                Transform element = Move(menu, elements[i], submenu1);
                // Each element starts 1400 units below its parent and inactive. The back button
                // and label made here are collected by index, so backButtons[i] belongs to
                // elements[i].
                element.localPosition = new Vector3(0f, -1400f, 0f);
                backButtons[i] = Add<Button>(element, "backButton");
                backLabels[i] = Add<Text>(backButtons[i].transform, "backText");
                element.gameObject.SetActive(false);
            }
            // The same five back buttons go to MenuManager, and their labels go to the submenu's
            // localization as "back".
            Set(menu, "toGamePickButtons", backButtons);
            Set(backTexts, "back", backLabels);
            // Looked up again through its field after the loop has moved it under submenu1.
            BuildCashGames(Get<RectTransform>(menu, "cashGamesRect"));

            // The badges list fills at sign-in, while its element is hidden: its keeper sits beside the elements.
            Badges badgeList = One(Add<Badges>(submenu1, "Badges"));
            // The inner Move places the list's content inside badgesRect, and the template goes
            // under that content.
            Move(badgeList, "badgeTemplate", Move(badgeList, "content", Get<RectTransform>(menu, "badgesRect")));

            Move(menu, "wheelMenuButton", submenu1);
            Move(menu, "tournamentHistoryButton", Get<RectTransform>(menu, "tournamentRect"));
            Move(menu, "tournamentScrollerGameobject", Get<RectTransform>(menu, "tournamentRect"));
            Move(menu, "tournamentUnlockGameobject", Get<RectTransform>(menu, "tournamentRect"));

            // The festivals banner on the main menu; the badge won popup and the player's card over it.
            FestivalsManager festivals = One(Add<FestivalsManager>(mainRect, "Festivals"));
            Move(festivals, "festivalsText", Move(festivals, "bannerGameobject", festivals.transform));
            BadgePopupManager badgePopup = One(Add<BadgePopupManager>(mainRect, "BadgePopup"));
            Transform badgePopupPanel = Move(badgePopup, "popupGameobject", badgePopup.transform);
            foreach (string field in new[] { "badgeNameText", "levelText", "viewAllButton", "closeButton" })
            {
                Move(badgePopup, field, badgePopupPanel);
            }
            Localization_BadgeLevelUp badgeTexts = Add<Localization_BadgeLevelUp>(badgePopupPanel, "badgeTexts");
            Move(badgeTexts, "viewAllText", Get<Button>(badgePopup, "viewAllButton").transform);

            // Fetched before it is moved, then given to One. It is hidden at 126 once its texts
            // are attached.
            UserInfoPanel userInfo = One(Get<UserInfoPanel>(menu, "userInfoPanel"));
            Move(menu, "userInfoPanel", menuRoot);
            Add<Localization_UserInfo>(userInfo.transform, "userInfoTexts");
            userInfo.gameObject.SetActive(false);

            // The table's panel, under its own canvas, off screen and hidden while the menus show.
            gameplayRect = Move(menu, "gameplayRect", menuRoot);
            // The table panel sits far outside the view at (4000, 4000), and its canvas is
            // disabled. Both together keep it from drawing over the menus.
            gameplayRect.localPosition = new Vector3(4000f, 4000f, 0f);
            Canvas gameplayCanvas = gameplayRect.gameObject.AddComponent<Canvas>();
            gameplayCanvas.enabled = false;
            Set(menu, "gameplayCanvas", gameplayCanvas);

            // The loading shown while signing in.
            LoginLoading loading = One(Add<LoginLoading>(menuRoot, "LoginLoading"));
            // Nested: the slider is moved under the loading object, and the loading label is moved
            // under the slider.
            Move(Add<Localization_Loading>(loading.transform, "loadingTexts"), "txt_loading", Move(loading, "loadSlider", loading.transform));

            // Must follow the avatar, name and colour steps above, because BuildPopUps copies
            // those values from the menu.
            BuildPopUps();

            // The white fade between the menus and the table, over everything.
            Move(menu, "screenFadeImage", menuRoot).GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 0f);
        }

        // The cash games: one card a game in an endless horizontal list, each with its lock sign.
        private static void BuildCashGames(Transform cashGames)
        {
            // The cash games localization is also handed to MenuManager, so the menu can reach the
            // card texts.
            Localization_CashGames texts = Add<Localization_CashGames>(cashGames, "cashGamesTexts");
            Set(menu, "cashGameLocalization", texts);
            ScrollRect scrollView = Add<ScrollRect>(cashGames, "scrollView");
            ScrollerFocus focus = scrollView.gameObject.AddComponent<ScrollerFocus>();
            // The InfiniteScroll is taken from the ScrollerFocus's field, not created. Both then
            // share the new ScrollRect.
            InfiniteScroll list = One(Get<InfiniteScroll>(focus, "infiniteScrollRect"));
            Set(focus, "scrollView", scrollView);
            Set(list, "scrollView", scrollView);
            RectTransform content = scrollView.content;

            // games and buttons are parallel by index: "micro" pairs with "microGameButton". Their
            // lengths must match, since buttons is indexed by the games loop.
            string[] games = { "fast", "micro", "big", "training", "professional", "bonus" };
            string[] buttons = { "fastGameButton", "microGameButton", "bigGameButton", "trainGameButton", "professionalGameButton", "bonusGameButton" };
            var cards = new InfiniteScroll.GameCard[games.Length];
            for (int i = 0; i < games.Length; i++)
            {
                Transform card = Move(menu, buttons[i], content);
                // A plain inactive child named "lock" on each card, referenced by the card's
                // GameCard and found by path at 172–174.
                GameObject locked = new GameObject("lock");
                locked.transform.SetParent(card, false);
                locked.SetActive(false);
                // Each card gets its own name and cost labels, named by the game. For example, i =
                // 2 moves "txt_name_big" and "txt_cost_big" onto bigGameButton.
                Move(texts, "txt_name_" + games[i], card);
                Move(texts, "txt_cost_" + games[i], card);
                cards[i] = new InfiniteScroll.GameCard { gameName = games[i], button = card.GetComponent<Button>(), lockGameobject = locked };
            }
            // The cards array goes to the list in the order of games.
            Set(list, "cards", cards);
            // Found by name under content. This relies on each card object keeping its field's
            // name and its lock child being named "lock". The fast card's "soon" label sits on the
            // card itself, while the level labels sit on the locks.
            Move(texts, "txt_soon_fast", content.Find("fastGameButton"));
            Move(texts, "txt_lvl_big", content.Find("bigGameButton/lock"));
            Move(texts, "txt_lvl_professional", content.Find("professionalGameButton/lock"));
            Move(texts, "txt_lvl_bonus", content.Find("bonusGameButton/lock"));
        }

        // The common popups, closed until the game opens them.
        private static void BuildPopUps()
        {
            // The PopUps object is created under the canvas, next to the menu and not inside it.
            popUps = One(Add<PopUps>(canvas, "PopUps"));
            Transform root = popUps.transform;

            Transform waiting = Move(popUps, "waitingGameobject", root);
            Add<Localization_Connecting>(waiting, "connectingTexts");

            Transform exit = Move(popUps, "exitGameobject", root);
            ExitPopUp exitPopUp = exit.gameObject.AddComponent<ExitPopUp>();
            Localization_ExitPopUp exitTexts = Add<Localization_ExitPopUp>(exit, "exitTexts");
            // The yes and no buttons are fields of ExitPopUp, added at 187, while their labels
            // come from the exit localization.
            Move(exitTexts, "txt_yes", Move(exitPopUp, "buttonYes", exit));
            Move(exitTexts, "txt_no", Move(exitPopUp, "buttonNo", exit));

            Transform notEnough = Move(popUps, "notEnoughGameobject", root);
            Localization_NotEnough notEnoughTexts = Add<Localization_NotEnough>(notEnough, "notEnoughTexts");
            Move(notEnoughTexts, "txt_buy", Move(popUps, "buyChipsButton", notEnough));
            Move(notEnoughTexts, "txt_free", Move(popUps, "freeChipsButton", notEnough));
            Move(popUps, "exitNotEnoughButton", notEnough);

            // Each popup that has only a text block gets its localization added straight to the
            // moved object.
            Add<Localization_Maintenance>(Move(popUps, "maintenanceGameobject", root), "maintenanceTexts");
            Add<Localization_LostConnection>(Move(popUps, "lostConnectionGameobject", root), "lostConnectionTexts");
            Add<Localization_VIP_Required>(Move(popUps, "vipRequiredGameobject", root), "vipRequiredTexts");
            Add<Localization_VIP_Expired>(Move(popUps, "vipExpiredGameobject", root), "vipExpiredTexts");
            Add<Localization_VIP_Info>(Move(popUps, "vipInfoGameobject", root), "vipInfoTexts");
            Add<Localization_VIP_Buy>(Move(popUps, "vipBuyGameobject", root), "vipBuyTexts");
            Add<Localization_VIP_EditName>(Move(popUps, "vipEditNameGameobject", root), "vipEditNameTexts");
            // This list has to name every popup moved above, or that popup starts open.
            foreach (string popup in new[] { "waitingGameobject", "exitGameobject", "notEnoughGameobject", "maintenanceGameobject",
                "lostConnectionGameobject", "vipRequiredGameobject", "vipExpiredGameobject", "vipInfoGameobject", "vipBuyGameobject", "vipEditNameGameobject" })
            {
                Hide(Get<GameObject>(popUps, popup));
            }

            // A VIP purchase changes the upper panel's avatar and name.
            Set(popUps, "avatarVIPGameobject", Get<GameObject>(menu, "avatarVIPGameobject"));
            Set(popUps, "avatarSimpleGameobject", Get<GameObject>(menu, "avatarSimpleGameobject"));
            Set(popUps, "usernameText", Get<Text>(menu, "usernameText"));
            Set(popUps, "vipColor", Get<Color>(menu, "vipColor"));

            // NoAdsPopup is a child of the popups' root and is hidden separately, since it is not
            // one of the fields in the list above.
            NoAdsPopup noAds = One(Add<NoAdsPopup>(root, "NoAdsPopup"));
            Add<Localization_NoAdsAvailable>(noAds.transform, "noAdsTexts");
            Hide(noAds);
        }
    }
}
