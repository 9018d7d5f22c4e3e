/*
 * Fills the exit popup's two text lines and its yes and no buttons each time it is enabled,
 * reusing the Guest2 yes and no strings.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class Localization_ExitPopUp : MonoBehaviour
    {
        public Text txt_yes,
            txt_no,
            txt_text1,
            txt_text2;

        private void OnEnable()
        {
            Localize();
        }

        void Localize()
        {
            txt_yes.text = LanguageManager.Guest2_Yes();
            txt_no.text = LanguageManager.Guest2_No();
            txt_text1.text = LanguageManager.Exit_Text1();
            txt_text2.text = LanguageManager.Exit_Text2();
        }
    }
}
