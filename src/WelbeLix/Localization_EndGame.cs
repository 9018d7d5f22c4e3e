/*
 * Fills the end-of-game flags, share button, and new game and replay prompts from LanguageManager
 * every time the panel is enabled, rather than subscribing to language changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class Localization_EndGame : MonoBehaviour
    {
        public Text txt_flag_lost;
        public Text txt_flag_won;
        public Text txt_share;
        public Text txt_newBest;
        public Text txt_newgame_text1, txt_newgame_text2;
        public Text txt_newgame_yes, txt_newgame_no;
        public Text txt_replay_text;
        public Text txt_replay_yes, txt_replay_no;

        private void Translate()
        {
            txt_flag_lost.text = LanguageManager.Flag_YouLost();
            txt_flag_won.text = LanguageManager.Flag_YouWon();
            txt_share.text = LanguageManager.End_Share();

            // Russian share text gets font size 93 and every other language gets 134. The size is
            // set right after the text, so both match the current language.
            switch (LanguageManager.language)
            {
                case LanguageManager.Language.Russian:
                    txt_share.fontSize = 93;
                    break;
                default:
                    txt_share.fontSize = 134;
                    break;
            }

            txt_newBest.text = LanguageManager.End_NewBest();
            txt_newgame_text1.text = LanguageManager.End_Newgame1();
            txt_newgame_text2.text = LanguageManager.End_Newgame2();
            // Both prompts reuse the Guest2 yes and no strings.
            txt_newgame_yes.text = LanguageManager.Guest2_Yes();
            txt_newgame_no.text = LanguageManager.Guest2_No();
            txt_replay_text.text = LanguageManager.End_Replay();
            txt_replay_yes.text = LanguageManager.Guest2_Yes();
            txt_replay_no.text = LanguageManager.Guest2_No();
        }
        private void OnEnable()
        {
            Translate();
        }
    }
}
