/*
 * Runs a reward chest popup: it opens with a scaled, spinning entrance, bursts the chest when the
 * reward button is tapped, flies coloured chips out and then into caller-supplied collect points
 * while counting account totals up, and finally destroys itself. SetReward must be called before
 * the button is tapped, because GetReward reads the amounts, collect points and counter texts it
 * stores. Without that call every amount stays zero from ResetValues and nothing is paid. Awake
 * records each chip's start position and resets the view, Show and the button drive the
 * coroutines, and Hide ends the object's life, so one instance serves one reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


namespace WelbeLix
{
    public class MenuAddResourcesPopup : MonoBehaviour
    {
        #region INSPECTOR
        [SerializeField]
        private Sprite redChipSprite;

        [SerializeField]
        private Sprite greenChipSprite;

        [SerializeField]
        private Sprite yellowChipSprite;


        [SerializeField]
        private Text redChipAmountText;

        [SerializeField]
        private Text greenChipAmountText;

        [SerializeField]
        private Text yellowChipAmountText;


        [SerializeField]
        private Button getRewardButton;


        [SerializeField]
        private RawImage backgroundRawImage;

        [SerializeField]
        private RectTransform[] redChipRects;

        [SerializeField]
        private RectTransform[] greenChipRects;

        [SerializeField]
        private RectTransform[] yellowChipRects;


        [SerializeField]
        private RectTransform[] redDestinationRects;

        [SerializeField]
        private RectTransform[] greenDestinationRects;

        [SerializeField]
        private RectTransform[] yellowDestinationRects;


        [SerializeField]
        private RectTransform chestPanelRect;

        [SerializeField]
        private RectTransform ribbonRect;

        [SerializeField]
        private RectTransform chestBodyRect;

        [SerializeField]
        private RectTransform chestHitZoneRect;


        [SerializeField]
        private ParticleSystem starParticleSystem;

        [SerializeField]
        private ParticleSystem chestParticleSystem;

        [SerializeField]
        private Animation chestAnimation;
        #endregion

        /// <summary>
        /// Anchored positions captured in Awake, one per chip, so ResetValues can put each chip
        /// back where the layout placed it.
        /// </summary>
        private Vector3[] redChipInitialPositions, greenChipInitialPositions, yellowChipInitialPositions;

        /// <summary>
        /// Targets supplied by SetReward: the world positions the chips fly to, and the texts
        /// rewritten while the totals count up.
        /// </summary>
        private RectTransform redCollectPointRect, greenCollectPointRect, yellowCollectPointRect;
        private Text redCollectText, greenCollectText, yellowCollectText;

        /// <summary>
        /// Reward per colour; a colour whose amount is zero or less shows no chips and no label,
        /// and adds nothing.
        /// </summary>
        private int redAmount, greenAmount, yellowAmount;


        private void Awake()
        {
            // Each tap starts a new GetReward coroutine; GetReward disables the button at its
            // start, so a second tap cannot pay the reward twice.
            this.getRewardButton.onClick.AddListener(() => 
            {
                this.StartCoroutine(this.GetReward());
            });


            // The capture has to happen before ResetValues, which reads these arrays by the same
            // index to restore positions.
            this.redChipInitialPositions = new Vector3[this.redChipRects.Length];
            for(int i = 0; i < this.redChipInitialPositions.Length; i++)
                this.redChipInitialPositions[i] = this.redChipRects[i].anchoredPosition;

            this.greenChipInitialPositions = new Vector3[this.greenChipRects.Length];
            for (int i = 0; i < this.greenChipInitialPositions.Length; i++)
                this.greenChipInitialPositions[i] = this.greenChipRects[i].anchoredPosition;

            this.yellowChipInitialPositions = new Vector3[this.yellowChipRects.Length];
            for (int i = 0; i < this.yellowChipInitialPositions.Length; i++)
                this.yellowChipInitialPositions[i] = this.yellowChipRects[i].anchoredPosition;

            // Starts hidden: zero scale, transparent background, chips off.
            this.ResetValues();
        }


        /// <summary>
        /// Apare
        /// </summary>
        public void Show()
        {
            this.StartCoroutine(this.ShowPanel());
        }


        public void Hide()
        {
            // Closing waits one second and ends with the object's destruction, so the popup cannot
            // be shown again afterwards.
            this.StartCoroutine(this.ClosePanel());
        }


        /// <summary>
        /// Da datele
        /// </summary>
        public void SetReward(int redAmount, int greenAmount, int yellowAmount, RectTransform redPoint, RectTransform greenPoint, RectTransform yellowPoint,
            Text redText, Text greenText, Text yellowText)
        {
            this.redCollectPointRect = redPoint;
            this.greenCollectPointRect = greenPoint;
            this.yellowCollectPointRect = yellowPoint;
            this.redCollectText = redText;
            this.greenCollectText = greenText;
            this.yellowCollectText = yellowText;
            this.redAmount = redAmount;
            this.greenAmount = greenAmount;
            this.yellowAmount = yellowAmount;

            // Labels are only filled for positive amounts, e.g. an amount of 50 gives "+50"; they
            // stay disabled until GetReward enables them.
            if(this.redAmount > 0)
                this.redChipAmountText.text = "+" + redAmount;

            if (this.greenAmount > 0)
                this.greenChipAmountText.text = "+" + greenAmount;

            if (this.yellowAmount > 0)
                this.yellowChipAmountText.text = "+" + yellowAmount;
        }


        private void ResetValues()
        {
            // Alpha zero, so ShowPanel's fade to 0.7 starts from invisible.
            this.backgroundRawImage.color = new Color(0, 0, 0, 0);

            // Zero scale hides the chest until ShowPanel grows it to 0.62.
            this.chestPanelRect.localScale = Vector3.zero;
            this.ribbonRect.localScale = Vector3.zero;
            this.chestBodyRect.localPosition = Vector3.zero;
            this.chestHitZoneRect.localScale = Vector3.zero;

            this.redAmount = 0;
            this.greenAmount = 0;
            this.yellowAmount = 0;
            this.redChipAmountText.enabled = false;
            this.greenChipAmountText.enabled = false;
            this.yellowChipAmountText.enabled = false;
            // Amount labels start at their anchor origin and rise in GetReward.
            this.redChipAmountText.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            this.greenChipAmountText.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            this.yellowChipAmountText.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

            for (int i = 0; i < this.redChipRects.Length; i++)
            {
                // GetReward fades chips to zero alpha, so white restores full opacity.
                this.redChipRects[i].GetComponent<Image>().color = Color.white;
                this.redChipRects[i].anchoredPosition = this.redChipInitialPositions[i];
                this.redChipRects[i].gameObject.SetActive(false);
            }


            for (int i = 0; i < this.greenChipRects.Length; i++)
            {
                this.greenChipRects[i].GetComponent<Image>().color = Color.white;
                this.greenChipRects[i].anchoredPosition = this.greenChipInitialPositions[i];
                this.greenChipRects[i].gameObject.SetActive(false);
            }


            for (int i = 0; i < this.yellowChipRects.Length; i++)
            {
                this.yellowChipRects[i].GetComponent<Image>().color = Color.white;
                this.yellowChipRects[i].anchoredPosition = this.yellowChipInitialPositions[i];
                this.yellowChipRects[i].gameObject.SetActive(false);
            }


            // Re-enables the button that GetReward disables.
            this.getRewardButton.interactable = true;
        }


        private IEnumerator GetReward()
        {
            // Stops whatever chest clip is running, such as chest_shake from ShowPanel, so
            // chest_blow starts from its beginning.
            this.chestAnimation.Stop();
            this.getRewardButton.interactable = false;
            this.chestAnimation.Play("chest_blow");

            // Waits for the blow clip before the particles and chips appear.
            yield return new WaitForSeconds(1.25f);
            this.chestParticleSystem.Play();

            if (this.redAmount > 0)
            {
                for (int i = 0; i < this.redChipRects.Length; i++)
                {
                    this.redChipRects[i].gameObject.SetActive(true);
                    // Chip i flies to destination i, so each destination array must be at least as
                    // long as its chip array or indexing throws; durations vary from 1 to 1.5
                    // seconds, so the chips land unevenly.
                    this.redChipRects[i].DOLocalMove(this.redDestinationRects[i].localPosition, Random.Range(1f, 1.5f)).SetEase(Ease.OutExpo);
                }

                this.redChipAmountText.enabled = true;
            // The label rises to local Y 55 in 0.8 s; green and yellow use 195 and 325, so the
            // three labels stack.
            this.redChipAmountText.rectTransform.DOLocalMoveY(55, 0.8f).SetEase(Ease.OutQuart);
            }

            if (this.greenAmount > 0)
            {
                for (int i = 0; i < this.greenChipRects.Length; i++)
                {
                    this.greenChipRects[i].gameObject.SetActive(true);
                    this.greenChipRects[i].DOLocalMove(this.greenDestinationRects[i].localPosition, Random.Range(1f, 1.5f)).SetEase(Ease.OutExpo);
                }

                this.greenChipAmountText.enabled = true;
            this.greenChipAmountText.rectTransform.DOLocalMoveY(195, 0.8f).SetEase(Ease.OutQuart);
            }

            if (this.yellowAmount > 0)
            {
                for (int i = 0; i < this.yellowChipRects.Length; i++)
                {
                    this.yellowChipRects[i].gameObject.SetActive(true);
                    this.yellowChipRects[i].DOLocalMove(this.yellowDestinationRects[i].localPosition, Random.Range(1f, 1.5f)).SetEase(Ease.OutExpo);
                }

                this.yellowChipAmountText.enabled = true;
            this.yellowChipAmountText.rectTransform.DOLocalMoveY(325, 0.8f).SetEase(Ease.OutQuart);
            }

            // After 0.8 s the outward tweens are still running, since they last at least 1 s; the
            // DOKill below stops them before the chips are sent on to the collect point.
            yield return new WaitForSeconds(0.8f);

            if(this.redAmount > 0)
            {
                // Counts Account.red from its current value to that value plus the reward over 0.7
                // s, rewriting the collect text on each update; e.g. 100 with a reward of 50 ticks
                // up to 150.
                DOTween.To(() => Account.red, x => Account.red = x, Account.red + this.redAmount, .7f)
                    .OnUpdate(() => 
                    {
                        this.redCollectText.text = Account.red.ToString();
                    });

                for (int i = 0; i < this.redChipRects.Length; i++)
                {
                    this.redChipRects[i].DOKill();

                    // DOMove and position are both in world space, so the target is reached
                    // whatever parent the collect point has.
                    this.redChipRects[i].DOMove(this.redCollectPointRect.position, 0.7f).SetEase(Ease.OutCubic);
                    // The fade starts 0.4 s into the 0.7 s flight and ends at 0.6 s, so each chip
                    // vanishes just before it arrives.
                    this.redChipRects[i].GetComponent<Image>().DOFade(0, 0.2f).SetDelay(0.4f);


                    // Staggers each chip by 0.05 to 0.12 s, and the colours run one after another;
                    // e.g. five red chips take 0.25 to 0.6 s before green begins.
                    yield return new WaitForSeconds(Random.Range(.05f, .12f));
                }
            }


            if(this.greenAmount > 0)
            {
                DOTween.To(() => Account.green, x => Account.green = x, Account.green + this.greenAmount, .7f)
                    .OnUpdate(() =>
                    {
                        this.greenCollectText.text = Account.green.ToString();
                    });

                for (int i = 0; i < this.greenChipRects.Length; i++)
                {
                    this.greenChipRects[i].DOKill();

                    this.greenChipRects[i].DOMove(this.greenCollectPointRect.position, 0.7f).SetEase(Ease.OutCubic);
                    this.greenChipRects[i].GetComponent<Image>().DOFade(0, 0.2f).SetDelay(0.4f);

                    yield return new WaitForSeconds(Random.Range(.05f, .12f));
                }
            }


            if(this.yellowAmount > 0)
            {
                DOTween.To(() => Account.yellow, x => Account.yellow = x, Account.yellow + this.yellowAmount, .7f)
                    .OnUpdate(() =>
                    {
                        this.yellowCollectText.text = Account.yellow.ToString();
                    });

                for (int i = 0; i < this.yellowChipRects.Length; i++)
                {
                    this.yellowChipRects[i].DOKill();

                    this.yellowChipRects[i].DOMove(this.yellowCollectPointRect.position, 0.7f).SetEase(Ease.OutCubic);
                    this.yellowChipRects[i].GetComponent<Image>().DOFade(0, 0.2f).SetDelay(0.4f);

                    yield return new WaitForSeconds(Random.Range(.05f, .12f));
                }
            }

            // Hide is called without waiting for the last tweens; the one-second delay in
            // ClosePanel outlasts the final 0.7 s flight.
            this.Hide();
        }


        private IEnumerator ShowPanel()
        {
            // The background fades to 70% alpha while the chest scales to 0.62 and spins a full
            // turn, all in 0.5 s.
            this.backgroundRawImage.DOFade(0.7f, 0.5f).SetEase(Ease.InExpo);

            this.chestPanelRect.DOScale(0.62f, 0.5f).SetEase(Ease.InExpo);
            this.chestPanelRect.DOLocalRotate(new Vector3(0, 0, 360), .5f, RotateMode.WorldAxisAdd).SetEase(Ease.InExpo).OnComplete(() =>
            {
                // Stars burst once the spin ends.
                this.starParticleSystem.Play();
            });

            yield return new WaitForSeconds(.3f);
            // The ribbon starts with zero width and full height, so it unrolls sideways, beginning
            // 0.3 s into the entrance.
            this.ribbonRect.localScale = new Vector3(0, 1, 1);
            this.ribbonRect.DOScale(new Vector3(1, 1, 1), .5f).SetEase(Ease.OutBack);

            yield return new WaitForSeconds(.1f);

            // chest_start plays at 0.4 s and chest_shake replaces it at 1.2 s; GetReward stops the
            // shake before the blow.
            this.chestAnimation.Play("chest_start");

            yield return new WaitForSeconds(0.8f);
            this.chestAnimation.Play("chest_shake");
        }


        private IEnumerator ClosePanel()
        {
            yield return new WaitForSeconds(1);

            this.backgroundRawImage.DOFade(0, 0.3f).SetEase(Ease.InExpo);

            this.chestPanelRect.DOScale(0, 0.3f).SetEase(Ease.InBack);

            // Destruction is delayed by the 0.3 s the fade and shrink take, so the exit animation
            // completes first.
            Destroy(this.gameObject, 0.3f);
        }
    }
}
