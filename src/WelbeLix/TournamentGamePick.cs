/*
 * Shows three tournament game buttons, each calling TournamentManager.PlayGame with its type.
 * Bet-and-win pairs and minimum levels come in through static methods and sit in static
 * dictionaries shared by every instance. They are read each time Open runs, so values set after
 * Open show only on the next Open. A type with no stored minimum is never locked, and one with no
 * stored bet keeps its cost text unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace WelbeLix
{
    // The choice of a tournament game: micro, big or professional, each with its bet and win from the game config,
    // big and professional locked below their minimum level.
    public class TournamentGamePick : TournamentPanel
    {
        // The game config comes before the panel first opens, so it is kept here until then
        private static Dictionary<string, int[]> betWins = new Dictionary<string, int[]>();
        /// <summary>
        /// Maps a type to the level needed to play it. Micro is looked up too, but it has no level
        /// text to show.
        /// </summary>
        private static Dictionary<string, int> minimumLevels = new Dictionary<string, int>();

        [SerializeField] private Button microButton;
        [SerializeField] private Button bigButton;
        [SerializeField] private Button professionalButton;

        [Space]
        [SerializeField] private TextPic microCostText;
        [SerializeField] private TextPic bigCostText;
        [SerializeField] private TextPic professionalCostText;

        [Space]
        [SerializeField] private Text bigLevelText;
        [SerializeField] private Text professionalLevelText;

        protected override void Awake()
        {
            base.Awake();
            microButton.onClick.AddListener(() => { TournamentManager.PlayGame("micro"); });
            bigButton.onClick.AddListener(() => { TournamentManager.PlayGame("big"); });
            professionalButton.onClick.AddListener(() => { TournamentManager.PlayGame("professional"); });
        }

        public static void SetBetWin(string type, int bet, int win)
        {
            // Stored as {bet, win}; a later call for the same type replaces the pair.
            betWins[type] = new[] { bet, win };
        }

        public static void SetMinimumLevel(string type, int level)
        {
            minimumLevels[type] = level;
        }

        public void Open(string name, long endDate)
        {
            OpenPanel(name, endDate);

            SetGame("micro", microButton, microCostText, null);
            SetGame("big", bigButton, bigCostText, bigLevelText);
            SetGame("professional", professionalButton, professionalCostText, professionalLevelText);
        }

        private void SetGame(string type, Button button, TextPic costText, Text levelText)
        {
            int[] betWin;
            if (betWins.TryGetValue(type, out betWin))
                costText.text = "chip " + " " + LanguageManager.Games_Cost(betWin[0], betWin[1]);

            int level;
            // Locked only when a minimum is stored and the player is below it. For example, a
            // minimum of 5 locks a player at level 4 but not one at level 5.
            bool locked = minimumLevels.TryGetValue(type, out level) && Account.level < level;

            button.interactable = !locked;
            if (levelText != null)
            {
                levelText.gameObject.SetActive(locked);
                // With no stored minimum, level is 0 here, but the text stays hidden because
                // locked is false.
                levelText.text = LanguageManager.Games_UnlockLevel(level);
            }
        }
    }
}
