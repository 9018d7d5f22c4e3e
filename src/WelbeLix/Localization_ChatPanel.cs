/*
 * Localizes the chat panel titles and preset dialogue buttons at Start and on every language
 * change, shrinking each dialogue's font according to its translated length.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class Localization_ChatPanel : MonoBehaviour
    {
        public Text txt_title_emojies;
        public Text txt_title_dialogues;
        public Text[] txt_dialogues;

        private void Translate()
        {
            txt_title_emojies.text = LanguageManager.Gameplay_ChatPanel_Emojies_Title();
            txt_title_dialogues.text = LanguageManager.Gameplay_ChatPanel_Dialogues_Title();

            for (int i = 0; i < txt_dialogues.Length; i++)
            {
                // Dialogue numbers start at 1, so element 0 gets dialogue 1.
                txt_dialogues[i].text = LanguageManager.Gameplay_ChatDialogue(i + 1);

                // Over 19 characters gets size 30, 13 to 19 gets 36, and up to 12 gets 46, so a
                // 15-character line gets 36.
                if (txt_dialogues[i].text.Length > 19)
                {
                    txt_dialogues[i].fontSize = 30;
                }
                else if (txt_dialogues[i].text.Length > 12)
                {
                    txt_dialogues[i].fontSize = 36;
                }
                else
                {
                    txt_dialogues[i].fontSize = 46;
                }
            }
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
