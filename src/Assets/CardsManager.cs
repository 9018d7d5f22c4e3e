/*
 * Drives every card movement on the table for one card game, from dealing and fanning the local
 * hand to playing, announcing, collecting and resetting cards, all through DOTween tweens on UI
 * RectTransforms. Three suit-indexed tables (layout rects, Card components and separate
 * announcement visuals) are built in Start and then addressed as [type][number] by every public
 * method. The local hand is held as two parallel lists, playerCards and playerCardRects, which
 * must stay in the same order because fan positions are computed from list indices. A pending
 * local play is remembered so that a later confirmation can either accept it or swap in a
 * different card and restore the hand.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WelbeLix
{
    public class CardsManager : MonoBehaviour
    {
        [SerializeField]
        private RectTransform[] heartRects, diamondRects, spadeRects, clubRects;
        /// <summary>
        /// Suit-indexed view over the four serialized rect arrays, filled by GetCards; index 0 is
        /// hearts, 1 diamonds, 2 spades, 3 clubs, and the same order is used for cards and
        /// cardVisuals.
        /// </summary>
        private RectTransform[][] cardRects;
        [SerializeField]
        private Card[] heartCards, diamondCards, spadeCards, clubCards;
        private Card[][] cards;
        /// <summary>
        /// Rects of the local hand in fan order; element i always pairs with playerCards[i].
        /// </summary>
        private List<RectTransform> playerCardRects = new List<RectTransform>();
        private List<Card> playerCards = new List<Card>();
        [SerializeField]
        private RectTransform[] heartVisualRects, diamondVisualRects, spadeVisualRects, clubVisualRects;
        private RectTransform[][] cardVisuals;
        /// <summary>
        /// Cards currently on the board in play order; the last entry sets the draw order of the
        /// next played card and CollectCards empties it.
        /// </summary>
        private List<RectTransform> cardsOnBoard = new List<RectTransform>();
        /// <summary>
        /// Cards not in the local hand that make up the deal pile; the deal methods pop from its
        /// end as they send cards away.
        /// </summary>
        private List<RectTransform> otherCardRects;
        private List<Card> otherCards;
        /// <summary>
        /// Shared by the deal-start callbacks so that each tween start knows which pile card it is
        /// and when to play the deal sound.
        /// </summary>
        private int otherCardsCounter = 0;
        [SerializeField]
        private Transform playerCardsPositionTransform;
        private GameManager gameManager;
        private Card selectedCard;
        private float cardsStartSize = .7f;
        [SerializeField]
        private float cardsPlayStartSize = .2f;
        [SerializeField]
        private RectTransform cardsDivideStartPositionRect;
        [SerializeField]
        private AnimationCurve cardsDivideAnimationCurve, cardPlayAnimationCurve;
        [SerializeField]
        private float cardPlayTime;
        [SerializeField]
        private RectTransform playerCardToRect;
        private Vector3 cardsStartSizeVector = new Vector3(.7f, .7f, 1f);
        /// <summary>
        /// Card of the local play awaiting confirmation; -1 in both means nothing is pending.
        /// </summary>
        private int playerPlayedCardType = -1, playerPlayedCardNumber = -1;
        /// <summary>
        /// Hand snapshot taken before the pending card was removed, used to put it back at its old
        /// index if the confirmation names another card.
        /// </summary>
        private List<RectTransform> latestPlayerCardRects = new List<RectTransform>();
        private List<Card> latestPlayerCards = new List<Card>();
        [SerializeField]
        private float announcementDelay = 0.21f, announcementTime = .3f, announcementTime2 = 0.4f;
        [SerializeField]
        private Ease announcementEase = Ease.OutBack;
        void Start()
        {
            // Start must run before any public method, because every method indexes cards and
            // cardRects built here.
            gameManager = FindObjectOfType<GameManager>();
            GetCards();
        }
        private void GetCards()
        {
            cardRects = new RectTransform[4][];
            cardRects[0] = heartRects;
            cardRects[1] = diamondRects;
            cardRects[2] = spadeRects;
            cardRects[3] = clubRects;

            cards = new Card[4][];
            cards[0] = heartCards;
            cards[1] = diamondCards;
            cards[2] = spadeCards;
            cards[3] = clubCards;

            cardVisuals = new RectTransform[4][];
            cardVisuals[0] = heartVisualRects;
            cardVisuals[1] = diamondVisualRects;
            cardVisuals[2] = spadeVisualRects;
            cardVisuals[3] = clubVisualRects;
        }
        /// <summary>
        /// Shows a card played from another seat: it appears at from with the small play scale,
        /// then moves to the local point to while growing to cardsStartSize in half the play time.
        /// </summary>
        public void PlayCard(int number, int type, Vector3 from, Vector3 to, Vector3 rotation)
        {
            cards[type][number].SetForBoard(0);
            cardsOnBoard.Add(cardRects[type][number]);
            cardRects[type][number].position = from;
            cardRects[type][number].DOKill(true);
            cardRects[type][number].DOLocalMove(to, cardPlayTime).SetEase(cardPlayAnimationCurve);
            cardRects[type][number].localScale = new Vector3(cardsPlayStartSize, cardsPlayStartSize, 1);
            cardRects[type][number].DOScale(cardsStartSize, cardPlayTime / 2);
            cardRects[type][number].localEulerAngles = rotation;
            // The first board card takes sibling index 1; each later one goes directly above the
            // previous board card, so later plays draw on top.
            if (cardsOnBoard.Count == 1)
            {
                cardRects[type][number].SetSiblingIndex(1);
            }
            else
            {
                cardRects[type][number].SetSiblingIndex(cardsOnBoard[cardsOnBoard.Count - 2].GetSiblingIndex() + 1);
            }
            SoundManager.instance.PlaySingle("Play Card");
        }
        /// <summary>
        /// Plays a card from the local hand at once, before any confirmation, and records it as
        /// pending so SetPlayerPlayedCard can keep or undo it.
        /// </summary>
        public void PlayPlayerCard(int number, int type, Vector3 to)
        {
            playerPlayedCardNumber = number;
            playerPlayedCardType = type;
            // Snapshots are copied before the card is removed so the hand order before the play is
            // kept.
            latestPlayerCardRects = new List<RectTransform>(playerCardRects);
            latestPlayerCards = new List<Card>(playerCards);
            cards[type][number].SetForBoard(0);
            cardsOnBoard.Add(cardRects[type][number]);
            if (cardsOnBoard.Count == 1)
            {
                cardRects[type][number].SetSiblingIndex(1);
            }
            else
            {
                cardRects[type][number].SetSiblingIndex(cardsOnBoard[cardsOnBoard.Count - 2].GetSiblingIndex() + 1);
            }

            Vector3 localPosition = cardRects[type][number].localPosition;
            // Completing earlier tweens first lets them reach their end values, so they cannot
            // keep moving the card after the new tweens start.
            cardRects[type][number].DOKill(true);
            cardRects[type][number].DOLocalRotate(Vector3.zero, cardPlayTime).SetEase(cardPlayAnimationCurve);
            cardRects[type][number].DOMove(to, cardPlayTime).SetEase(cardPlayAnimationCurve);
            cardRects[type][number].DOScale(cardsStartSize, cardPlayTime / 2).SetEase(cardPlayAnimationCurve);
            // The whole hand is locked and unselected so no second card can be chosen while this
            // play is in flight.
            for (int i = 0; i < playerCards.Count; i++)
            {
                playerCards[i].SetNonInteractable();
            }
            for (int i = 0; i < playerCards.Count; i++)
            {
                playerCards[i].unselectCard();
            }
            playerCards.Remove(cards[type][number]);
            playerCardRects.Remove(cardRects[type][number]);
            PlayerCardsReposition();
            SoundManager.instance.PlaySingle("Play Card");
        }
        /// <summary>
        /// Applies the card that actually counts as the local play. With nothing pending, it plays
        /// that card now and sends it to playerCardToRect. If it matches the pending card, only the
        /// pending state is cleared. If it differs, the pending card goes back into the hand and
        /// the named card replaces it on the board.
        /// </summary>
        public void SetPlayerPlayedCard(int number, int type)
        {
            if (playerPlayedCardNumber != -1)
            {
                if (number != playerPlayedCardNumber || type != playerPlayedCardType)
                {
                    // The pending card is reinserted at its index in the snapshot, which restores
                    // the old order; for example, snapshot [A,B,C] with B pending gives hand
                    // [A,C], and inserting B at 1 gives [A,B,C] again before the confirmed card is
                    // removed.
                    playerCardRects.Insert(latestPlayerCardRects.LastIndexOf(cardRects[playerPlayedCardType][playerPlayedCardNumber]), cardRects[playerPlayedCardType][playerPlayedCardNumber]);
                    playerCards.Insert(latestPlayerCards.LastIndexOf(cards[playerPlayedCardType][playerPlayedCardNumber]), cards[playerPlayedCardType][playerPlayedCardNumber]);
                    playerCardRects.Remove(cardRects[type][number]);
                    playerCards.Remove(cards[type][number]);
                    cardsOnBoard.Remove(cardRects[playerPlayedCardType][playerPlayedCardNumber]);
                    cardsOnBoard.Add(cardRects[type][number]);
                    // The replacement takes the returned card's sibling index, so it keeps that
                    // card's place in the board draw order.
                    cardRects[type][number].SetSiblingIndex(cardRects[playerPlayedCardType][playerPlayedCardNumber].GetSiblingIndex());
                    cards[type][number].SetForBoard(0);
                    Vector3 localPosition = cardRects[type][number].localPosition;
                    cardRects[type][number].DOKill();
                    cardRects[type][number].DOLocalRotate(Vector3.zero, cardPlayTime).SetEase(cardPlayAnimationCurve);
                    cardRects[type][number].DOLocalMove(playerCardToRect.localPosition, cardPlayTime).SetEase(cardPlayAnimationCurve);
                    cardRects[type][number].DOScale(cardsStartSize, cardPlayTime / 2).SetEase(cardPlayAnimationCurve);

                    // Hand rects are given sibling indices from 4 upward, in fan order;
                    // PlayerCardsReposition then animates the returned card back into its fan
                    // slot.
                    for (int i = 0; i < playerCardRects.Count; i++)
                    {
                        playerCardRects[i].SetSiblingIndex(4 + i);
                        playerCards[i].SetNonInteractable();
                        playerCards[i].unselectCard();
                    }
                    PlayerCardsReposition();
                    // The snapshot is refreshed to the corrected hand, and pending is cleared, so
                    // a repeated confirmation falls into the nothing-pending branch.
                    latestPlayerCardRects = new List<RectTransform>(playerCardRects);
                    latestPlayerCards = new List<Card>(playerCards);
                    playerPlayedCardNumber = -1;
                    playerPlayedCardType = -1;
                    SoundManager.instance.PlaySingle("Play Card");
                }
                else
                {
                    playerPlayedCardNumber = -1;
                    playerPlayedCardType = -1;
                }
            }
            else
            {
                playerPlayedCardNumber = -1;
                playerPlayedCardType = -1;
                latestPlayerCardRects = new List<RectTransform>(playerCardRects);
                latestPlayerCards = new List<Card>(playerCards);

                cards[type][number].SetForBoard(0);
                cardsOnBoard.Add(cardRects[type][number]);
                if (cardsOnBoard.Count == 1)
                {
                    cardRects[type][number].SetSiblingIndex(1);
                }
                else
                {
                    cardRects[type][number].SetSiblingIndex(cardsOnBoard[cardsOnBoard.Count - 2].GetSiblingIndex() + 1);
                }
                Vector3 localPosition = cardRects[type][number].localPosition;
                cardRects[type][number].DOKill(true);
                cardRects[type][number].DOLocalRotate(Vector3.zero, cardPlayTime).SetEase(cardPlayAnimationCurve);
                cardRects[type][number].DOLocalMove(playerCardToRect.localPosition, cardPlayTime).SetEase(cardPlayAnimationCurve);
                cardRects[type][number].DOScale(cardsStartSize, cardPlayTime / 2).SetEase(cardPlayAnimationCurve);
                for (int i = 0; i < playerCards.Count; i++)
                {
                    playerCards[i].SetNonInteractable();
                }
                for (int i = 0; i < playerCards.Count; i++)
                {
                    playerCards[i].unselectCard();
                }
                playerCards.Remove(cards[type][number]);
                playerCardRects.Remove(cardRects[type][number]);
                PlayerCardsReposition();
                SoundManager.instance.PlaySingle("Play Card");
            }
        }
        /// <summary>
        /// cardNumber and cardType are parallel arrays naming the cards to mark. Every hand card is
        /// first switched off, and then only the listed ones get the active flag, so empty arrays
        /// leave the whole hand inactive.
        /// </summary>
        public void MarkPlayableCards(bool active, int[] cardNumber, int[] cardType)
        {
            for (int i = 0; i < playerCards.Count; i++)
            {
                playerCards[i].SetActiveForPlay(false);
            }
            for (int i = 0; i < cardNumber.Length; i++)
            {
                cards[cardType[i]][cardNumber[i]].SetActiveForPlay(active);
            }
        }
        public void MarkPlayerCards(bool active)
        {
            for (int i = 0; i < playerCards.Count; i++)
            {
                playerCards[i].SetActiveForPlay(active);
            }
        }
        private void SetPlayerCardsUnplayable()
        {
            for (int i = 0; i < playerCards.Count; i++)
            {
                playerCards[i].SetForPlayerUnplayable();
            }
        }
        /// <summary>
        /// Note the swapped argument order: this receives (type, number) but passes (number, type)
        /// to the game manager. The hand is made unplayable before the event fires, so a second
        /// selection cannot get through first.
        /// </summary>
        public void CardSelected(int cardType, int cardNumber)
        {
            SetPlayerCardsUnplayable();
            gameManager.Event_CardSelected(cardNumber, cardType);
            selectedCard = null;
        }
        /// <summary>
        /// Rebuilds the hand from serialized card entries, skipping null entries;
        /// CardDeserializer.GetNumbers fills cardType and cardNumber from each entry's string form.
        /// </summary>
        public void SetPlayerCards(List<object> cardsToSet, bool isStart, bool isBazar)
        {
            playerCards = new List<Card>();
            playerCardRects = new List<RectTransform>();
            int cardNumber = 0, cardType = 0;
            for (int i = 0; i < cardsToSet.Count; i++)
            {
                if (cardsToSet[i] == null)
                {
                    continue;
                }
                CardDeserializer.GetNumbers(cardsToSet[i].ToString(), ref cardType, ref cardNumber);
                playerCards.Add(cards[cardType][cardNumber]);
                playerCardRects.Add(cardRects[cardType][cardNumber]);
            }
            // A starting hand is dealt with the full animation. Otherwise, for example on
            // reconnect, the hand is laid straight into the fan, and isBazar also rebuilds the
            // face-down pile.
            if (isStart)
            {
                GiveCardsToUsers();
            }
            else
            {
                for (int i = 0; i < playerCardRects.Count; i++)
                {
                    playerCards[i].SetForPlayerUnplayable();
                    playerCardRects[i].SetSiblingIndex(4 + i);
                }
                PlayerCardsReposition();
                if (isBazar)
                {
                    SetLeftoverCardsReconnect();
                }
            }
        }
        /// <summary>
        /// Rebuilds the face-down deal pile after a reconnect. It walks suits and numbers in table
        /// order, takes cards that are not in the hand, and stops once 12 have been collected. Each
        /// pile card is stacked at the pile position with a 12 degree tilt. The loops use the
        /// hearts array length for every suit.
        /// </summary>
        private void SetLeftoverCardsReconnect()
        {
            Vector3 initialDivideStartPosition = cardsDivideStartPositionRect.localPosition;
            Vector3 aboveDivideStartPosition = new Vector3(initialDivideStartPosition.x, 1500, 0);

            otherCardRects = new List<RectTransform>();
            otherCards = new List<Card>();

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < cardRects[0].Length; j++)
                {
                    RectTransform card = cardRects[i][j];
                    if (!playerCardRects.Contains(card))
                    {
                        cards[i][j].SetBackImage(true);
                        cards[i][j].DisableShadows();
                        cards[i][j].SetInteractable(false);
                        otherCardRects.Add(card);
                        otherCards.Add(card.GetComponent<Card>());
                        // Pile sibling indices start at 13 and step by 10 per suit, for example 13
                        // + 2*10 + 4 = 37 for spades number 4, keeping them above the hand's
                        // slots.
                        card.SetSiblingIndex(13 + i * 10 + j);
                        card.localScale = cardsStartSizeVector;
                        card.localEulerAngles = new Vector3(0, 0, 12);
                        card.localPosition = initialDivideStartPosition;
                    }
                    if (otherCardRects.Count >= 12)
                    {
                        break;
                    }
                }
                if (otherCardRects.Count >= 12)
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Inserts the remaining dealt cards into the hand face down and then animates them in.
        /// Each index in lastCardIndices is applied in turn, so it refers to the hand as already
        /// changed by earlier inserts. Both lists must have the same count.
        /// </summary>
        public void SetLastCards(List<object> cardsToSet, List<object> lastCardIndices)
        {
            List<RectTransform> lastCardRects = new List<RectTransform>();
            int cardNumber = 0, cardType = 0;
            for (int i = 0; i < cardsToSet.Count; i++)
            {
                CardDeserializer.GetNumbers(cardsToSet[i].ToString(), ref cardType, ref cardNumber);
                playerCards.Insert(System.Convert.ToInt32(lastCardIndices[i]), cards[cardType][cardNumber]);
                playerCardRects.Insert(System.Convert.ToInt32(lastCardIndices[i]), cardRects[cardType][cardNumber]);
                cards[cardType][cardNumber].SetBackImage(true);
                cards[cardType][cardNumber].DisableShadows();
                cards[cardType][cardNumber].SetInteractable(false);
                lastCardRects.Add(cardRects[cardType][cardNumber]);
            }
            GiveLastCardsToUsers(lastCardRects);
        }
        /// <summary>
        /// Plays the opening deal. Every card drops from y = 1500 onto the pile over startDelay,
        /// then three rounds of five pile cards fly out to the right, the top and the left. The
        /// hand then slides in and is fanned. This needs at least 15 pile cards and a non-empty
        /// hand.
        /// </summary>
        private void GiveCardsToUsers()
        {
            Vector3 initialDivideStartPosition = cardsDivideStartPositionRect.localPosition;
            Vector3 aboveDivideStartPosition = new Vector3(initialDivideStartPosition.x, 1500, 0);
            RectTransform card;

            float startDelay = 1f;

            otherCardRects = new List<RectTransform>();
            otherCards = new List<Card>();
            for (int i = 0; i < playerCardRects.Count; i++)
            {
                // Hand cards get the lowest sibling indices here, so pile cards (13 and up) draw
                // above them during the deal.
                playerCardRects[i].SetSiblingIndex(i);
            }
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < cardRects[0].Length; j++)
                {
                    cards[i][j].SetBackImage(true);
                    cards[i][j].DisableShadows();
                    cards[i][j].SetInteractable(false);
                    card = cardRects[i][j];
                    if (!playerCardRects.Contains(card))
                    {
                        otherCardRects.Add(card);
                        otherCards.Add(card.GetComponent<Card>());
                        card.SetSiblingIndex(13 + i * 10 + j);
                    }
                    card.DOKill();
                    card.localScale = cardsStartSizeVector;
                    card.localEulerAngles = new Vector3(0, 0, 12);
                    card.localPosition = aboveDivideStartPosition;
                    card.DOLocalMove(initialDivideStartPosition, startDelay);
                }
            }

            // Only the first hand card gets this shadow call during the deal;
            // PlayerCardsFirstReposition later enables shadows on the whole hand.
            playerCards[0].EnableShadow(1, true);

            int lastIndex = otherCardRects.Count - 1;
            otherCardsCounter = 0;
            int cardInHand = 0;
            // Each card first slides to an offset stack beside the pile, curve(4..0) scaled by 45
            // in x and 33 in y, and then flies off to its seat. First round: arrivals start at 1.0
            // to 1.4 s and departures at 1.70 to 1.74 s.
            for (int i = 4; i >= 0; i--)
            {
                otherCardRects.Last().DOLocalMove(initialDivideStartPosition + new Vector3(120 + cardsDivideAnimationCurve.Evaluate(i) * 45, -100 - cardsDivideAnimationCurve.Evaluate(i) * 33, 0), 0.4f).SetDelay(startDelay + cardInHand * 0.1f).OnStart(OnDivideCardMoveStart).SetEase(Ease.OutExpo);
                otherCardRects.Last().DOLocalMove(new Vector3(1500, 0, 0), 0.4f).SetDelay(startDelay + 0.3f + 0.4f + cardInHand * 0.01f);
                otherCardRects.RemoveAt(otherCardRects.Count - 1);
                cardInHand++;
            }
            startDelay += 0.5f;
            cardInHand = 0;
            // Second round, with startDelay 1.5 and i from 5 to 9: arrival delays 2.0 to 2.4 s,
            // and departure delays 2.75 to 2.79 s toward (0, 1500).
            for (int i = 5; i < 10; i++)
            {
                otherCardRects.Last().DOLocalMove(initialDivideStartPosition + new Vector3(120 + cardsDivideAnimationCurve.Evaluate(4 - cardInHand) * 45, -100 - cardsDivideAnimationCurve.Evaluate(4 - cardInHand) * 33, 0), 0.4f).SetDelay(startDelay + i * 0.1f).OnStart(OnDivideCardMoveStart).SetEase(Ease.OutExpo);
                otherCardRects.Last().DOLocalMove(new Vector3(0, 1500, 0), 0.4f).SetDelay(startDelay + 0.8f + 0.4f + i * 0.01f);
                otherCardRects.RemoveAt(otherCardRects.Count - 1);
                cardInHand++;
            }
            startDelay += 0.5f;
            cardInHand = 0;
            // Third round, with startDelay 2.0 and i from 10 to 14: arrival delays 3.0 to 3.4 s,
            // and departure delays 3.80 to 3.84 s toward (-1500, 0).
            for (int i = 10; i < 15; i++)
            {
                otherCardRects.Last().DOLocalMove(initialDivideStartPosition + new Vector3(120 + cardsDivideAnimationCurve.Evaluate(4 - cardInHand) * 45, -100 - cardsDivideAnimationCurve.Evaluate(4 - cardInHand) * 33, 0), 0.4f).SetDelay(startDelay + i * 0.1f).OnStart(OnDivideCardMoveStart).SetEase(Ease.OutExpo);
                otherCardRects.Last().DOLocalMove(new Vector3(-1500, 0, 0), 0.4f).SetDelay(startDelay + 1.3000001f + 0.4f + i * 0.01f);
                otherCardRects.RemoveAt(otherCardRects.Count - 1);
                cardInHand++;
            }
            startDelay += 0.5f;
            // startDelay is now 2.5, so the hand starts moving at 4.5 s. Only the last hand card's
            // OnComplete calls PlayerCardsFirstReposition, so fanning waits for every card to
            // arrive.
            for (int i = 0; i < playerCardRects.Count - 1; i++)
            {
                playerCardRects[i].DOLocalMove(Vector3.zero, .5f).SetDelay(startDelay + 1.6f + 0.4f);
            }
            playerCardRects[playerCardRects.Count - 1].DOLocalMove(Vector3.zero, .5f).SetDelay(startDelay + 1.6f + 0.4f).OnComplete(PlayerCardsFirstReposition);
        }
        /// <summary>
        /// Deals the final cards: three rounds of three pile cards go right, up and left. Any pile
        /// cards left after that are sent off-screen left, and the new hand cards slide in from the
        /// pile. Needs at least 12 pile cards.
        /// </summary>
        private void GiveLastCardsToUsers(List<RectTransform> lastCardRects)
        {
            Vector3 initialDivideStartPosition = cardsDivideStartPositionRect.localPosition;
            Vector3 aboveDivideStartPosition = new Vector3(initialDivideStartPosition.x, 1500, 0);

            float startDelay = 1f;
            for (int i = 0; i < playerCardRects.Count; i++)
            {
                playerCardRects[i].SetSiblingIndex(i);
            }
            int lastIndex = otherCardRects.Count - 1;
            // Starting at 3 makes OnDivideLastCardMoveStart read otherCards from index 3 upward
            // and play the deal sound at counts 3, 6 and 9.
            otherCardsCounter = 3;
            int cardInHand = 0;
            for (int dealIndex = 15; dealIndex < 18; dealIndex++)
            {
                // Timings: the first round arrives from 1.0 s and leaves about 1.5 s. The second
                // (startDelay 1.1) arrives 1.4 to 1.6 s and leaves about 1.93 s. The third
                // (startDelay 1.2) arrives 1.8 to 2.0 s and leaves about 2.36 s.
                otherCardRects.Last().DOLocalMove(initialDivideStartPosition + new Vector3(120 + cardsDivideAnimationCurve.Evaluate(2 - cardInHand) * 45, -100 - cardsDivideAnimationCurve.Evaluate(2 - cardInHand) * 33, 0), 0.4f).SetDelay(startDelay + (dealIndex - 15) * 0.1f).OnStart(OnDivideLastCardMoveStart).SetEase(Ease.OutExpo);
                otherCardRects.Last().DOLocalMove(new Vector3(1500, 0, 0), 0.4f).SetDelay(startDelay + 0.1f + 0.4f + (dealIndex - 15) * 0.01f);
                otherCardRects.RemoveAt(otherCardRects.Count - 1);
                cardInHand++;
            }
            startDelay += 0.1f;
            cardInHand = 0;
            for (int dealIndex = 18; dealIndex < 21; dealIndex++)
            {
                otherCardRects.Last().DOLocalMove(initialDivideStartPosition + new Vector3(120 + cardsDivideAnimationCurve.Evaluate(2 - cardInHand) * 45, -100 - cardsDivideAnimationCurve.Evaluate(2 - cardInHand) * 33, 0), 0.4f).SetDelay(startDelay + (dealIndex - 15) * 0.1f).OnStart(OnDivideLastCardMoveStart).SetEase(Ease.OutExpo);
                otherCardRects.Last().DOLocalMove(new Vector3(0, 1500, 0), 0.4f).SetDelay(startDelay + .4f + 0.4f + (dealIndex - 15) * 0.01f);
                otherCardRects.RemoveAt(otherCardRects.Count - 1);
                cardInHand++;
            }
            startDelay += 0.1f;
            cardInHand = 0;
            for (int dealIndex = 21; dealIndex < 24; dealIndex++)
            {
                otherCardRects.Last().DOLocalMove(initialDivideStartPosition + new Vector3(120 + cardsDivideAnimationCurve.Evaluate(2 - cardInHand) * 45, -100 - cardsDivideAnimationCurve.Evaluate(2 - cardInHand) * 33, 0), 0.4f).SetDelay(startDelay + (dealIndex - 15) * 0.1f).OnStart(OnDivideLastCardMoveStart).SetEase(Ease.OutExpo);
                otherCardRects.Last().DOLocalMove(new Vector3(-1500, 0, 0), 0.4f).SetDelay(startDelay + .7f + 0.4f + (dealIndex - 15) * 0.01f);
                otherCardRects.RemoveAt(otherCardRects.Count - 1);
                cardInHand++;
            }
            startDelay += 0.1f;
            // The three pile cards not dealt in these rounds are placed directly off-screen at the
            // left with no tween.
            for (int i = 0; i < 3; i++)
            {
                otherCardRects[i].localPosition = new Vector3(-1500, 0, 0);
            }
            // New hand cards restart from the pile with the deal scale and tilt, then move at 2.5
            // s. The last one's completion fans the hand.
            for (int i = 0; i < lastCardRects.Count - 1; i++)
            {
                lastCardRects[i].DOKill();
                lastCardRects[i].localPosition = initialDivideStartPosition;
                lastCardRects[i].localScale = cardsStartSizeVector;
                lastCardRects[i].localEulerAngles = new Vector3(0, 0, 12);
                lastCardRects[i].DOLocalMove(Vector3.zero, .5f).SetDelay(startDelay + .8f + 0.4f);
            }
            lastCardRects[lastCardRects.Count - 1].DOKill();
            lastCardRects[lastCardRects.Count - 1].localPosition = initialDivideStartPosition;
            lastCardRects[lastCardRects.Count - 1].DOLocalMove(Vector3.zero, .5f).SetDelay(startDelay + .8f + 0.4f).OnComplete(() =>
			{
				PlayerLastCardsFirstReposition(lastCardRects);
			});
        }
        /// <summary>
        /// Runs as each opening-deal tween starts. The sound plays at counts 0, 5 and 10, the first
        /// card of each round. The shadow goes to otherCards from its end backward, which matches
        /// the order in which cards were popped from otherCardRects, because the start delays rise
        /// with each dealt card.
        /// </summary>
        private void OnDivideCardMoveStart()
        {
            if (otherCardsCounter % 5 == 0)
            {
                SoundManager.instance.PlaySingle("Deal Cards");
            }
            otherCardsCounter++;
            otherCards[otherCards.Count - otherCardsCounter].EnableShadow(0);
        }
        private void OnDivideLastCardMoveStart()
        {
            if (otherCardsCounter % 3 == 0)
            {
                SoundManager.instance.PlaySingle("Deal Cards");
            }
            otherCards[otherCardsCounter].EnableShadow(0);
            otherCardsCounter++;
        }
        /// <summary>
        /// Lays the hand on an arc of radius 3000. For n cards, halfSpread = 2.4*(n-1)/2; with 8
        /// cards it is 8.4, so card 0 sits at angle -8.4 with z rotation +8.4, and card 7 mirrors
        /// it. Every card is turned face up.
        /// </summary>
        private void PlayerCardsReposition()
        {
            float halfSpread = 2.4f * (playerCardRects.Count - 1) / 2;
            for (int i = 0; i < playerCardRects.Count; i++)
            {
                playerCards[i].SetBackImage(false);
                playerCardRects[i].DOKill();
                playerCardRects[i].DORotate(new Vector3(0, 0, halfSpread - i * 2.4f), 0.5f);
                playerCardRects[i].DOLocalMove(GetPointInCircle(3000, -halfSpread + i * 2.4f), 0.5f);
                playerCardRects[i].localScale = new Vector3(1.1f, 1.1f, 1);
            }
        }
        /// <summary>
        /// First fan after the opening deal: cards reach radius 2900 in 0.4 s, then at 0.575 s they
        /// ease out to the resting radius 3000 over 1 s. Because the second move starts after the
        /// first ends, the two tweens do not overlap.
        /// </summary>
        private void PlayerCardsFirstReposition()
        {
            float halfSpread = 2.4f * (playerCardRects.Count - 1) / 2;
            for (int i = 0; i < playerCardRects.Count; i++)
            {
                playerCards[i].SetForPlayerUnplayable();
                playerCards[i].SetBackImage(false);
                playerCards[i].EnableShadow(1);
                playerCardRects[i].DOKill();
                playerCardRects[i].DORotate(new Vector3(0, 0, halfSpread - i * 2.4f), 0.4f);
                playerCardRects[i].DOLocalMove(GetPointInCircle(2900, -halfSpread + i * 2.4f), 0.4f);
                playerCardRects[i].localScale = new Vector3(1.1f, 1.1f, 1);
            }
            for (int i = 0; i < playerCardRects.Count; i++)
            {
                playerCardRects[i].DOLocalMove(GetPointInCircle(3000, -halfSpread + i * 2.4f), 1f).SetDelay(.575f).SetEase(Ease.InOutExpo);
            }
        }
        /// <summary>
        /// Existing hand cards go straight to their slots, while cards from lastCardRects follow
        /// 0.3 s later with an InOutExpo ease. Index i is the card's position in the whole hand, so
        /// inserted cards land in their sorted slot.
        /// </summary>
        private void PlayerLastCardsFirstReposition(List<RectTransform> lastCardRects)
        {
            float halfSpread = 2.4f * (playerCardRects.Count - 1) / 2;
            for (int i = 0; i < playerCardRects.Count; i++)
            {
                if (!lastCardRects.Contains(playerCardRects[i]))
                {
                    playerCards[i].SetForPlayerUnplayable();
                    playerCards[i].SetBackImage(false);
                    playerCards[i].EnableShadow(1);
                    playerCardRects[i].DOKill();
                    playerCardRects[i].DORotate(new Vector3(0, 0, halfSpread - i * 2.4f), 0.4f);
                    playerCardRects[i].DOLocalMove(GetPointInCircle(3000, -halfSpread + i * 2.4f), 0.8f);
                    playerCardRects[i].localScale = new Vector3(1.1f, 1.1f, 1);
                }
            }
            for (int i = 0; i < playerCardRects.Count; i++)
            {
                if (lastCardRects.Contains(playerCardRects[i]))
                {
                    playerCards[i].SetForPlayerUnplayable();
                    playerCards[i].SetBackImage(false);
                    playerCards[i].EnableShadow(1);
                    playerCardRects[i].DOKill();
                    playerCardRects[i].DORotate(new Vector3(0, 0, halfSpread - i * 2.4f), 0.4f);
                    playerCardRects[i].DOLocalMove(GetPointInCircle(3000, -halfSpread + i * 2.4f), 0.8f).SetDelay(0.3f).SetEase(Ease.InOutExpo);
                    playerCardRects[i].localScale = new Vector3(1.1f, 1.1f, 1);
                }
            }
        }
        /// <summary>
        /// Angle 0 points straight up from the hand centre, because x uses sin and y uses cos;
        /// angle -8.4 at radius 3000 gives about (-438, 2968) from the centre.
        /// </summary>
        private Vector3 GetPointInCircle(float radius, float angle)
        {
            float radians = angle * Mathf.Deg2Rad;
            Vector3 point = new Vector3(Mathf.Sin(radians), Mathf.Cos(radians), 0);
            return playerCardsPositionTransform.transform.localPosition + point * radius;
        }
        /// <summary>
        /// Copies the board list before clearing it, so cards played during the 0.75 s wait are not
        /// swept up with this trick.
        /// </summary>
        public void CollectCards(Vector3 to)
        {
            StartCoroutine(CollectCardsIE(0.75f, to, new List<RectTransform>(cardsOnBoard)));
            cardsOnBoard.Clear();
        }
        private void CollectCardsDelayed(float delay, Vector3 to, List<RectTransform> cardList)
        {
            for (int i = 0; i < cardList.Count; i++)
            {
                cardList[i].DOKill();
                cardList[i].DOLocalMove(to, 0.5f).SetDelay(delay);
                cardList[i].DOScale(0.5f, 0.5f).SetDelay(delay);
            }
        }
        /// <summary>
        /// After the wait, each card moves to to and shrinks to half scale over 0.5 s, replacing
        /// any running tweens.
        /// </summary>
        private IEnumerator CollectCardsIE(float delay, Vector3 to, List<RectTransform> cardList)
        {
            yield return new WaitForSeconds(delay);
            for (int i = 0; i < cardList.Count; i++)
            {
                cardList[i].DOKill();
                cardList[i].DOLocalMove(to, 0.5f);
                cardList[i].DOScale(0.5f, 0.5f);
            }
        }
        /// <summary>
        /// Flips the named cards face up and pushes each outward to radius 3100 along its own tilt.
        /// localEulerAngles.z is read in the range 0 to 360, so a tilt of -8.4 reads 351.6; sin and
        /// cos of -351.6 match those of 8.4, giving the same point.
        /// </summary>
        public void AnnounceCards(int[] cardNumber, int[] cardType)
        {
            for (int i = 0; i < cardNumber.Length; i++)
            {
                cards[cardType[i]][cardNumber[i]].SetBackImage(false);
                cardRects[cardType[i]][cardNumber[i]].DOKill();
                cardRects[cardType[i]][cardNumber[i]].DOLocalMove(GetPointInCircle(3100, -cardRects[cardType[i]][cardNumber[i]].localEulerAngles.z), 0.5f);
            }
        }
        /// <summary>
        /// Like AnnounceCards, but only for cards in the local hand: after delay, a two-loop yoyo
        /// moves each card out and back over 1 s in total.
        /// </summary>
        public void AnnouncePlayerCardsAndBack(int[] cardNumber, int[] cardType, float delay)
        {
            for (int i = 0; i < cardNumber.Length; i++)
            {
                if (playerCardRects.Contains(cardRects[cardType[i]][cardNumber[i]]))
                {
                    cards[cardType[i]][cardNumber[i]].SetBackImage(false);
                    cardRects[cardType[i]][cardNumber[i]].DOKill();
                    cardRects[cardType[i]][cardNumber[i]].DOLocalMove(GetPointInCircle(3100, -cardRects[cardType[i]][cardNumber[i]].localEulerAngles.z), 0.5f).SetDelay(delay).SetLoops(2, LoopType.Yoyo);
                }
            }
        }
        public void ReturnAnnounceCards()
        {
            PlayerCardsReposition();
        }
        /// <summary>
        /// Animates the separate announcement visuals, not the playable cards; note the (cardType,
        /// cardNumber) argument order. All cards move to the same point and spread by rotation.
        /// With three cards, the integer offset is -(27/2) = -13, so the cards turn to -13, +1 and
        /// +15 around rotation. At 2 s plus delay they turn and move back to from.
        /// </summary>
        public void ShowAnnouncementCards(int[] cardType, int[] cardNumber, Vector3 from, Vector3 to, Vector3 rotation, float delay)
        {
            Vector3 offsetCard = new Vector3(20, 0, 0);
            Vector3 angleOffset = new Vector3(0, 0, -cardType.Length * 9 / 2);
            Vector3 angleAdder = new Vector3(0, 0, 14);
            RectTransform card;
            for (int i = 0; i < cardType.Length; i++)
            {
                card = cardVisuals[cardType[i]][cardNumber[i]];
                card.DOKill();
                card.localEulerAngles = rotation;
                card.DOLocalRotate(rotation + angleOffset + angleAdder * i, announcementTime).SetDelay(announcementDelay + delay).SetEase(announcementEase);
                card.DOLocalRotate(rotation, announcementTime).SetDelay(2 + delay).SetEase(Ease.OutExpo);
                card.localPosition = from + offsetCard * i;
                card.DOLocalMove(to, announcementTime2).SetEase(Ease.OutExpo).SetDelay(delay);
                card.DOLocalMove(from, announcementTime2).SetDelay(2 + delay);
                // Earlier cards get higher sibling indices, so the first card in the list draws on
                // top.
                card.SetSiblingIndex(5 - i);
            }
        }
        /// <summary>
        /// Parks every card off-screen at (1600, 0) with the base scale and clears any pending
        /// local play, ready for a new deal.
        /// </summary>
        public void ResetCards()
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < cardRects[0].Length; j++)
                {
                    cardRects[i][j].DOKill();
                    cardRects[i][j].localScale = new Vector3(cardsStartSize, cardsStartSize, 1);
                    cardRects[i][j].localPosition = new Vector3(1600, 0, 0);
                    cards[i][j].ResetCard();
                }
            }
            playerPlayedCardType = -1;
            playerPlayedCardNumber = -1;
        }
        /// <summary>
        /// A type of 4 or more is treated as having no trump suit, and then no card is marked.
        /// </summary>
        public void SetTrumpCards(int cardType)
        {
            if (cardType >= 4)
                return;
            for (int j = 0; j < cardRects[cardType].Length; j++)
            {
                cards[cardType][j].SetTrump();
            }
        }
    }
}
