/*
 * Runs the language picker: a black overlay fades away, each button sets a LanguageManager
 * language, then the overlay fades back in and the MainMenuLoading scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace WelbeLix
{
    public class LanguageScene : MonoBehaviour
    {
        public RawImage black;

        public Button btnRussian;
        public Button btnEnglish;
        public Button btnArmenian;

        private void Awake()
        {
            // The overlay is opaque from Awake, so nothing shows before Start begins the fade.
            black.color = new Color(0f, 0f, 0f, 1f);
        }
        private void Start()
        {
            // SetOptions(true) tweens alpha only, so the overlay stays black while its alpha goes
            // from 1 to 0 over 1 s.
            DOTween.To(() => black.color, x => black.color = x, new Color(1f, 1f, 1f, 0f), 1f).SetOptions(true).SetEase(Ease.Linear).SetDelay<Tweener>(0f);

            btnRussian.onClick.AddListener(delegate { LanguageSeleceted("Russian"); });
            btnEnglish.onClick.AddListener(delegate { LanguageSeleceted("English"); });
            btnArmenian.onClick.AddListener(delegate { LanguageSeleceted("Bulgarian"); });
        }
        private void LanguageSeleceted(string language)
        {
            // All buttons are disabled at once, so a second click cannot start another language
            // change and fade.
            btnRussian.interactable = false;
            btnEnglish.interactable = false;
            btnArmenian.interactable = false;

            switch (language)
            {
                case "Russian":
                    LanguageManager.SetLanguage(LanguageManager.Language.Russian);
                    break;
                case "English":
                    LanguageManager.SetLanguage(LanguageManager.Language.English);
                    break;
                case "Bulgarian":
                    LanguageManager.SetLanguage(LanguageManager.Language.Bulgarian);
                    break;
            }
            // The same alpha-only fade goes back to 1 over 0.5 s after a 0.1 s delay, and the
            // scene loads only when it completes.
            DOTween.To(() => black.color, x => black.color = x, new Color(1f, 1f, 1f, 1f), 0.5f).SetOptions(true).SetEase(Ease.Linear).OnComplete(() => FadeComplete()).SetDelay<Tweener>(0.1f);
        }
        private void FadeComplete()
        {
            SceneManager.LoadScene("MainMenuLoading");
        }
    }
}
