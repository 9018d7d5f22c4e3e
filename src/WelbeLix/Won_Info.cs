/*
 * Fills a two-column score table from the server's parallel arrays, then hides it on a timer. Show
 * is static and draws on the one instance that the constructor stored. It writes each side's rows
 * through SetLines, which sorts every typed entry into one of six rows with RowOf. It then sets
 * the multiplier badges, the ribbon and the suit icon, and restarts HideIE so that each new Show
 * starts a fresh countdown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    // The round's score table: our lines and theirs (order, taken, tierce, blot, 100/4x, total),
    // the round's multipliers, its ribbon and the contract's suit. Shown for a few seconds at the end of each round.
    public class Won_Info : MonoBehaviour
    {
        /// <summary>
        /// These indexes point both into usTexts/themTexts and into the lines array that SetLines
        /// builds.
        /// </summary>
        private const int OrderRow = 0, TakenRow = 1, TierceRow = 2, BlotRow = 3, OtherRow = 4, TotalRow = 5;

        /// <summary>
        /// The constructor sets this, so Show uses the most recently constructed Won_Info, and one
        /// must exist before Show is first called.
        /// </summary>
        private static Won_Info instance;

        // One Text a row, in the rows' order above (6 each)
        [SerializeField] private Text[] usTexts;
        [SerializeField] private Text[] themTexts;

        [Space]
        [SerializeField] private GameObject orderX2Gameobject;
        [SerializeField] private GameObject contraX2Gameobject;
        [SerializeField] private GameObject contraX4Gameobject;

        [Space]
        [SerializeField] private GameObject ribbonGameobject;
        [SerializeField] private Text ribbonText;
        [SerializeField] private Image ribbonImage;

        [Space]
        [SerializeField] private Image contractSuitImage;
        [SerializeField] private Sprite[] suitSprites;

        [SerializeField] private float showTime = 6f;

        private Won_Info()
        {
            instance = this;
        }

        /// <summary>
        /// type1, value1 and multiple1 are parallel arrays for our side, and type2, value2 and
        /// multiple2 are the same for theirs. unroundedPlayerScores[0] and [1] become the bracketed
        /// figure in each side's taken row. A missing entry passes -1, which SetLines treats as
        /// none.
        /// </summary>
        public static void Show(string[] type1, int[] value1, int[] multiple1, int[] unroundedPlayerScores, string[] type2, int[] value2, int[] multiple2, bool orderX2, bool contraX2, bool contraX4, string ribbonCase, string ribbonColor, int contractSuit)
        {
            instance.gameObject.SetActive(true);

            instance.SetLines(instance.usTexts, type1, value1, multiple1, unroundedPlayerScores.Length > 0 ? unroundedPlayerScores[0] : -1);
            instance.SetLines(instance.themTexts, type2, value2, multiple2, unroundedPlayerScores.Length > 1 ? unroundedPlayerScores[1] : -1);

            instance.orderX2Gameobject.SetActive(orderX2);
            instance.contraX2Gameobject.SetActive(contraX2);
            instance.contraX4Gameobject.SetActive(contraX4);

            instance.SetRibbon(ribbonCase, ribbonColor);
            instance.SetContractSuit(contractSuit);

            // Stopping the old coroutine first means a second Show within showTime gets its full
            // time, instead of being hidden by the earlier timer.
            instance.StopAllCoroutines();
            instance.StartCoroutine(instance.HideIE());
        }

        /// <summary>
        /// Builds one string per row, joining with ", " the entries that land in the same row.
        /// Example: types {"taken","tierce","Terz"}, values {81,20,50}, multiples {1,2,1} and
        /// unroundedTaken 78 give Taken "81 (78)" and Tierce "20 x2, 50".
        /// </summary>
        private void SetLines(Text[] texts, string[] types, int[] values, int[] multiples, int unroundedTaken)
        {
            string[] lines = new string[texts.Length];

            // The loop stops at the shorter of types and values, and multiples may be shorter than
            // either.
            for (int i = 0; i < types.Length && i < values.Length; i++)
            {
                int row = RowOf(types[i]);
                // If fewer Texts are wired than there are rows, entries for the missing rows are
                // dropped instead of throwing.
                if (row >= lines.Length)
                    continue;

                string line = values[i].ToString();

                if (i < multiples.Length && multiples[i] > 1)
                    line += " x" + multiples[i];

                if (row == TakenRow && unroundedTaken >= 0)
                    line += " (" + unroundedTaken + ")";

                lines[row] = lines[row] == null ? line : lines[row] + ", " + line;
            }

            for (int i = 0; i < texts.Length; i++)
            {
                // A row that no entry reached shows "-".
                texts[i].text = lines[i] ?? "-";
            }
        }

        // The server names the order, the taken points and the total; the rest are the combinations declared in the round
        private static int RowOf(string type)
        {
            // Matching ignores case, so "Taken" and "TAKEN" both give TakenRow, and every type not
            // listed falls into OtherRow.
            switch (type.ToLowerInvariant())
            {
                case "order":
                    return OrderRow;
                case "taken":
                    return TakenRow;
                case "tierce":
                case "terz":
                    return TierceRow;
                case "blot":
                case "belote":
                    return BlotRow;
                case "total":
                    return TotalRow;
                default:
                    return OtherRow;
            }
        }

        private void SetRibbon(string ribbonCase, string ribbonColor)
        {
            // A null or empty case hides the ribbon, but its text is still assigned.
            ribbonGameobject.SetActive(!string.IsNullOrEmpty(ribbonCase));
            ribbonText.text = ribbonCase;

            // Colour names are matched exactly and case-sensitively, and any other value,
            // including null, gives white.
            switch (ribbonColor)
            {
                case "red":
                    ribbonImage.color = Color.red;
                    break;
                case "green":
                    ribbonImage.color = Color.green;
                    break;
                case "blue":
                    ribbonImage.color = Color.blue;
                    break;
                case "yellow":
                    ribbonImage.color = Color.yellow;
                    break;
                default:
                    ribbonImage.color = Color.white;
                    break;
            }
        }

        private void SetContractSuit(int contractSuit)
        {
            // An index outside the sprites, such as -1 or 4 with four sprites, hides the image
            // instead of throwing, and the old sprite stays on it unseen.
            bool hasSuit = contractSuit >= 0 && contractSuit < suitSprites.Length;

            contractSuitImage.enabled = hasSuit;
            if (hasSuit)
                contractSuitImage.sprite = suitSprites[contractSuit];
        }

        private IEnumerator HideIE()
        {
            // WaitForSeconds runs on scaled time, and the coroutine also ends if the object is
            // deactivated first.
            yield return new WaitForSeconds(showTime);
            gameObject.SetActive(false);
        }
    }
}
