/*
 * Runs a slide-in settings panel with a language picker whose three buttons fan out from one
 * stacked spot. Start wires the picker for the current LanguageManager.language, stacks the
 * buttons and hides them, then deactivates the object. The static OpenSettings animates the panel
 * in and activates the object. The current language's button toggles the fan open or shut; the
 * others switch the language and rebuild the picker. The tween ids "language" and "settings" let
 * each new animation kill the running one in its group. Closing deactivates the object only after
 * the background fade completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using WelbeLix;

namespace WelbeLix
{
    public class MenuSettings : MonoBehaviour
    {
        private static MenuSettings instance;

        [SerializeField]
        private Button backgroundButton;

        [SerializeField]
        private Image backgroundImage;

        [SerializeField]
        private RectTransform leftPanelRect;

        [SerializeField]
        private RectTransform rightPanelRect;

        [SerializeField]
        private Button languageEnglishButton;

        [SerializeField]
        private Button languageRussianButton;

        [SerializeField]
        private Button languageArmenianButton;

        [SerializeField]
        private Button logoutButton;

        [SerializeField]
        private Button shopButton;

        [SerializeField]
        private Button badgesButton;

        [SerializeField]
        private Button chipsButton;

        [SerializeField]
        private Button supportButton;

        [SerializeField]
        private CanvasGroup englishCanvasGroup;
        [SerializeField]
        private CanvasGroup russianCanvasGroup;
        [SerializeField]
        private CanvasGroup armenianCanvasGroup;

        private bool langOpened = false;
        Vector3 languageStartPosistion = new Vector3(-796.9998f, 0f, 0f);
        Vector3 languageSecondPosition = new Vector3(-482.2999999999999f, 0f, 0f);
        Vector3 languageThirdPosition = new Vector3(-181f, 0f, 0f);

        private void Awake()
        {
            // There is no duplicate check, so the static points at the last instance whose Awake
            // ran. Awake runs only if this object starts active.
            instance = this;
        }

        private void Start()
        {
            setLanguageButtons();

            languageEnglishButton.transform.localPosition = languageStartPosistion;
            languageRussianButton.transform.localPosition = languageStartPosistion;
            languageArmenianButton.transform.localPosition = languageStartPosistion;

            // These resets also zero the group that setLanguageButtons just raised. openSettings
            // sets the current language's group back to 1 on every open.
            englishCanvasGroup.alpha = 0;
            russianCanvasGroup.alpha = 0;
            armenianCanvasGroup.alpha = 0;

            setListeners();
            gameObject.SetActive(false);
        }

        public static void OpenSettings()
        {
            instance.openSettings();
            instance.gameObject.SetActive(true);
        }

        /// <summary>
        /// Listeners are cleared first so that repeated calls from selectLanguage do not stack
        /// handlers. The Armenian button and canvas group stand for Language.Bulgarian and the code
        /// "bul". The current language's button gets sibling index 3, so it draws above the other
        /// two and covers them while all three sit at the start position. Any other language value
        /// wires nothing.
        /// </summary>
        private void setLanguageButtons()
        {
            languageEnglishButton.onClick.RemoveAllListeners();
            languageRussianButton.onClick.RemoveAllListeners();
            languageArmenianButton.onClick.RemoveAllListeners();

            switch (LanguageManager.language)
            {
                case LanguageManager.Language.English:
                    englishCanvasGroup.alpha = 1;
                    languageEnglishButton.onClick.AddListener(onLanguage);
                    languageRussianButton.onClick.AddListener(() => { selectLanguage("rus"); });
                    languageArmenianButton.onClick.AddListener(() => { selectLanguage("bul"); });
                    languageEnglishButton.transform.SetSiblingIndex(3);
                    languageRussianButton.transform.SetSiblingIndex(2);
                    languageArmenianButton.transform.SetSiblingIndex(1);
                    break;
                case LanguageManager.Language.Russian:
                    russianCanvasGroup.alpha = 1;
                    languageEnglishButton.onClick.AddListener(() => { selectLanguage("eng"); });
                    languageRussianButton.onClick.AddListener(onLanguage);
                    languageArmenianButton.onClick.AddListener(() => { selectLanguage("bul"); });
                    languageEnglishButton.transform.SetSiblingIndex(2);
                    languageRussianButton.transform.SetSiblingIndex(3);
                    languageArmenianButton.transform.SetSiblingIndex(1);
                    break;
                case LanguageManager.Language.Bulgarian:
                    armenianCanvasGroup.alpha = 1;
                    languageEnglishButton.onClick.AddListener(() => { selectLanguage("eng"); });
                    languageRussianButton.onClick.AddListener(() => { selectLanguage("rus"); });
                    languageArmenianButton.onClick.AddListener(onLanguage);
                    languageEnglishButton.transform.SetSiblingIndex(2);
                    languageRussianButton.transform.SetSiblingIndex(1);
                    languageArmenianButton.transform.SetSiblingIndex(3);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only the current language's button is wired here. Its clicks alternate between fanning
        /// out and collapsing, tracked by langOpened.
        /// </summary>
        private void onLanguage()
        {
            if (!langOpened)
            {
                openLanguages();
            }
            else
            {
                closeLanguages();
            }
        }

        /// <summary>
        /// The first non-current button moves to the second position in 0.15 s and the other to the
        /// third in 0.3 s. With English current, Russian travels from -797 to -482 (about 315
        /// units) and Armenian from -797 to -181 (about 616 units), both at roughly 2,000 units per
        /// second. Killing without completing stops a half-done collapse where it is, so the new
        /// tweens start from there.
        /// </summary>
        private void openLanguages()
        {
            langOpened = true;

            DOTween.Kill("language", false);
            switch (LanguageManager.language)
            {
                case LanguageManager.Language.English:
                    languageRussianButton.transform.DOLocalMove(languageSecondPosition, 0.15f)
                        .SetEase(Ease.OutExpo)
                        .SetId("language");
                    languageArmenianButton.transform.DOLocalMove(languageThirdPosition, 0.3f)
                        .SetEase(Ease.OutExpo)
                        .SetId("language");
                    russianCanvasGroup.DOFade(1, 0.1f).SetId("language");
                    armenianCanvasGroup.DOFade(1, 0.1f).SetId("language");
                    break;
                case LanguageManager.Language.Russian:
                    languageEnglishButton.transform.DOLocalMove(languageSecondPosition, 0.15f)
                    .SetEase(Ease.OutExpo)
                    .SetId("language");
                    languageArmenianButton.transform.DOLocalMove(languageThirdPosition, 0.3f)
                        .SetEase(Ease.OutExpo)
                        .SetId("language");
                    englishCanvasGroup.DOFade(1, 0.1f).SetId("language");
                    armenianCanvasGroup.DOFade(1, 0.1f).SetId("language");
                    break;
                case LanguageManager.Language.Bulgarian:
                    languageEnglishButton.transform.DOLocalMove(languageSecondPosition, 0.15f)
                    .SetEase(Ease.OutExpo)
                    .SetId("language");
                    languageRussianButton.transform.DOLocalMove(languageThirdPosition, 0.3f)
                        .SetEase(Ease.OutExpo)
                        .SetId("language");
                    englishCanvasGroup.DOFade(1, 0.1f).SetId("language");
                    russianCanvasGroup.DOFade(1, 0.1f).SetId("language");
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// All three buttons return to the start position, though the current one never moved. Only
        /// the two non-current groups fade out, so the current language stays visible.
        /// </summary>
        private void closeLanguages()
        {
            langOpened = false;

            DOTween.Kill("language", false);
            languageEnglishButton.transform.DOLocalMove(languageStartPosistion, 0.1f).SetId("language");
            languageRussianButton.transform.DOLocalMove(languageStartPosistion, 0.1f).SetId("language");
            languageArmenianButton.transform.DOLocalMove(languageStartPosistion, 0.1f).SetId("language");
            switch (LanguageManager.language)
            {
                case LanguageManager.Language.English:
                    russianCanvasGroup.DOFade(0, 0.1f).SetId("language");
                    armenianCanvasGroup.DOFade(0, 0.1f).SetId("language");
                    break;
                case LanguageManager.Language.Russian:
                    englishCanvasGroup.DOFade(0, 0.1f).SetId("language");
                    armenianCanvasGroup.DOFade(0, 0.1f).SetId("language");
                    break;
                case LanguageManager.Language.Bulgarian:
                    englishCanvasGroup.DOFade(0, 0.1f).SetId("language");
                    russianCanvasGroup.DOFade(0, 0.1f).SetId("language");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The language is switched before setLanguageButtons and closeLanguages run, so both use
        /// the new current language. Going from English to Russian sets Russian's alpha to 1, then
        /// fades English and Armenian to 0, leaving Russian on top. An unknown code changes nothing
        /// but still rebuilds and collapses the picker.
        /// </summary>
        private void selectLanguage(string language)
        {
            switch (language)
            {
                case "eng":
                    {
                        LanguageManager.SetLanguage(LanguageManager.Language.English);
                        break;
                    }
                case "rus":
                    {
                        LanguageManager.SetLanguage(LanguageManager.Language.Russian);
                        break;
                    }
                case "bul":
                    {
                        LanguageManager.SetLanguage(LanguageManager.Language.Bulgarian);
                        break;
                    }
                default:
                    break;
            }

            setLanguageButtons();
            closeLanguages();
        }

        /// <summary>
        /// AddListener accumulates, so this must run once; Start is its only caller. A tap on the
        /// dimmed background closes the panel.
        /// </summary>
        private void setListeners()
        {
            logoutButton.onClick.AddListener(OnLogout);
            shopButton.onClick.AddListener(OnShop);
            badgesButton.onClick.AddListener(OnBadge);
            chipsButton.onClick.AddListener(OnChips);
            supportButton.onClick.AddListener(OnSupport);
            backgroundButton.onClick.AddListener(closeSettings);
        }

        private void OnLogout()
        {
            PopUps.ExitPopUp();
        }

        private void OnShop()
        {
            Application.OpenURL("http://market.cardclub.example");
        }

        /// <summary>
        /// The target element name is passed to MenuManager, and the panel then closes itself.
        /// </summary>
        private void OnBadge()
        {
            MenuManager.StaticSwitchMenuElement("Badges");
            closeSettings();
        }

        private void OnChips()
        {
            MenuManager.StaticSwitchMenuElement("BuyChips");
            closeSettings();
        }

        private void OnSupport()
        {
            // Opens one of two contact links, chosen by SocialManager.IsFB.
            if (!SocialManager.IsFB)
                Application.OpenURL("mailto:support@cardgame.example");
            else
                Application.OpenURL("http://m.me/examplecardgame");
        }

        private void openSettings()
        {
            DOTween.Kill("settings", false);

            // The background starts catching raycasts so backgroundButton can close the panel.
            // Both side panels slide to anchored x 0 while the overlay darkens to half-transparent
            // black over 0.5 s.
            backgroundImage.raycastTarget = true;
            backgroundImage.DOColor(new Color(0f, 0f, 0f, 0.5f), 0.5f)
                .SetId("settings");
            leftPanelRect.DOAnchorPosX(0, 0.5f)
                .SetId("settings");
            rightPanelRect.DOAnchorPosX(0, 0.5f)
                .SetId("settings");

            // Restores the stacking order and makes the current language visible again, since
            // Start zeroed every group's alpha.
            switch (LanguageManager.language)
            {
                case LanguageManager.Language.English:
                    languageEnglishButton.transform.SetSiblingIndex(3);
                    languageRussianButton.transform.SetSiblingIndex(2);
                    languageArmenianButton.transform.SetSiblingIndex(1);
                    englishCanvasGroup.alpha = 1;
                    break;
                case LanguageManager.Language.Russian:
                    languageEnglishButton.transform.SetSiblingIndex(2);
                    languageRussianButton.transform.SetSiblingIndex(3);
                    languageArmenianButton.transform.SetSiblingIndex(1);
                    russianCanvasGroup.alpha = 1;
                    break;
                case LanguageManager.Language.Bulgarian:
                    languageEnglishButton.transform.SetSiblingIndex(2);
                    languageRussianButton.transform.SetSiblingIndex(1);
                    languageArmenianButton.transform.SetSiblingIndex(3);
                    armenianCanvasGroup.alpha = 1;
                    break;
                default:
                    break;
            }

            SoundManager.instance.PlaySingle("Slide Short");
        }

        private void closeSettings()
        {
            // Parameterless overload so it can be added as a button listener. It always plays the
            // slide sound.
            closeSettings(true);
        }

        private void closeSettings(bool withSound)
        {
            DOTween.Kill("settings", false);

            // Raycasts are turned off at once, so taps pass through during the fade-out. Killing
            // without completing skips OnComplete, so reopening mid-close does not get the object
            // deactivated.
            backgroundImage.raycastTarget = false;
            backgroundImage.DOColor(new Color(0f, 0f, 0f, 0f), 0.5f)
               .SetId("settings")
               .OnComplete(onCloseComplete);
            // Each panel moves by its own width, so a 600-wide left panel ends at x -600 and a
            // 600-wide right panel at x 600.
            leftPanelRect.DOAnchorPosX(-leftPanelRect.rect.width, 0.5f)
                .SetId("settings");
            rightPanelRect.DOAnchorPosX(rightPanelRect.rect.width, 0.5f)
                .SetId("settings");
            closeLanguages();

            if (withSound)
                SoundManager.instance.PlaySingle("Slide Short");
        }

        private void onCloseComplete()
        {
            gameObject.SetActive(false);
        }
    }
}
