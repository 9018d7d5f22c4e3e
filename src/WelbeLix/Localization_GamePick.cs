/*
 * Keeps the cash games and tournament button labels in the current language, setting them at Start
 * and refreshing them on each OnLanguageChange until OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class Localization_GamePick : MonoBehaviour
    {
        public Text txt_cashgames;
        public Text txt_tournament;
        private void Translate()
        {
            txt_cashgames.text = LanguageManager.Menu_CashGames();
            txt_tournament.text = LanguageManager.Menu_Tournament();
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
