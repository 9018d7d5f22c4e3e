/*
 * Localizes the chip shop labels. Translate fills every text from LanguageManager at Start and
 * again whenever the static OnLanguageChange event fires, and OnDestroy removes that subscription
 * so the event stops calling into a destroyed component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class Localization_BuyChips : MonoBehaviour
    {
        public Text txt_bestseller, txt_bestvalue;
        public Text[] txt_free, txt_free2;
        public Text txt_tab_redChips, txt_tab_goldChips;
        public Text txt_vip_week, txt_vip_month, txt_vip_year;
        [SerializeField]
        private UnityEngine.UI.Text playingCardsText;
        [SerializeField]
        private UnityEngine.UI.Text bonusText;

        [SerializeField]
        private UnityEngine.UI.Text vipPlayingCardsText;
        [SerializeField]
        private UnityEngine.UI.Text vipBonusText;
        private void Translate()
        {
            txt_bestseller.text = LanguageManager.Menu_BuyChips_BestSeller();
            txt_bestvalue.text = LanguageManager.Menu_BuyChips_BestValue();
            // txt_free and txt_free2 each need at least four elements, because indices 0 to 3 are
            // written and a shorter array throws IndexOutOfRangeException. Each label is the fixed
            // "30% " prefix plus the translated word.
            txt_free[0].text = "30% " + LanguageManager.NotEnough_Free();
            txt_free[1].text = "30% " + LanguageManager.NotEnough_Free();
            txt_free[2].text = "30% " + LanguageManager.NotEnough_Free();
            txt_free[3].text = "30% " + LanguageManager.NotEnough_Free();
            txt_free2[0].text = "30% " + LanguageManager.NotEnough_Free();
            txt_free2[1].text = "30% " + LanguageManager.NotEnough_Free();
            txt_free2[2].text = "30% " + LanguageManager.NotEnough_Free();
            txt_free2[3].text = "30% " + LanguageManager.NotEnough_Free();
            txt_tab_redChips.text = LanguageManager.Menu_BuyChips_Tab_RedChips();
            txt_tab_goldChips.text = LanguageManager.Menu_BuyChips_Tab_GoldChips();
            txt_vip_week.text = LanguageManager.VIP_Buy_Week();
            txt_vip_month.text = LanguageManager.VIP_Buy_Month();
            txt_vip_year.text = LanguageManager.VIP_Buy_Year();
            // The real card offer strings are written a second time into the VIP tab's copy of the
            // same offer.
            playingCardsText.text = LanguageManager.RealCardOffer_PlayingCards();
            bonusText.text = LanguageManager.RealCardOffer_Bonus();
            vipPlayingCardsText.text = LanguageManager.RealCardOffer_PlayingCards();
            vipBonusText.text = LanguageManager.RealCardOffer_Bonus();

        }
        private void Start()
        {
            Translate();
            // Subscribing after the first Translate means the labels are filled even if the
            // language never changes.
            LanguageManager.OnLanguageChange += Translate;
        }
        private void OnDestroy()
        {
            LanguageManager.OnLanguageChange -= Translate;
        }
    }
}
