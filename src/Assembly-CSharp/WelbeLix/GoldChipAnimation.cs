/*
 * Plays a one-off reward animation: ShowChips, reached through the static instance, shows the
 * object and restarts ShowChipsIE. That routine puts the text and each chip back where Awake found
 * them, tweens them up and onto destinationRect while they fade, and then hides the object.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    // Gold chips flying to the upper panel's gold counter, with the amount rising over them, when a VIP pack brings gold.
    public class GoldChipAnimation : MonoBehaviour
    {
        private static GoldChipAnimation instance;

        [SerializeField] private Image[] chipImages;
        [SerializeField] private RectTransform destinationRect;
        [SerializeField] private Text amountText;

        private Vector3[] startPositions;
        private Vector3 amountStartPosition;

        private GoldChipAnimation()
        {
            instance = this;
        }

        private void Awake()
        {
            startPositions = new Vector3[chipImages.Length];
            for (int i = 0; i < chipImages.Length; i++)
                startPositions[i] = chipImages[i].rectTransform.localPosition;

            amountStartPosition = amountText.rectTransform.localPosition;
        }

        // count: the gold chips the pack brings (its caller gives it as the new total less the old; the sign is dropped)
        public static void ShowChips(int count)
        {
            // Activated first, because an object that was never active runs Awake here, before the
            // coroutine needs its start positions, and a coroutine cannot start on an inactive
            // object.
            instance.gameObject.SetActive(true);
            // A new call cancels the running routine, so that routine's pending hide cannot cut
            // the new animation short.
            instance.StopAllCoroutines();
            instance.StartCoroutine(instance.ShowChipsIE(Mathf.Abs(count)));
        }

        private IEnumerator ShowChipsIE(int count)
        {
            amountText.text = "+" + count;
            amountText.DOKill();
            amountText.rectTransform.DOKill();
            amountText.rectTransform.localPosition = amountStartPosition;
            amountText.color = Color.white;
            amountText.rectTransform.DOLocalMoveY(amountStartPosition.y + 150f, 0.8f).SetEase(Ease.OutQuart);
            amountText.DOFade(0f, 0.3f).SetDelay(1f);

            for (int i = 0; i < chipImages.Length; i++)
            {
                chipImages[i].DOKill();
                chipImages[i].rectTransform.DOKill();
                chipImages[i].rectTransform.localPosition = startPositions[i];
                chipImages[i].color = Color.white;

                chipImages[i].rectTransform.DOMove(destinationRect.position, 0.7f).SetDelay(0.1f * i).SetEase(Ease.OutCubic);
                chipImages[i].DOFade(0f, 0.2f).SetDelay(0.1f * i + 0.5f);
            }

            // Waits past the last tween. With 8 chips, the last chip starts at 0.7 s and has moved
            // and faded by 1.4 s, and the text fades by 1.3 s, so the hide comes at 2.1 s.
            yield return new WaitForSeconds(0.1f * chipImages.Length + 1.3f);

            gameObject.SetActive(false);
        }
    }
}
