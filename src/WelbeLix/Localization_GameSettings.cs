/*
 * Keeps the in-game settings labels for leaving, sound and music in the current language, setting
 * them at Start and refreshing them on every language change until the component is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class Localization_GameSettings : MonoBehaviour
    {
        public Text txt_leave;
        public Text txt_sound;
        public Text txt_music;

        private void Translate()
        {
            txt_leave.text = LanguageManager.Settings_Leave();
            txt_sound.text = LanguageManager.Settings_Sound();
            txt_music.text = LanguageManager.Settings_Music();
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
