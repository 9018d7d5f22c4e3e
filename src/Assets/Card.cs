using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WelbeLix
{
    // One of the 32 cards on the table. CardsManager moves the card's object; the card shows its face or back,
    // its shadows, its trump mark and whether it may be played, and plays itself when the player touches it.
    public class Card : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerClickHandler
    {
        #region Fields

        // Where the card sits in CardsManager's arrays: suit (0 hearts, 1 diamonds, 2 spades, 3 clubs), rank (0 seven ... 7 ace)
        [SerializeField] private int cardType;
        [SerializeField] private int cardNumber;

        [Space]
        [SerializeField] private Image image;
        [SerializeField] private Sprite frontSprite;
        [SerializeField] private Sprite backSprite;

        [Space]
        // Shadow 0: a card lying on the table or flying to a player; shadow 1: a card in the player's hand
        [SerializeField] private Image boardShadow;
        [SerializeField] private Image handShadow;
        [SerializeField] private GameObject trumpMark;

        [Space]
        [SerializeField] private Color playableColor = Color.white;
        [SerializeField] private Color unplayableColor = new Color(0.55f, 0.55f, 0.55f, 1f);
        [SerializeField] private float selectOffset = 40f;
        [SerializeField] private float shadowFadeTime = 0.3f;

        private CardsManager cardsManager;

        private bool interactable;
        private bool showsBack = true;
        private bool isTrump;
        private bool selected;

        #endregion

        #region State

        public void ResetCard()
        {
            interactable = false;
            isTrump = false;
            unselectCard();
            DisableShadows();
            image.color = playableColor;
            SetBackImage(true);
        }

        public void SetBackImage(bool back)
        {
            showsBack = back;
            image.sprite = back ? backSprite : frontSprite;
            trumpMark.SetActive(isTrump && !back);
        }

        public void SetForBoard(int shadow)
        {
            interactable = false;
            unselectCard();
            image.color = playableColor;
            SetBackImage(false);
            EnableShadow(shadow, true);
        }

        // In the player's hand while it is not the player's turn
        public void SetForPlayerUnplayable()
        {
            interactable = false;
            unselectCard();
            image.color = playableColor;
        }

        // On the player's turn: a card the rules allow stays bright and may be touched, the others dim
        public void SetActiveForPlay(bool active)
        {
            interactable = active;
            image.color = active ? playableColor : unplayableColor;
            if (!active)
                unselectCard();
        }

        public void SetInteractable(bool value)
        {
            interactable = value;
            if (!value)
                unselectCard();
        }

        public void SetNonInteractable()
        {
            SetInteractable(false);
        }

        public void SetTrump()
        {
            isTrump = true;
            trumpMark.SetActive(!showsBack);
        }

        #endregion

        #region Shadows

        public void EnableShadow(int index, bool instant = false)
        {
            Image shadow = index == 0 ? boardShadow : handShadow;
            Image other = index == 0 ? handShadow : boardShadow;

            other.DOKill();
            other.enabled = false;

            shadow.DOKill();
            shadow.enabled = true;
            Color color = shadow.color;
            if (instant)
            {
                color.a = 1f;
                shadow.color = color;
            }
            else
            {
                color.a = 0f;
                shadow.color = color;
                shadow.DOFade(1f, shadowFadeTime);
            }
        }

        public void DisableShadows()
        {
            boardShadow.DOKill();
            handShadow.DOKill();
            boardShadow.enabled = false;
            handShadow.enabled = false;
        }

        #endregion

        #region Touch

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!interactable || selected)
                return;

            selected = true;
            image.rectTransform.localPosition += new Vector3(0f, selectOffset, 0f);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            unselectCard();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!interactable)
                return;

            interactable = false;
            if (cardsManager == null)
                cardsManager = FindObjectOfType<CardsManager>();
            cardsManager.CardSelected(cardType, cardNumber);
        }

        public void unselectCard()
        {
            if (!selected)
                return;

            selected = false;
            image.rectTransform.localPosition -= new Vector3(0f, selectOffset, 0f);
        }

        #endregion
    }
}
