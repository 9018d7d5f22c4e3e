/*
 * Keeps the free chips title, video and friend labels in the current language, filling them at
 * Start and on every OnLanguageChange until the component is destroyed, when it unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class Localization_FreeChips : MonoBehaviour
    {
        public Text txt_title;
        public Text txt_video;
        public Text txt_friend;

        private void Translate()
        {
            txt_title.text = LanguageManager.Menu_FreeChips_Title();
            txt_video.text = LanguageManager.Menu_FreeChips_Video();
            txt_friend.text = LanguageManager.Menu_FreeChips_Friend();
        }
        private void Start()
        {
            Translate();
            LanguageManager.OnLanguageChange += Translate;
        }
        private void OnDestroy()
        {
            LanguageManager.OnLanguageChange -= Translate;
        }
    }
}
