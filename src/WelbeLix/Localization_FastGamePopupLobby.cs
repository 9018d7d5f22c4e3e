/*
 * Localizes the lobby fast game popup. SetValues stores the chip cost, end score and hours between
 * videos and redraws, and Translate rebuilds the title, description and watch label from those
 * stored values at Start and on each language change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class Localization_FastGamePopupLobby : MonoBehaviour
    {

        [SerializeField]
        private UnityEngine.UI.Text titleText;
        [SerializeField]
        private UnityEngine.UI.Text descriptionText;
        [SerializeField]
        private UnityEngine.UI.Text watchText;


        /// <summary>
        /// All three values stay 0 until SetValues runs, so the text set at Start is formatted with
        /// zeros.
        /// </summary>
        private int chipRequired;
        private int endScore;
        private float timeBetweenVideos;
        void Start()
        {
            this.Translate();
            LanguageManager.OnLanguageChange += this.Translate;
        }
        void OnDestroy()
        {
            LanguageManager.OnLanguageChange -= this.Translate;
        }
        public void Translate()
        {
            this.titleText.text = LanguageManager.Games_Fast_Game();
            this.descriptionText.text = LanguageManager.Games_Fast_Description(this.chipRequired, this.endScore, this.timeBetweenVideos);
            this.watchText.text = LanguageManager.Games_Fast_Watch();
        }

        public void SetValues(int amount, int score, float hours)
        {
            this.chipRequired = amount;
            this.endScore = score;
            this.timeBetweenVideos = hours;
            Translate();
        }
    }
}
