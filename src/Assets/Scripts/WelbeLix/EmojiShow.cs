/*
 * Pops an emoji sprite up under the player. ShowEmoji takes the sprite from Emojies, grows it with
 * an overshoot ease and hides it six seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

namespace WelbeLix
{
    /// <summary>
    /// Всплывающая эмоция под игроком
    /// </summary>
    public class EmojiShow : MonoBehaviour
    {
        [SerializeField]
        private Transform emojiTransform;
        [SerializeField]
        private Image emojiImage;

        private void Awake()
        {
            emojiTransform.localScale = Vector3.zero;
        }

        /// <summary>
        /// Показать эмоцию
        /// </summary>
        /// <param name="index">Номер эмоции</param>
        public void ShowEmoji(int index)
        {
            // Stops any running scale tween and resets to zero so a repeated call restarts the
            // pop-up from nothing.
            emojiTransform.DOKill();
            emojiTransform.localScale = Vector3.zero;
            emojiImage.sprite = Emojies.GetEmoji(index);
            emojiTransform.DOScale(1.233776f, 0.4f).SetEase(Ease.OutBack);
            CancelInvoke();
            // Restarts the hide timer; Hide is invoked by its name.
            Invoke("Hide", 6);
        }

        private void Hide()
        {
            emojiTransform.DOScale(0.0f, 0.4f).SetEase(Ease.InBack);
        }
    }
}
