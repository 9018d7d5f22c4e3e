/*
 * Fills the end-of-round score table headings from LanguageManager each time the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class Localization_EndRound : MonoBehaviour
    {
        public Text txt_us;
        public Text txt_them;
        public Text txt_order;
        public Text txt_taken;
        public Text txt_tierce;
        public Text txt_blot;
        public Text txt_1004x;
        public Text txt_total;

        private void Translate()
        {
            // Us and Them use the same Gameplay strings as the in-game menu labels.
            txt_us.text = LanguageManager.Gameplay_Us();
            txt_them.text = LanguageManager.Gameplay_Them();
            txt_taken.text = LanguageManager.Gameplay_Taken();
            txt_tierce.text = LanguageManager.Gameplay_Tierce();
            txt_blot.text = LanguageManager.Gameplay_Blot();
            // Built as the fixed "100/" followed by the translated 4x label.
            txt_1004x.text = "100/" + LanguageManager.Gameplay_4x();
            txt_total.text = LanguageManager.Gameplay_Total();
        }
        private void OnEnable()
        {
            Translate();
        }
    }
}
