/*
 * Localizes the cash-game lobby. Callers pass bets, wins and unlock levels through the SetCost_
 * and SetLevel_ methods, which store them and redraw one label, and Translate rebuilds every label
 * from those stored values whenever the language changes. Values not yet set are 0, so the first
 * Translate at Start shows costs and levels of 0 until the setters run. The Fast game's status
 * label shows a soon text until SetFastEnabled is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace WelbeLix
{
    public class Localization_CashGames : MonoBehaviour
    {
        public TextPic txt_cost_training;
        public TextPic txt_cost_fast, txt_cost_micro, txt_cost_big, txt_cost_professional, txt_cost_bonus;
        public Text
            txt_name_training,
            txt_name_fast, txt_name_micro, txt_name_big, txt_name_professional, txt_name_bonus;
        public Text txt_soon_fast, txt_lvl_big, txt_lvl_professional, txt_lvl_bonus;

        /// <summary>
        /// These are kept so Translate can rebuild the cost texts in a new language without the
        /// caller sending them again. Training has no stored values, and bonus has a bet only.
        /// </summary>
        private int
            bet_training,
            win_training,
            bet_fast, win_fast,
            bet_micro, win_micro,
            bet_big, win_big,
            bet_professional, win_professional,
            bet_bonus;
        /// <summary>
        /// Unlock levels are kept for the same reason as the bets.
        /// </summary>
        private int lvl_fast, lvl_big, lvl_professional, lvl_bonus;
        /// <summary>
        /// Decides, inside Translate, whether txt_soon_fast shows the soon text or the unlock
        /// level.
        /// </summary>
        private bool isFastEnabled = false;
        public void SetCost_Fast(int bet, int win)
        {
            this.bet_fast = bet;
            this.win_fast = win;
            // Uses the same "chip " + " " prefix as Translate, so a cost reads the same whether it
            // came from a setter or from a language change.
            txt_cost_fast.text = "chip " + " " + LanguageManager.Games_Cost(this.bet_fast, this.win_fast);
        }
        public void SetCost_Micro(int bet, int win)
        {
            this.bet_micro = bet;
            this.win_micro = win;
            txt_cost_micro.text = "chip " + " " + LanguageManager.Games_Cost(this.bet_micro, this.win_micro);
        }
        public void SetCost_Big(int bet, int win)
        {
            this.bet_big = bet;
            this.win_big = win;
            txt_cost_big.text = "chip " + " " + LanguageManager.Games_Cost(this.bet_big, this.win_big);
        }
        public void SetCost_Professional(int bet, int win)
        {
            this.bet_professional = bet;
            this.win_professional = win;
            txt_cost_professional.text = "chip " + " " + LanguageManager.Games_Cost(this.bet_professional, this.win_professional);
        }
        public void SetCost_Bonus(int bet)
        {
            this.bet_bonus = bet;
            // The bonus cost is formatted from the bet alone through Games_Bonus_Cost.
            txt_cost_bonus.text = "chip " + " " + LanguageManager.Games_Bonus_Cost(this.bet_bonus);
        }

        public void SetLevel_Fast(int lvl)
        {
            this.lvl_fast = lvl;
            // Writes the unlock level whatever isFastEnabled holds; Translate applies the flag on
            // the next language change.
            this.txt_soon_fast.text = LanguageManager.Games_UnlockLevel(this.lvl_fast);
        }
        public void SetLevel_Big(int lvl)
        {
            this.lvl_big = lvl;
            this.txt_lvl_big.text = LanguageManager.Games_UnlockLevel(this.lvl_big);
        }
        public void SetLevel_Professional(int lvl)
        {
            this.lvl_professional = lvl;
            this.txt_lvl_professional.text = LanguageManager.Games_UnlockLevel(this.lvl_professional);
        }
        public void SetLevel_Bonus(int lvl)
        {
            this.lvl_bonus = lvl;
            this.txt_lvl_bonus.text = LanguageManager.Games_UnlockLevel(this.lvl_bonus);
        }

        public void Translate()
        {
            this.txt_cost_training.text = "chip " + " " + LanguageManager.Games_Training_Cost();
            this.txt_cost_fast.text = "chip " + " " + LanguageManager.Games_Cost(this.bet_fast, this.win_fast);
            this.txt_cost_micro.text = "chip " + " " + LanguageManager.Games_Cost(this.bet_micro, this.win_micro);
            this.txt_cost_big.text = "chip " + " " + LanguageManager.Games_Cost(this.bet_big, this.win_big);
            this.txt_cost_professional.text = "chip " + " " + LanguageManager.Games_Cost(this.bet_professional, this.win_professional);
            this.txt_cost_bonus.text = "chip " + " " + LanguageManager.Games_Bonus_Cost(this.bet_bonus);
            this.txt_name_training.text = LanguageManager.Games_Training();
            this.txt_name_fast.text = LanguageManager.Games_Fast();
            this.txt_name_micro.text = LanguageManager.Games_Micro();
            this.txt_name_big.text = LanguageManager.Games_Big();
            this.txt_name_professional.text = LanguageManager.Games_Professional();
            this.txt_name_bonus.text = LanguageManager.Games_Bonus();
            // Example: before SetFastEnabled the label shows Games_FastSoon, and after it a
            // language change shows Games_UnlockLevel(lvl_fast).
            this.txt_soon_fast.text = (!this.isFastEnabled) ? LanguageManager.Games_FastSoon() : LanguageManager.Games_UnlockLevel(this.lvl_fast);
            this.txt_lvl_big.text = LanguageManager.Games_UnlockLevel(this.lvl_big);
            this.txt_lvl_professional.text = LanguageManager.Games_UnlockLevel(this.lvl_professional);
            this.txt_lvl_bonus.text = LanguageManager.Games_UnlockLevel(this.lvl_bonus);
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

        public void SetFastEnabled()
        {
            // Only sets the flag; no label changes until Translate next runs.
            isFastEnabled = true;
        }
    }
}
