/*
 * Localizes the gift panel title and gives every buy button the same translated label, at Start
 * and again on each language change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class Localization_GiftPanel : MonoBehaviour
    {
        public Text txt_title;
        public Text[] txt_gifts_buy;

        private void Translate()
        {
            txt_title.text = LanguageManager.Gameplay_GiftPanel_Title();

            // An empty array leaves only the title set.
            for (int i = 0; i < txt_gifts_buy.Length; i++)
            {
                txt_gifts_buy[i].text = LanguageManager.Gameplay_GiftPanel_Buy();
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
