using System;
using UnityEngine;
using UnityEngine.UI;
using WelbeLix;

namespace Player
{
    // The Main scene's sound, music and settings: SoundManager with the game's clips, MusicManager (both kept across
    // scenes, so roots), the menu's settings panel (language, log out, shop, badges, chips, support, sound and music)
    // and the sound and music switches of the table's settings.
    public static partial class Scenes
    {
        private static void BuildSound()
        {
            SoundManager sound = One(Root<SoundManager>("SoundManager"));
            AudioClip[] clips = Array.ConvertAll(new[] { "Play Card", "Deal Cards", "Counter", "Recounter", "Tooltip Open", "Slide Short", "Wheel Click", "Wheel Rotate" },
                name => Asset<AudioClip>(name));
            Set(sound, "clips", clips);
            One(Root<MusicManager>("MusicManager"));

            // The settings panel hides itself once it has started; the settings button opens it.
            MenuSettings settings = One(Add<MenuSettings>(canvas, "MenuSettings"));
            Transform root = settings.transform;
            Localization_MenuSettings texts = Add<Localization_MenuSettings>(root, "settingsTexts");
            Transform background = Move(settings, "backgroundButton", root);
            Set(settings, "backgroundImage", background.gameObject.AddComponent<Image>());
            Transform left = Move(settings, "leftPanelRect", root);
            Transform right = Move(settings, "rightPanelRect", root);
            string[] languages = { "English", "Russian", "Armenian" };
            foreach (string language in languages)
            {
                Transform button = Move(settings, "language" + language + "Button", left);
                Set(settings, language.ToLowerInvariant() + "CanvasGroup", button.gameObject.AddComponent<CanvasGroup>());
            }
            Move(texts, "txt_language", left);
            string[] buttons = { "logoutButton", "shopButton", "badgesButton", "chipsButton", "supportButton" };
            string[] labels = { "txt_logout", "txt_shop", "txt_badges", "txt_buychips", "txt_support" };
            for (int i = 0; i < buttons.Length; i++)
            {
                Move(texts, labels[i], Move(settings, buttons[i], right));
            }
            Move(texts, "txt_sound", AudioSwitch(left, "soundToggle", "Sound"));
            Move(texts, "txt_music", AudioSwitch(left, "musicToggle", "Music"));

            // The table's settings: leave (GameMenuManager's), sound and music.
            Transform tableSettings = Get<RectTransform>(The<GameMenuManager>(), "settingsRect");
            Localization_GameSettings tableTexts = tableSettings.GetComponentInChildren<Localization_GameSettings>(true);
            Move(tableTexts, "txt_sound", AudioSwitch(tableSettings, "soundToggle", "Sound"));
            Move(tableTexts, "txt_music", AudioSwitch(tableSettings, "musicToggle", "Music"));

            BuildTouchFeedback();
        }

        // How buttons and toggles answer a touch, and the layout for tall screens.
        private static void BuildTouchFeedback()
        {
            // The game pick's two banners glow and shine; the upper panel's buttons shrink while pressed.
            foreach (string field in new[] { "toCashGamesButton", "toTournamentButton" })
            {
                Button banner = Get<Button>(menu, field);
                UI_Button_Effects effects = banner.gameObject.AddComponent<UI_Button_Effects>();
                Set(effects, "banner_rect", banner.GetComponent<RectTransform>());
                Set(effects, "animate_glow", true);
            }
            foreach (string field in new[] { "avatarButton", "settingsButton", "upperPanelBuyRedChipsButton", "upperPanelBuyGoldChipsButton",
                "upperPanelBuyChips2Button", "upperPanelVIPButton", "upperPanelFreeChipsButton" })
            {
                Button button = Get<Button>(menu, field);
                OnButtonClickScale scale = button.gameObject.AddComponent<OnButtonClickScale>();
                Set(scale, "_object", button.GetComponent<RectTransform>());
                Set(scale, "pressedSize", new Vector3(0.9f, 0.9f, 1f));
            }
            // The login buttons darken while pressed.
            foreach (string field in new[] { "loginFBButton", "loginOKButton", "loginGuestButton" })
            {
                Button button = Get<Button>(menu, field);
                OnTriggerSwapColor swap = button.gameObject.AddComponent<OnTriggerSwapColor>();
                Set(swap, "graphic", button.gameObject.AddComponent<Image>());
                Set(swap, "downColor", new Color(0.7f, 0.7f, 0.7f, 1f));
            }
            // The guest form's gender and the shop's tabs show which one is on.
            foreach (Toggle toggle in Get<Toggle>(menu, "guestMaleToggle").transform.parent.GetComponentsInChildren<Toggle>(true))
            {
                OnToggleDownSwitchColor colour = toggle.gameObject.AddComponent<OnToggleDownSwitchColor>();
                Set(colour, "graphic", toggle.GetComponentInChildren<Text>(true));
                Set(colour, "toggledColor", Color.white);
                Set(colour, "untoggledColor", Color.grey);
            }
            foreach (Toggle tab in Get<Toggle[]>(The<BuyChips>(), "tabToggles"))
            {
                Set(tab.gameObject.AddComponent<OnToggleDownSwitchSprite>(), "image", tab.gameObject.AddComponent<Image>());
            }
            // The red chip of the upper panel bounces now and then.
            RedChipBounce bounce = upperPanel.gameObject.AddComponent<RedChipBounce>();
            RectTransform redChip = Get<RectTransform>(Get<MenuAddResourcesManager>(popUps, "addResourcesManager"), "redCollectPointRect");
            redChip.localScale = Vector3.one * 0.4898611f;
            Set(bounce, "redChipRect", redChip);
            // The cash games' cards grow toward the list's middle.
            ScrollRect cashGames = Get<ScrollRect>(The<InfiniteScroll>(), "scrollView");
            RectTransform left = Add<RectTransform>(cashGames.transform, "leftBorder");
            RectTransform right = Add<RectTransform>(cashGames.transform, "rightBorder");
            RectTransform view = cashGames.GetComponent<RectTransform>();
            view.sizeDelta = new Vector2(1800f, 600f);
            left.anchoredPosition = new Vector2(view.rect.xMin, 0f);
            right.anchoredPosition = new Vector2(view.rect.xMax, 0f);
            foreach (Transform card in cashGames.content)
            {
                ScrollItemScale item = card.gameObject.AddComponent<ScrollItemScale>();
                Set(item, "leftBorder", left);
                Set(item, "rightBorder", right);
            }
            // The upper panel keeps clear of a tall screen's notch.
            upperPanel.gameObject.AddComponent<UIRectForIphoneX>();
        }

        // A switch for the sound or the music: a button with a sliding handle over a background.
        private static Transform AudioSwitch(Transform parent, string name, string audioType)
        {
            Button button = Add<Button>(parent, name);
            AudioToggle toggle = button.gameObject.AddComponent<AudioToggle>();
            Field(typeof(AudioToggle), "audioType").SetValue(toggle, Enum.Parse(Field(typeof(AudioToggle), "audioType").FieldType, audioType));
            Get<RectTransform>(toggle, "handle").gameObject.AddComponent<Image>();
            return button.transform;
        }
    }
}
