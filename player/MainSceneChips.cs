/*
 * Builds the Main scene's chips and rewards UI at startup by adding components and objects and
 * filling their fields through helper calls that name each field as a string. BuildChips is the
 * entry point: it sets up the store, free chips, the fast game popup, the add-resources, level-up,
 * gold chips and offers popups. On the way it calls BuildShop, BuildWheel, BuildRealCardForm and
 * BuildVIP. All of them work on the partial class's shared menu, popUps, mainRect, upperPanel and
 * submenu2, and buttons get their actions through Press.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WelbeLix;

namespace Player
{
    // The Main scene's chips, rewards and offers: the shop (BuyChips) and the store (IAPManager), free chips and the
    // fast game's video, the wheel of fortune and its reward chest, the level-up, gold chips and add-chips popups,
    // the offers popup and the real playing cards offer with its form.
    public static partial class Scenes
    {
        private static void BuildChips()
        {
            // This is the store whose IAPManager.PurchaseProduct_VIP the VIP pack buttons in
            // BuildVIP call.
            One(Root<IAPManager>("IAPManager"));
            BuildShop(Get<RectTransform>(menu, "buyChipsRect"));

            // Free chips: a video to watch, friends to invite.
            Transform freeChips = Get<RectTransform>(menu, "freeChipsRect");
            FreeChipsMenu free = One(Add<FreeChipsMenu>(freeChips, "FreeChipsMenu"));
            // Move returns the moved transform, so the calls nest into a hierarchy. videoButton
            // and textVideoChips go under videoGameobject, buttonFriend goes under
            // friendGameobject, and friendPlusRect goes under buttonFriend.
            Transform video = Move(free, "videoGameobject", freeChips);
            Add<FreeChipsVideoButton>(video, "videoButton");
            Move(free, "textVideoChips", video);
            Transform friend = Move(free, "friendGameobject", freeChips);
            Move(free, "textInviteChips", friend);
            Move(free, "friendPlusRect", Move(free, "buttonFriend", friend));
            Add<Localization_FreeChips>(freeChips, "freeChipsTexts");

            // The fast game's popup in the lobby (watch a video to play); its in-game counterpart ends a fast game.
            FastGamePopup fast = One(Add<FastGamePopup>(mainRect, "FastGamePopup", false));
            Set(menu, "fastLobbyLocalization", Add<Localization_FastGamePopupLobby>(fast.transform, "fastLobbyTexts"));
            // The in-game texts are added on the FastGameEnd inside the GameEnd that BuildGame
            // creates, so that GameEnd must exist when this runs. The menu and the lobby popup
            // then share this one Localization_FastGamePopupInGame, and the popup's end text is
            // its descriptionText.
            Localization_FastGamePopupInGame fastInGame = Add<Localization_FastGamePopupInGame>(Get<FastGameEnd>(The<GameEnd>(), "fastGameEnd").transform, "fastInGameTexts");
            Set(menu, "fastInGameLocalization", fastInGame);
            Set(fast, "fastGameEndLocalization", fastInGame);
            Set(fast, "fastGameEndText", Get<Text>(fastInGame, "descriptionText"));
            Hide(Get<Text>(fast, "timerText"));
            Press(Get<RectTransform>(fast, "panelRect"), "fastGameCloseButton", fast.Hide);

            BuildWheel();

            // Chips that arrive outside a game: the popup is copied from its template, and flies to the upper panel.
            MenuAddResourcesManager addResources = Get<MenuAddResourcesManager>(popUps, "addResourcesManager");
            MenuAddResourcesPopup template = Get<MenuAddResourcesPopup>(addResources, "popupTemplate");
            // Field names are built from the colour: "red" sets redChipRects from five redChip
            // images and redDestinationRects from five redDestination rects. Every colour
            // therefore has five flying chips and five destinations.
            foreach (string chip in new[] { "red", "green", "yellow" })
            {
                Image[] flying = Many<Image>(template.transform, chip + "Chip", 5);
                Set(template, chip + "ChipRects", flying.Select(i => i.rectTransform).ToArray());
                Set(template, chip + "DestinationRects", Many<RectTransform>(template.transform, chip + "Destination", 5));
            }
            Hide(template);
            // The two arrays and the loop go by index (0 red, 1 green, 2 yellow), so a new colour
            // needs an entry in both and a larger loop bound. Each colour's count text is taken
            // from the menu, and its collect point is put on the upper panel.
            string[] upperIcons = { "redCollectPointRect", "greenCollectPointRect", "yellowCollectPointRect" };
            string[] upperTexts = { "redChipsText", "greenChipsText", "yellowChipsText" };
            for (int i = 0; i < 3; i++)
            {
                Set(addResources, upperTexts[i], Get<Text>(menu, upperTexts[i]));
                Move(addResources, upperIcons[i], upperPanel);
            }

            LevelUpPopUp levelUp = Get<LevelUpPopUp>(popUps, "levelUpPopUp");
            Add<Localization_LevelUp>(levelUp.transform, "levelUpTexts");
            Hide(levelUp);

            GoldChipAnimation goldChips = One(Add<GoldChipAnimation>(mainRect, "GoldChipAnimation", false));
            Set(goldChips, "chipImages", Many<Image>(goldChips.transform, "chip", 5));
            // Gold chips fly to the same yellow collect point that the loop above placed on the
            // upper panel.
            Set(goldChips, "destinationRect", Get<RectTransform>(addResources, "yellowCollectPointRect"));

            // The offers popup that the server's offers open after a won game: rate us (rated, rate, later), update
            // (its title and texts go with the update button), and web offers in the web view, which lies over the
            // screen outside the hidden popup.
            Offers offers = Get<Offers>(popUps, "offers");
            // There are three rate-us buttons and two update buttons. Below, rateUs[i] takes
            // rateUsTexts[i], and only update[0] receives a text.
            Button[] rateUs = Many<Button>(offers.transform, "rateUs", 3);
            Button[] update = Many<Button>(offers.transform, "update", 2);
            Set(offers, "rateUsButtons", rateUs);
            Set(offers, "updateButtons", update);
            Localization_Offers offersTexts = Add<Localization_Offers>(offers.transform, "offersTexts");
            string[] rateUsTexts = { "txt_rateus_1", "txt_rateus_2", "txt_rateus_3" };
            for (int i = 0; i < 3; i++)
            {
                Move(offersTexts, rateUsTexts[i], rateUs[i].transform);
            }
            Move(offersTexts, "txt_update", update[0].transform);
            string[] updateTexts = { "txt_update_title", "txt_update_text1", "txt_update_text2" };
            // The update title and texts are moved onto the popup itself and handed over as their
            // game objects, in the order of updateTexts.
            Set(offers, "updateTextGameobjects", updateTexts.Select(t => Move(offersTexts, t, offers.transform).gameObject).ToArray());
            Move(offers, "webView", popUps.transform);
            Hide(offers);

            BuildRealCardForm(Get<RealCardGiftSubmitForm>(popUps, "realCardSubmitForm"));
            BuildVIP();
        }

        // The shop: red chips, gold chips and VIP tabs, four red packs, three gold and three VIP.
        private static void BuildShop(Transform buyChipsRect)
        {
            // On the element itself: the game config sets the prices while it is hidden, and its timer runs while it shows.
            BuyChips shop = One(buyChipsRect.gameObject.AddComponent<BuyChips>());
            Transform root = shop.transform;
            // The three tabs share one ToggleGroup, and tabToggles[i] goes with tabContent[i]. As
            // the pack buttons below show, 0 is red chips, 1 gold chips and 2 VIP.
            ToggleGroup tabs = Add<ToggleGroup>(root, "tabs");
            Toggle[] toggles = Many<Toggle>(tabs.transform, "tab", 3);
            Transform[] contents = Many<RectTransform>(root, "tabContent", 3);
            for (int i = 0; i < 3; i++)
            {
                // The first tab is turned on before the group and listener are attached, so this
                // starting state never calls ToggleSwitched. Later, a switch fires onValueChanged
                // on both the tab turning off and the one turning on, so ToggleSwitched runs twice
                // per switch.
                toggles[i].isOn = i == 0;
                toggles[i].group = tabs;
                toggles[i].onValueChanged.AddListener(on => shop.ToggleSwitched());
                contents[i].gameObject.SetActive(i == 0);
            }
            Set(shop, "tabToggles", toggles);
            Set(shop, "tabContentGameobjects", contents.Select(c => c.gameObject).ToArray());
            Set(shop, "canvasGroupTabs", tabs.gameObject.AddComponent<CanvasGroup>());

            Button[] red = Many<Button>(contents[0], "redPack", 4);
            Set(shop, "buttonsRedChips", red);
            // Each listed field gets one Text per red pack, named after the field, so
            // textsPricesRed[3] lies on red[3]. These arrays, backgroundsRedChips and the ribbon
            // arrays all follow the pack order.
            foreach (string field in new[] { "textsChips1", "textsChips2", "textsChips31", "textsChips32", "textsPricesRed", "textsX" })
            {
                Set(shop, field, red.Select(b => Add<Text>(b.transform, field)).ToArray());
            }
            Set(shop, "backgroundsRedChips", red.Select(b => Add<Image>(b.transform, "background")).ToArray());
            foreach (string field in new[] { "ribbonGameobjects1", "ribbonGameobjects2", "ribbonGameobjects3" })
            {
                Set(shop, field, red.Select(b => Add<RectTransform>(b.transform, field, false).gameObject).ToArray());
            }
            Set(shop, "backgroundSprites", Assets<Sprite>("redPackBackground", 2));

            Button[] gold = Many<Button>(contents[1], "goldPack", 3);
            Set(shop, "buttonsGoldChips", gold);
            Set(shop, "textsPricesGold", gold.Select(b => Add<Text>(b.transform, "price")).ToArray());
            Button[] vip = Many<Button>(contents[2], "vipPack", 3);
            Set(shop, "buttonsVIP", vip);
            Set(shop, "textsPricesVIP", vip.Select(b => Add<Text>(b.transform, "price")).ToArray());

            Localization_BuyChips texts = Add<Localization_BuyChips>(root, "buyChipsTexts");
            // The localization's free texts are also one per red pack, in the same pack order.
            Set(texts, "txt_free", red.Select(b => Add<Text>(b.transform, "free")).ToArray());
            Set(texts, "txt_free2", red.Select(b => Add<Text>(b.transform, "free2")).ToArray());

            // The real playing cards that the biggest red pack and the VIP packs may bring.
            OfferWithRealCardAnimation chipsOffer = Get<OfferWithRealCardAnimation>(menu, "chipsCardOffer");
            // The chips card offer goes on red[3], the last of the four red packs. The VIP offer
            // goes on the VIP tab's content rather than on a pack.
            Move(menu, "chipsCardOffer", red[3].transform);
            OfferWithRealCardAnimation vipOffer = Get<OfferWithRealCardAnimation>(menu, "vipCardOffer");
            Move(menu, "vipCardOffer", contents[2]);
            // Each offer's animationId matches its field name in the menu.
            Set(chipsOffer, "animationId", "chipsCardOffer");
            Set(vipOffer, "animationId", "vipCardOffer");
            Hide(Get<GameObject>(chipsOffer, "offerLayoutGameobject"), Get<GameObject>(vipOffer, "offerLayoutGameobject"));
            // The offers turn while their tab shows.
            toggles[0].onValueChanged.AddListener(on => { if (on != chipsOffer.IsActive) chipsOffer.ToggleAnimation(); });
            toggles[2].onValueChanged.AddListener(on => { if (on != vipOffer.IsActive) vipOffer.ToggleAnimation(); });
        }

        // The wheel of fortune in the second submenu: twelve sectors, the lights around them, spin and stop;
        // the chest popup that gives its reward.
        private static void BuildWheel()
        {
            // wheelGameobject becomes the wheel's area under the second submenu. The disc, lights,
            // arrows and buttons are moved into it, so showing or hiding the area covers the whole
            // wheel; the controller is moved to submenu2 beside it.
            Transform area = Move(menu, "wheelGameobject", submenu2);
            Wheel_Controller wheel = One(Get<Wheel_Controller>(menu, "wheelController"));
            Move(menu, "wheelController", submenu2);
            Set(wheel, "parent", area.gameObject);
            Transform disc = Move(wheel, "wheel", area);
            // There are twelve sectors, handed over as a List rather than an array.
            Set(wheel, "sectors", Many<Wheel_Sector>(disc, "sector", 12).ToList());
            // The sector colours (red, white, green) are set alongside the text colours (white,
            // black, white).
            Set(wheel, "sector_colors", new[] { Color.red, Color.white, Color.green });
            Set(wheel, "text_colors", new[] { Color.white, Color.black, Color.white });
            Transform lights = Move(wheel, "lights", area);
            lights.gameObject.AddComponent<Animation>();
            // There are thirteen lights, each given a bulb image; their parent got an Animation
            // just above.
            foreach (Transform light in Many<RectTransform>(lights, "light", 13))
            {
                Add<Image>(light, "bulb");
            }
            foreach (string field in new[] { "arrow", "arrow_back", "icon", "btn_glow", "yellow_back", "class_ribbon", "SpinBtnAnim", "StopBtnAnim" })
            {
                Move(wheel, field, area);
            }
            // arrow_comp is placed under the arrow moved just above, so it follows the arrow's
            // transform.
            Move(wheel, "arrow_comp", Get<RectTransform>(wheel, "arrow"));
            Set(wheel, "spin_direction", 1);
            Set(wheel, "curve_start", Curve());
            Set(wheel, "curve_end", Curve());
            // The spin and stop controls are the objects of the SpinBtnAnim and StopBtnAnim
            // animations. They become clickable by adding a Button that calls wheel.Spin or
            // wheel.Stop.
            Button spin = Get<Animation>(wheel, "SpinBtnAnim").gameObject.AddComponent<Button>();
            spin.onClick.AddListener(wheel.Spin);
            Button stop = Get<Animation>(wheel, "StopBtnAnim").gameObject.AddComponent<Button>();
            stop.onClick.AddListener(wheel.Stop);
            Add<Localization_Wheel>(area, "wheelTexts");
            // The area starts inactive, while the controller, kept outside it in submenu2, stays
            // as it is.
            area.gameObject.SetActive(false);

            // The chest popup refers back to the wheel controller. Its window holds a lenta rect,
            // the chest with its controller and animation, banner, getReward, score text and
            // discount rect, plus five chips and five destinations.
            Wheel_PopUP popup = Add<Wheel_PopUP>(submenu2, "Wheel_PopUP");
            Set(popup, "wheel_controller", wheel);
            Transform window = Move(popup, "window_rect", popup.transform);
            Add<RectTransform>(window, "lenta");
            Transform chest = Move(popup, "chest_rect", window);
            // The chest is renamed after being moved, so lookups by name, such as Commands.Find,
            // see "chest".
            chest.name = "chest";
            Add<ChestController>(chest, "chestController");
            Move(popup, "chest_anim", chest);
            foreach (string field in new[] { "banner", "getReward", "score_text", "discount_rect" })
            {
                Move(popup, field, window);
            }
            Transform discount = Get<RectTransform>(popup, "discount_rect");
            Add<Text>(discount, "text");
            Add<Text>(discount, "shadow");
            Set(popup, "chips", Many<Image>(window, "chip", 5).Select(i => i.rectTransform).ToArray());
            Set(popup, "destinations", Many<RectTransform>(window, "destination", 5));
            // Only the window is hidden here; the popup's own object keeps its state.
            Hide(window);
        }

        // The form for the real playing cards: name, e-mail, country, city, address, zip code and phone.
        private static void BuildRealCardForm(RealCardGiftSubmitForm form)
        {
            Transform root = form.transform;
            // The six text inputs share one index across items, warnings and borders. The country
            // is a dropdown: it takes the extra last slot (index 6) of warnings and borders, but
            // has no item.
            string[] names = { "fullName", "email", "city", "address", "zipCode", "phone" };
            var items = new InputItem[names.Length];
            var warnings = new GameObject[names.Length + 1];
            var borders = new Image[names.Length + 1];
            for (int i = 0; i < names.Length; i++)
            {
                InputField input = Add<InputField>(root, names[i]);
                // Each input gets a ValidateInputEmptiness, and the form's item stores that
                // validator under the input's name; its warning starts hidden.
                ValidateInputEmptiness check = input.gameObject.AddComponent<ValidateInputEmptiness>();
                items[i] = new InputItem { Name = names[i], Field = check };
                warnings[i] = Get<GameObject>(check, "warningGameobject");
                borders[i] = Get<Image>(check, "borderImage");
                Hide(warnings[i]);
            }
            Set(form, "inputItems", items);

            EnableWhenValid country = Get<EnableWhenValid>(form, "dropdownValidation");
            Dropdown dropdown = Get<Dropdown>(form, "countryDropdown");
            Set(country, "countryDropdown", dropdown);
            // items[2] is the city input, so the country validation's target is the city field,
            // and its label is the dropdown's caption.
            Set(country, "target", items[2].Field.GetComponent<InputField>());
            Set(country, "label", dropdown.captionText);
            warnings[names.Length] = Get<GameObject>(country, "warningGameobject");
            borders[names.Length] = Get<Image>(country, "borderImage");
            Hide(warnings[names.Length]);
            Set(form, "warningGameobjects", warnings);
            Set(form, "borderImages", borders);

            // The country list is an embedded resource of the assembly that holds
            // RealCardGiftSubmitForm, read whole into a TextAsset. If the resource is missing, the
            // stream is null and the StreamReader constructor throws.
            using (Stream csv = typeof(RealCardGiftSubmitForm).Assembly.GetManifestResourceStream("countries.csv"))
            using (var reader = new StreamReader(csv))
            {
                Set(form, "countriesAsset", new TextAsset(reader.ReadToEnd()));
            }
            Add<Localization_RealCardOffer>(root, "realCardTexts");
            Press(root, "realCardSubmitButton", form.Submit);
            // Cancel runs before the form is deactivated.
            Press(root, "realCardCancelButton", () => { form.Cancel(); form.gameObject.SetActive(false); });
            GameObject result = Get<GameObject>(form, "popupPanel");
            // The success and fail panels go under popupPanel, so the one OK button there serves
            // both results.
            Move(form, "successPanel", result.transform);
            Move(form, "failPanel", result.transform);
            // OK hides both result panels, the result panel and the form in one go, whichever
            // result was shown.
            Press(result.transform, "realCardResultOkButton", () =>
            {
                Hide(Get<GameObject>(form, "successPanel"), Get<GameObject>(form, "failPanel"), result, form);
            });
            // Everything starts hidden, the same four objects that the OK button hides.
            Hide(Get<GameObject>(form, "successPanel"), Get<GameObject>(form, "failPanel"), Get<GameObject>(form, "popupPanel"), form);
        }

        // The VIP popups' buttons: get VIP opens the shop's VIP tab, the buy popup buys a pack through the store,
        // the name popup saves a VIP name or erases the leave rate. The upper panel's avatar opens the VIP info
        // (a simple player) or the name popup (a VIP).
        private static void BuildVIP()
        {
            GameObject required = Get<GameObject>(popUps, "vipRequiredGameobject");
            GameObject expired = Get<GameObject>(popUps, "vipExpiredGameobject");
            GameObject info = Get<GameObject>(popUps, "vipInfoGameobject");
            GameObject buy = Get<GameObject>(popUps, "vipBuyGameobject");
            GameObject editName = Get<GameObject>(popUps, "vipEditNameGameobject");

            // Get and renew both close their popup and open the shop's VIP tab through ToVIPShop;
            // later and close only deactivate the popup.
            Press(required.transform, "vipRequiredGetButton", () => ToVIPShop(required));
            Press(required.transform, "vipRequiredLaterButton", () => required.SetActive(false));
            Press(expired.transform, "vipExpiredRenewButton", () => ToVIPShop(expired));
            Press(expired.transform, "vipExpiredCloseButton", () => expired.SetActive(false));
            // The info popup closes before PopUps.VIP_Buy opens the buy popup.
            Press(info.transform, "vipInfoGetButton", () => { info.SetActive(false); PopUps.VIP_Buy(); });
            Press(info.transform, "vipInfoCloseButton", () => info.SetActive(false));
            for (int i = 0; i < 3; i++)
            {
                // The copy gives each lambda its own value, so buttons vipBuyPack0 to vipBuyPack2
                // buy packs 0 to 2. Capturing i instead would leave all three seeing 3 after the
                // loop.
                int pack = i;
                Press(buy.transform, "vipBuyPack" + i, () => IAPManager.PurchaseProduct_VIP(pack));
            }
            Press(buy.transform, "vipBuyCloseButton", () => buy.SetActive(false));

            InputField vipName = Add<InputField>(editName.transform, "vipNameInput");
            // The text goes to FrontEndManager.post_changeVipName and MenuManager.ChangeName just
            // as typed, with nothing checked, even when empty, and the popup closes afterwards.
            Press(editName.transform, "vipNameSaveButton", () =>
            {
                FrontEndManager.instance.post_changeVipName(vipName.text);
                MenuManager.ChangeName(vipName.text);
                editName.SetActive(false);
            });
            Press(editName.transform, "vipNameCancelButton", () => editName.SetActive(false));
            Press(editName.transform, "eraseLeaveRateButton", () => FrontEndManager.instance.post_eraseLeaveRate());

            // The info button goes on the simple avatar object and the edit button on the VIP
            // avatar object, each under the menu.
            Press(Get<GameObject>(menu, "avatarSimpleGameobject").transform, "vipInfoButton", PopUps.VIP_Info);
            Press(Get<GameObject>(menu, "avatarVIPGameobject").transform, "vipEditButton", PopUps.VIP_EditName);
        }

        private static void ToVIPShop(GameObject popup)
        {
            // The popup closes first, then MenuManager switches to the element named "BuyChips
            // VIP".
            popup.SetActive(false);
            MenuManager.StaticSwitchMenuElement("BuyChips VIP");
        }

        private static Button Press(Transform parent, string name, UnityEngine.Events.UnityAction action)
        {
            // Press adds a Button with the given name under parent, attaches the action to its
            // onClick and returns the button.
            Button button = Add<Button>(parent, name);
            button.onClick.AddListener(action);
            return button;
        }
    }
}
