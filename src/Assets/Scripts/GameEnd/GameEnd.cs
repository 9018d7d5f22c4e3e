/*
 * Drives the end-of-match results screen. A static Show call stores the match numbers, activates
 * the object and starts a timed coroutine: the background expands, then score, chip and experience
 * panels slide in and out one after another while chip icons and an experience label fly into a
 * shared chips/experience panel. At the end of the sequence it either hands off to a separate
 * fast-game screen, or offers a replay or a new game, each with a ten-second countdown. The won
 * flag (0 or 1) indexes every per-outcome array, and PartnerLeft can switch the replay offer to a
 * new-game offer at any point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

namespace WelbeLix
{
    public class GameEnd : MonoBehaviour
    {
        // Singleton
        private static GameEnd instance;

        /// <summary>
        /// Each per-outcome array below is indexed by won (0 = lose, 1 = win), so each needs at
        /// least two entries; StartValues also loops over indices 0 and 1 of several of them.
        /// </summary>
        [SerializeField] private RectTransform[] scoreRects;
        [SerializeField] private RectTransform[] chipsRects;
        [SerializeField] private RectTransform[] pointsRects;
        [SerializeField] private RectTransform newGameRect;
        [SerializeField] private RectTransform replayRect;
        [SerializeField] private RectTransform panelRect;
        /// <summary>
        /// Three stars, one revealed at each stage of a winning sequence.
        /// </summary>
        [SerializeField] private RectTransform[] starsRects;

        [SerializeField] private RectTransform backgroundRect;

        [SerializeField] private CanvasGroup[] scoreCanvasGroups;
        [SerializeField] private CanvasGroup[] chipsCanvasGroups;
        [SerializeField] private CanvasGroup[] pointsCanvasGroups;
        [SerializeField] private CanvasGroup newGameCanvasGroup;
        [SerializeField] private CanvasGroup replayCanvasGroup;
        [SerializeField] private CanvasGroup[] starsCanvasGroups;

        [SerializeField] private Canvas[] scoreCanvases;
        [SerializeField] private Canvas[] chipsCanvases;
        [SerializeField] private Canvas[] pointsCanvases;
        [SerializeField] private Canvas[] flagCanvases;

        [SerializeField] private Canvas newGameCanvas;
        [SerializeField] private Canvas replayCanvas;

        [SerializeField] private AnimationCurve starsCurve;

        [SerializeField] private Color winColor;
        [SerializeField] private Color loseColor;

        [SerializeField] private Image backgroundImage;

        [SerializeField] private Image panelImage;
        [SerializeField] private Sprite[] panelSprites;

        [SerializeField] private Button partnerYesButton;
        [SerializeField] private Button partnerNoButton;

        [SerializeField] private Button newGameYesButton;
        [SerializeField] private Button newGameNoButton;

        [SerializeField] private PlayerIngameChipsPanel chipsExpPanel;

        [SerializeField] private RectTransform redChipsEndPosRect;
        [SerializeField] private RectTransform greenChipsEndPosRect;

        [SerializeField] private RectTransform redChipsStartPosRect;
        [SerializeField] private RectTransform greenChipsStartPosRect;

        [SerializeField] private RectTransform pointsStartPosRect;
        [SerializeField] private RectTransform expEndPosRect;

        [SerializeField] private GameObject[] tourPointsGameobjects;

        [SerializeField] private RectTransform[] expPointsRects;

        [SerializeField] private Image[] redChipsImages;
        [SerializeField] private Image[] greenChipsImages;

        [SerializeField] private Text expCloneText;

        [SerializeField] private Text[] scoreTexts1;
        [SerializeField] private Text[] scoreTexts2;
        [SerializeField] private Text[] redChipsTexts;
        [SerializeField] private Text[] greenChipsTexts;
        [SerializeField] private Text[] pointsTexts;

        [SerializeField] private Text[] expTexts;
        [SerializeField] private Image[] tournamentSignImages;

        [SerializeField] private Canvas cacheChipsCanvas;
        [SerializeField] private Canvas cachePointsCanvas;

        [SerializeField] private Text replayTimerText1;
        [SerializeField] private Text replayTimerText2;

        [SerializeField] private Image replayTimerImage1;
        [SerializeField] private Image replayTimerImage2;

        [SerializeField] private Ribbon_Controller[] flagControllers;

        [SerializeField] private Button shareButton;

        [SerializeField] private CanvasGroup shareCanvasGroup;
        [SerializeField] private CanvasGroup bestEverCanvasGroup;

        [SerializeField] private RectTransform bestScoreRect;

        [SerializeField] private Text bestScoreText;
        [SerializeField] private Text bestEverScoreText;

        [SerializeField] private FastGameEnd fastGameEnd;

        private int redChips;
        private int greenChips;

        private int currentRedChips = 0;
        private int currentGreenChips = 0;

        /// <summary>
        /// Experience gained and the edge value, both passed together to the chips panel in AddExp.
        /// </summary>
        private int exp;
        private int edge;

        /// <summary>
        /// 1 for a win and 0 for a loss; used directly as an array index throughout.
        /// </summary>
        private int won;
        private bool partnerLeft;
        /// <summary>
        /// Countdown value shared by both timers; a tween drives it from 10 to 0, and the text is
        /// refreshed from it on every update.
        /// </summary>
        private int replayTimer;
        private bool isBest;

        private float fadeTime = 0.25f;

        /// <summary>
        /// Scale restored on every chip image and on the experience clone before each showing,
        /// since the fly-out tweens shrink them.
        /// </summary>
        private Vector3 chipsStartSize = Vector3.one;
        private Vector3 expStartSize = Vector3.one;

        public GameEnd()
        {
            instance = this;
        }

        /// <summary>
        /// Show calls SetNumbers before SetActive(true), so won already holds the new outcome when
        /// StartValues reads it here.
        /// </summary>
        private void OnEnable()
        {
            StartValues();
        }

        private void OnDisable()
        {
            // Stops SwipeIE and the delayed AddChips/AddExp coroutines, so closing the screen
            // mid-sequence leaves no timed steps pending.
            StopAllCoroutines();
            DOTween.Kill("newgametimer");
            // Clears the flag so the next match starts by offering a replay.
            instance.partnerLeft = false;
        }

        private void Start()
        {
            // Runs only on the first activation, so each button gets its listener exactly once.
            SetListeners();
        }

        public static void Show(bool win, int score1, int score2, int currentRedChips, int redChips, int currentGreenChips, int greenChips, int points, int edge, int exp, bool isTournament, int bestScore, bool forceEnd, string roomType)
        {
            instance.SetNumbers(win, score1, score2, currentRedChips, redChips, currentGreenChips, greenChips, points, edge, exp, isTournament, bestScore);

            instance.gameObject.SetActive(true);

            // A normal end waits 6.5 seconds before the screen animates in; a forced end starts at
            // once.
            float swipeTime = forceEnd == false ? 6.5f : 0f;

            instance.Swipe(swipeTime, roomType);
        }

        /// <summary>
        /// When the screen is up, this stops the replay countdown. If the replay offer is already
        /// visible, it switches straight to the new-game offer. If SwipeIE is still running, the
        /// flag alone makes its last step show the new-game offer.
        /// </summary>
        public static void PartnerLeft()
        {
            if (instance.gameObject.activeSelf)
            {
                instance.partnerLeft = true;
                DOTween.Kill("replaytimer");

                // The new-game check keeps a second partner-left call from restarting the new-game
                // timer.
                if (instance.replayCanvas.enabled && !instance.newGameCanvas.enabled)
                {
                    instance.OpenNewGame();
                }
            }
        }

        public static void Disable()
        {
            instance.gameObject.SetActive(false);
        }

        /// <summary>
        /// Writes each value into the text for the current outcome only, updates the account's
        /// current chip counts, and records whether score1 beats the stored best.
        /// </summary>
        private void SetNumbers(bool win, int score1, int score2, int currentRedChips, int redChips, int currentGreenChips, int greenChips, int points, int edge, int exp, bool isTournament, int bestScore)
        {
            won = win == true ? 1 : 0;
            
            this.redChips = redChips;
            this.greenChips = greenChips;

            this.exp = exp;

            this.edge = edge;

            // The current chip totals are pushed to the account here. The gains are kept in
            // fields, to be animated into the panel later.
            Account.red = currentRedChips;
            Account.green = currentGreenChips;

            redChipsTexts[won].text = redChips.ToString();
            greenChipsTexts[won].text = greenChips.ToString();

            expCloneText.text = exp.ToString();

            pointsTexts[won].text = points.ToString();

            expTexts[won].text = exp.ToString();
            scoreTexts1[won].text = score1.ToString();
            scoreTexts2[won].text = score2.ToString();

            tournamentSignImages[won].enabled = isTournament;
            tourPointsGameobjects[won].SetActive(isTournament);

            // The experience block sits at x = -320 without tournament points and at x = 0 with
            // them.
            expPointsRects[won].anchoredPosition = new Vector2(isTournament == false ? -320 : 0, 0);

            bestScoreText.text = score1.ToString();
            bestEverScoreText.text = bestScore.ToString();

            // The comparison is strict. With a stored best of 100, a score of 120 sets isBest and
            // raises the best to 120, while a score of exactly 100 does not.
            isBest = score1 > Account.currentBestScore;

            if(isBest == true)
            {
                Account.currentBestScore = score1;
            }
        }

        /// <summary>
        /// Puts every animated element back in its hidden starting state: panels off-screen right
        /// at x = 1200 or below at y = -700, canvases disabled, alphas zero, stars at scale zero,
        /// chips at their start positions.
        /// </summary>
        private void StartValues()
        {
            // anchorMin and anchorMax share the same y here, so the background starts with zero
            // height. SwipeIE then tweens the anchors apart to open it.
            backgroundRect.anchorMin = new Vector2(0.2115205f, 0.4581794f);
            backgroundRect.anchorMax = new Vector2(0.7885618f, 0.4581794f);

            backgroundImage.enabled = false;

            newGameCanvasGroup.alpha = 0;
            replayCanvasGroup.alpha = 0;

            starsCanvasGroups[0].alpha = 1;
            starsCanvasGroups[1].alpha = 1;

            newGameCanvas.enabled = false;
            replayCanvas.enabled = false;

            Vector3 rightPos = new Vector3(1200, 0, 0);
            Vector3 belowPos = new Vector3(0, -700, 0);

            // Stars stay at scale zero on a loss, because only the won branch in SwipeIE scales
            // them up.
            starsRects[0].localScale = Vector3.zero;
            starsRects[1].localScale = Vector3.zero;
            starsRects[2].localScale = Vector3.zero;

            for (int i = 0; i < 2; i++)
            {
                scoreRects[i].localPosition = rightPos;
                chipsRects[i].localPosition = rightPos;
                pointsRects[i].localPosition = rightPos;
                
                scoreCanvasGroups[i].alpha = 0;
                chipsCanvasGroups[i].alpha = 0;
                pointsCanvasGroups[i].alpha = 0;

                chipsCanvasGroups[i].alpha = 0;

                scoreCanvases[i].enabled = false;
                chipsCanvases[i].enabled = false;
                pointsCanvases[i].enabled = false;
                flagCanvases[i].enabled = false;
            }

            newGameRect.localPosition = belowPos;
            replayRect.localPosition = belowPos;

            for(int i = 0; i < redChipsImages.Length; i++)
            {
                redChipsImages[i].rectTransform.localPosition = redChipsStartPosRect.localPosition;
                redChipsImages[i].rectTransform.localScale = chipsStartSize;
                redChipsImages[i].color = Color.white;
            }

            for(int i = 0; i < greenChipsImages.Length; i++)
            {
                greenChipsImages[i].rectTransform.localPosition = greenChipsStartPosRect.localPosition;
                greenChipsImages[i].rectTransform.localScale = chipsStartSize;
                greenChipsImages[i].color = Color.white;
            }

            // The clone copies the look and position of the experience text for this outcome, so
            // it can fly away while the real text stays in place.
            expCloneText.color = expTexts[won].color;
            expCloneText.rectTransform.position = expTexts[won].rectTransform.position;
            expCloneText.font = expTexts[won].font;
            expCloneText.fontSize = expTexts[won].fontSize;
            expCloneText.rectTransform.localScale = expStartSize;

            cacheChipsCanvas.enabled = false;
            cachePointsCanvas.enabled = false;

            flagControllers[won].Reset();

            bestScoreRect.sizeDelta = new Vector2(0f, 0f);
            bestEverCanvasGroup.alpha = 0f;

            panelRect.sizeDelta = Vector2.zero;
            shareCanvasGroup.alpha = 0f;
        }

        /// <summary>
        /// Applies the outcome colours and sprite and enables the flag and score canvases before
        /// the coroutine's delay, so they are ready when the sequence begins.
        /// </summary>
        private void Swipe(float delay, string roomType)
        {
            backgroundImage.color = won == 1 ? winColor : loseColor;
            panelImage.sprite = panelSprites[won];

            flagCanvases[won].enabled = true;
            scoreCanvases[won].enabled = true;

            StartCoroutine(SwipeIE(delay, roomType));
        }

        /// <summary>
        /// The timeline after the initial delay is 0.5 s to open the background, 1.5 s on the
        /// score, 0.5 s before chips fly, 1.5 s before experience opens, 1 s, 0.5 s before
        /// experience flies, 2.5 s on points and a final fadeTime, for 8.25 s in total.
        /// </summary>
        private IEnumerator SwipeIE(float delay, string roomType)
        {
            yield return new WaitForSeconds(delay);

            backgroundImage.enabled = true;
            flagControllers[won].PlayForward(1);

            DOTween.To(delegate () { return backgroundRect.anchorMin; }, delegate (Vector2 x) { backgroundRect.anchorMin = x; }, new Vector2(0.2115205f, 0.1658967f), .5f);
            DOTween.To(delegate () { return backgroundRect.anchorMax; }, delegate (Vector2 x) { backgroundRect.anchorMax = x; }, new Vector2(0.7884794f, 0.7506276f), .5f);

            yield return new WaitForSeconds(.5f);

            // On a win, either a new-best banner grows open or the best-ever score fades in. The
            // share button appears only for a new best under Facebook authorization.
            if (won == 1)
            {
                if (isBest == true)
                {
                    bestScoreRect.DOSizeDelta(new Vector2(0, 320), 0.25f).SetEase(Ease.OutBack);

                    if(Settings.authType == Settings.AuthorizationType.FB)
                    {
                        shareCanvasGroup.DOFade(1f, 0.25f).SetDelay(1f);
                        // The button becomes interactable immediately, even though its fade-in
                        // waits one second.
                        shareCanvasGroup.interactable = true;
                    }
                }
                else
                {
                    bestEverCanvasGroup.DOFade(1f, 0.25f);
                }
            }
            else
            {
                shareCanvasGroup.interactable = false;
            }
            chipsExpPanel.OpenChips(redChips, greenChips);

            if (won == 1)
            {
                // Each star pops in from 1.5 times its size down to 0.8 times, following the curve
                // set in the inspector.
                starsRects[0].localScale = new Vector3(1.5f, 1.5f, 1f);
                starsRects[0].DOScale(0.8f, 0.25f).SetEase(starsCurve);
            }

            // Panels enter by sliding to x = 0 from the right and leave by sliding to x = -1200.
            scoreRects[won].DOLocalMoveX(0, .5f);
            scoreCanvasGroups[won].DOFade(1, fadeTime);

            yield return new WaitForSeconds(1.5f);

            if (won == 1)
            {
                starsRects[1].localScale = new Vector3(1.5f, 1.5f, 1f);
                starsRects[1].DOScale(0.8f, 0.25f).SetEase(starsCurve);
            }

            scoreRects[won].DOLocalMoveX(-1200, .5f);
            scoreCanvasGroups[won].DOFade(0, fadeTime);

            chipsRects[won].DOLocalMoveX(0, .5f);
            chipsCanvasGroups[won].DOFade(1, fadeTime);
            chipsCanvases[won].enabled = true;

            yield return new WaitForSeconds(.5f);

            // This canvas stays enabled only while the chip icons are in flight, roughly the 1.5 s
            // before OpenExp.
            cacheChipsCanvas.enabled = true;
            SendChips();

            yield return new WaitForSeconds(1.5f);

            chipsExpPanel.OpenExp();


            cacheChipsCanvas.enabled = false;


            yield return new WaitForSeconds(1f);

            if (won == 1)
            {
                starsRects[2].localScale = new Vector3(1.5f, 1.5f, 1f);
                starsRects[2].DOScale(0.8f, 0.25f).SetEase(starsCurve);
            }

            chipsRects[won].DOLocalMoveX(-1200, .5f);
            chipsCanvasGroups[won].DOFade(0, fadeTime);

            // The points panel moves during its slide-in, which moves the experience text with it.
            // Once the slide ends, the clone is re-snapped to the text's final position before
            // SendExp flies it.
            pointsRects[won].DOLocalMoveX(0, .5f).OnComplete(() => { expCloneText.rectTransform.position = expTexts[won].rectTransform.position; });
            pointsCanvasGroups[won].DOFade(1, fadeTime);
            pointsCanvases[won].enabled = true;

            yield return new WaitForSeconds(.5f);
            // This canvas stays enabled until StartValues disables it on the next showing.
            cachePointsCanvas.enabled = true;
            SendExp();

            yield return new WaitForSeconds(2.5f);

            shareCanvasGroup.DOFade(0f, 0.25f);

            bestScoreRect.DOSizeDelta(new Vector2(0, 0), 0.25f).SetEase(Ease.InBack);
            bestEverCanvasGroup.DOFade(0f, 0.25f);

            chipsExpPanel.CloseExp();


            flagControllers[won].PlayBackward(2f);

            pointsRects[won].DOLocalMoveX(-1200, .5f);
            pointsCanvasGroups[won].DOFade(0, fadeTime);

            starsCanvasGroups[0].DOFade(0, fadeTime);
            starsCanvasGroups[1].DOFade(0, fadeTime);

            // A sizeDelta of minus the current height gives a rect stretched by its anchors zero
            // height, so the panel collapses.
            panelRect.DOSizeDelta(new Vector2(0, -panelRect.rect.height), .5f);

            yield return new WaitForSeconds(fadeTime);

            // Fast rooms hand over to the separate fast-game end screen. Other rooms offer a new
            // game if the partner has left, and a replay otherwise.
            if (roomType == "fast")
            {
                fastGameEnd.Show();
            }
            else
            {
                if (partnerLeft)
                {
                    StartNewGameTimer();
                    // The leave message is sent as soon as the new-game offer is shown, just as
                    // OpenNewGame does.
                    GameManager.sendForceLeave();

                    newGameRect.DOLocalMoveY(0, .5f);
                    newGameCanvasGroup.DOFade(1f, fadeTime);

                    newGameCanvas.enabled = true;
                }
                else
                {
                    StartReplayTimer();

                    replayRect.DOLocalMoveY(0, .5f);
                    replayCanvasGroup.DOFade(1f, fadeTime);

                    replayCanvas.enabled = true;
                }
            }
            // The background always ends in the win colour, whatever the outcome.
            backgroundImage.DOColor(winColor, 0.5f);
        }

        /// <summary>
        /// The integer counts down from 10 to 0 while the ring fills from 0 to 1, both over 10
        /// seconds. Both tweens share one ID, so a single Kill stops both. When the fill completes,
        /// the offer moves on to a new game.
        /// </summary>
        private void StartReplayTimer()
        {
            replayTimer = 10;
            replayTimerText1.text = replayTimer.ToString();
            replayTimerImage1.fillAmount = 0;

            DOTween.To(() => replayTimer, x => replayTimer = x, 0, 10f).SetEase(Ease.Linear).OnUpdate(UpdateReplayTimer).SetId("replaytimer");
            replayTimerImage1.DOFillAmount(1f, 10f).SetEase(Ease.Linear).OnComplete(OpenNewGame).SetId("replaytimer");
        }

        /// <summary>
        /// Same ten-second countdown as the replay timer, under its own ID. When this one runs out,
        /// OnNewGameCancel returns to the menu.
        /// </summary>
        private void StartNewGameTimer()
        {
            replayTimer = 10;
            replayTimerText2.text = replayTimer.ToString();
            replayTimerImage2.fillAmount = 0;

            DOTween.To(() => replayTimer, x => replayTimer = x, 0, 10f).SetEase(Ease.Linear).OnUpdate(UpdateNewGameTimer).SetId("newgametimer");
            replayTimerImage2.DOFillAmount(1f, 10f).SetEase(Ease.Linear).OnComplete(OnNewGameCancel).SetId("newgametimer");
        }

        private void UpdateReplayTimer()
        {
            replayTimerText1.text = replayTimer.ToString();
        }

        private void UpdateNewGameTimer()
        {
            replayTimerText2.text = replayTimer.ToString();
        }

        /// <summary>
        /// Replaces the replay offer with the new-game offer. The replay timer is killed first so
        /// its completion cannot call this method again. The replay panel slides up and disables
        /// its canvas when the slide ends.
        /// </summary>
        private void OpenNewGame()
        {
            DOTween.Kill("replaytimer");

            StartNewGameTimer();

            replayRect.DOLocalMoveY(1200, .5f).OnComplete(delegate { replayCanvas.enabled = false; }).SetId(string.Empty);
            replayCanvasGroup.DOFade(0f, fadeTime);

            newGameRect.DOLocalMoveY(0, .5f);
            newGameCanvasGroup.DOFade(1f, fadeTime);
            newGameCanvas.enabled = true;

            GameManager.sendForceLeave();
        }

        public static void TurnOffGameobject()
        {
            instance.gameObject.SetActive(false);
        }

        /// <summary>
        /// Called when the fast-game end screen closes. It mirrors the menu return and win-only
        /// offers request of OnNewGameCancel, without deactivating this object.
        /// </summary>
        public static void OnFastGameEndClose()
        {
            MenuManager.GoMenuFromGame();

            if(instance.won == 1)
            {
                FrontEndManager.instance.post_getOffers(1);
            }
        }

        private void SetListeners()
        {
            newGameYesButton.onClick.AddListener(OnNewGameClick);
            newGameNoButton.onClick.AddListener(OnNewGameCancel);

            shareButton.onClick.AddListener(SocialManager.Share);

            partnerYesButton.onClick.AddListener(OnReplayClick);
            partnerNoButton.onClick.AddListener(OnPartnerReplayCancel);
        }

        /// <summary>
        /// Reached from the No button or when the new-game countdown runs out. A win also requests
        /// offers after the return to the menu.
        /// </summary>
        private void OnNewGameCancel()
        {
            MenuManager.GoMenuFromGame();
            DOTween.Kill("newgametimer");
            gameObject.SetActive(false);

            if (won == 1)
            {
                FrontEndManager.instance.post_getOffers(1);
            }
        }

        /// <summary>
        /// Declining a replay with the partner does not close the screen; it moves on to the
        /// new-game offer.
        /// </summary>
        private void OnPartnerReplayCancel()
        {
            OpenNewGame();
        }

        private void OnNewGameClick()
        {
            GameManager.sendFindRoom();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Killing the fill tween removes its OnComplete, so the countdown cannot open the new-game
        /// offer after the replay request has been sent.
        /// </summary>
        private void OnReplayClick()
        {
            GameManager.sendPartnerReplay();
            replayTimerImage1.DOKill();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Chip icons are staggered by 0.1 s each. Icon 2, for example, starts moving at 0.2 s and
        /// arrives at 0.7 s, grows to 1.3 times, starts shrinking to 0.5 at 0.45 s, and fades out
        /// from 0.7 to 0.9 s. A colour with zero gain leaves its icons in place.
        /// </summary>
        private void SendChips()
        {
            if (redChips != 0)
            {
                for (int i = 0; i < redChipsImages.Length; i++)
                {
                    redChipsImages[i].rectTransform.DOMove(redChipsEndPosRect.position, .5f).SetDelay(0.1f * i).SetEase(Ease.OutExpo);
                    redChipsImages[i].rectTransform.DOScale(1.3f, .2f).SetDelay(0.1f * i);
                    redChipsImages[i].rectTransform.DOScale(.5f, 0.5f).SetDelay(0.25f + 0.1f * i);
                    redChipsImages[i].DOColor(Color.clear, .2f).SetDelay(0.1f * i + 0.5f);
                }
            }
            if (greenChips != 0)
            {
                for (int i = 0; i < greenChipsImages.Length; i++)
                {
                    greenChipsImages[i].rectTransform.DOMove(greenChipsEndPosRect.position, .5f).SetDelay(0.1f * i).SetEase(Ease.OutExpo);
                    greenChipsImages[i].rectTransform.DOScale(1.3f, .2f).SetDelay(0.1f * i);
                    greenChipsImages[i].rectTransform.DOScale(.5f, 0.5f).SetDelay(0.25f + 0.1f * i);
                    greenChipsImages[i].DOColor(Color.clear, .2f).SetDelay(0.1f * i + 0.5f);
                }
            }

            // The panel's totals are updated 0.6 s in, roughly when the first icons land, even if
            // both gains are zero.
            StartCoroutine(AddChips(0.6f));
        }

        private IEnumerator AddChips(float delay)
        {
            yield return new WaitForSeconds(delay);
            chipsExpPanel.AddChips(redChips, greenChips);
        }

        /// <summary>
        /// The clone flies to the panel over 0.5 s with a back-in ease, then shrinks and fades.
        /// After 0.5 s, AddExp passes the experience and edge values to the panel.
        /// </summary>
        private void SendExp()
        {
            expCloneText.transform.DOMove(expEndPosRect.position, 0.5f).SetEase(Ease.InBack);
            expCloneText.rectTransform.DOScale(.2f, 0.5f).SetDelay(.5f);
            expCloneText.DOColor(Color.clear, .2f).SetDelay(0.5f);

            StartCoroutine(AddExp(.5f));
        }

        private IEnumerator AddExp(float delay)
        {
            yield return new WaitForSeconds(delay);
            chipsExpPanel.AddExp(exp, edge);
        }
    }
}
