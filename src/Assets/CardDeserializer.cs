using UnityEngine;

namespace WelbeLix
{
    // A card as the server writes it: its rank then its suit letter, "7H", "10S", "QD", "AC".
    // type indexes the suits as CardsManager holds them (hearts, diamonds, spades, clubs),
    // number the ranks from seven to ace.
    public static class CardDeserializer
    {
        #region Fields

        private static readonly string[] suits = { "H", "D", "S", "C" };
        private static readonly string[] ranks = { "7", "8", "9", "10", "J", "Q", "K", "A" };

        #endregion

        #region Get

        public static void GetNumbers(string card, ref int type, ref int number)
        {
            string text = card == null ? string.Empty : card.Trim().ToUpperInvariant();
            if (text.Length >= 2)
            {
                int suit = System.Array.IndexOf(suits, text.Substring(text.Length - 1));
                int rank = System.Array.IndexOf(ranks, text.Substring(0, text.Length - 1));
                if (suit >= 0 && rank >= 0)
                {
                    type = suit;
                    number = rank;
                    return;
                }
            }

            Debug.LogWarning("CardDeserializer: unknown card " + card);
        }

        public static string GetCard(int type, int number)
        {
            return ranks[number] + suits[type];
        }

        #endregion
    }
}
