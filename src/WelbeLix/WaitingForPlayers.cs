using DG.Tweening;
using UnityEngine;

namespace WelbeLix
{
    // The "waiting for players" panel over the table while the room fills: it fades in when shown,
    // and goes at once when the players are there or the search is cancelled.
    public class WaitingForPlayers : MonoBehaviour
    {
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private float fadeTime = 0.3f;

        private void OnEnable()
        {
            // Kill a fade left from an earlier show so two tweens never drive alpha together.
            canvasGroup.DOKill();
            canvasGroup.alpha = 0f;
            canvasGroup.DOFade(1f, fadeTime);
        }

        public void Disable()
        {
            canvasGroup.DOKill();
            gameObject.SetActive(false);
        }
    }
}
