/*
 * Keeps the in-game menu labels for us, them, pass, announce and cancel announce in the current
 * language, filling them at Start and on each language change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class Localization_GameMenu : MonoBehaviour
    {
        public Text txt_us;
        public Text txt_them;
        public Text txt_pass;
        public Text txt_announce;
        public Text txt_cancel;

        private void Translate()
        {
            txt_us.text = LanguageManager.Gameplay_Us();
            txt_them.text = LanguageManager.Gameplay_Them();
            txt_pass.text = LanguageManager.Gameplay_Pass();
            txt_announce.text = LanguageManager.Gameplay_Announce();
            txt_cancel.text = LanguageManager.Gameplay_CancelAnnounce();
        }
        private void Start()
        {
            Translate();
            LanguageManager.OnLanguageChange += Translate;
        }
        private void OnDestroy()
        {
            // The event is static, so without this it would keep a reference to this component and
            // call Translate on its destroyed texts.
            LanguageManager.OnLanguageChange -= Translate;
        }
    }
}
