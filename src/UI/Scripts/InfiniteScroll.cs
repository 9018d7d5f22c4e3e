using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    // The cash games list: one card a game in a horizontal ScrollRect. While it scrolls (ScrollerFocus says when),
    // a card that leaves one end comes back at the other, so the list has no end. The training card shows only
    // for new players; a game above the player's level shows locked (its lock sign on, its button off).
    public class InfiniteScroll : MonoBehaviour
    {
        public static InfiniteScroll instance;

        [System.Serializable]
        public class GameCard
        {
            public string gameName;
            public Button button;
            public GameObject lockGameobject;
        }

        [SerializeField] private ScrollRect scrollView;
        /// <summary>
        /// Distance between neighbouring shown cards in the content's local units. Wrap also uses
        /// it as each card's share of the row's length.
        /// </summary>
        [SerializeField] private float cardSpacing = 600f;
        // fast, micro, big, training, professional, bonus: a card each, in the list's order
        [SerializeField] private GameCard[] cards;

        /// <summary>
        /// Wrap runs in Update only while this is true. SetScroll sets it.
        /// </summary>
        private bool scrolling;

        private InfiniteScroll()
        {
            instance = this;
        }

        private void Start()
        {
            Layout();
        }

        private void Update()
        {
            if (scrolling)
                Wrap();
        }

        public void SetScroll(bool scrolling)
        {
            this.scrolling = scrolling;
        }

        /// <summary>
        /// Layout runs again only when the training card's shown state actually changes, so the
        /// shown cards close up or make room without leaving a gap.
        /// </summary>
        public void SetTrainingActive(bool active)
        {
            GameCard training = Find("training");
            if (training != null && training.button.gameObject.activeSelf != active)
            {
                training.button.gameObject.SetActive(active);
                Layout();
            }
        }

        public void Lock(List<string> gameNames)
        {
            foreach (string gameName in gameNames)
                SetLocked(gameName, true);
        }

        public void Unlock(string gameName)
        {
            SetLocked(gameName, false);
        }

        /// <summary>
        /// A name with no matching card is ignored. Only the Button component is turned off, so a
        /// locked card stays visible.
        /// </summary>
        private void SetLocked(string gameName, bool locked)
        {
            GameCard card = Find(gameName);
            if (card == null)
                return;

            card.lockGameobject.SetActive(locked);
            card.button.enabled = !locked;
        }

        private GameCard Find(string gameName)
        {
            foreach (GameCard card in cards)
            {
                if (card.gameName == gameName)
                    return card;
            }
            return null;
        }

        // The shown cards side by side, in their sibling order, the first at the content's origin
        private void Layout()
        {
            float x = 0f;
            foreach (Transform card in scrollView.content)
            {
                // A hidden card takes no slot. With three shown cards and spacing 600, they sit at
                // 0, 600 and 1200.
                if (!card.gameObject.activeSelf)
                    continue;

                card.localPosition = new Vector3(x, card.localPosition.y, card.localPosition.z);
                x += cardSpacing;
            }
        }

        // A card farther than half the row from the view's centre moves to the other end of the row
        private void Wrap()
        {
            RectTransform content = scrollView.content;
            List<Transform> shown = new List<Transform>();
            foreach (Transform card in content)
            {
                if (card.gameObject.activeSelf)
                    shown.Add(card);
            }

            // Length of the loop of shown cards. Six cards at 600 give 3600, so a card wraps once
            // it is more than 1800 to either side. With no shown cards this is 0 and nothing
            // moves.
            float row = shown.Count * cardSpacing;
            int front = 0;

            foreach (Transform card in shown)
            {
                // Card position in the content's parent space, which changes as the content
                // scrolls.
                float x = content.localPosition.x + card.localPosition.x;

                if (x < -row / 2f)
                {
                    // Shifting by exactly one row keeps the spacing. Moving the sibling keeps
                    // sibling order equal to left-to-right order, which Layout relies on.
                    card.localPosition += new Vector3(row, 0f, 0f);
                    card.SetAsLastSibling();
                }
                else if (x > row / 2f)
                {
                    card.localPosition -= new Vector3(row, 0f, 0f);
                    // front counts the cards sent to the start in this pass, so several of them
                    // keep their relative order.
                    card.SetSiblingIndex(front++);
                }
            }
        }
    }
}
