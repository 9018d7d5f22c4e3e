/*
 * Builds the in-game fast game popup description from FastGamePopup.TimeLeftText and a chip amount
 * at Start, on every language change, and whenever SetValues supplies a new amount.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class Localization_FastGamePopupInGame : MonoBehaviour
    {
        [SerializeField]
        private UnityEngine.UI.Text descriptionText;

        private int chipRequired;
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
            // TimeLeftText is read only at the moment of each call, so the text does not follow
            // the time between calls.
            this.descriptionText.text = LanguageManager.Games_Fast_InGame_Description(FastGamePopup.TimeLeftText, this.chipRequired);
        }

        public void SetValues(int amount)
        {
            this.chipRequired = amount;
            Translate();
        }
    }
}
