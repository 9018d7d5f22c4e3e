/*
 * Keeps one badge-screen label in the current language, filling it at Start and again on every
 * LanguageManager.OnLanguageChange until the component is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class Localization_BadgeLevelUp : MonoBehaviour
    {
        [SerializeField]
        private UnityEngine.UI.Text viewAllText;

        void Start()
        {
            this.Translate();
            LanguageManager.OnLanguageChange += this.Translate;
        }
        void Translate()
        {
            this.viewAllText.text = LanguageManager.Badges_ViewAll();
        }

        private void OnDestroy()
        {
            LanguageManager.OnLanguageChange -= this.Translate;
        }
    }
}
