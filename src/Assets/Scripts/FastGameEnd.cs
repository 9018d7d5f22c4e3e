/*
 * Fades this panel in and out over half a second each. Once shown it calls
 * GameEnd.TurnOffGameobject; the OK button fades it out, deactivates it, then calls
 * GameEnd.OnFastGameEndClose.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class FastGameEnd : MonoBehaviour
    {
        [SerializeField] Button okButton;
        [SerializeField] CanvasGroup canvasGroup;

        private void Awake()
        {
            okButton.onClick.AddListener(Hide);
        }

        public void Show()
        {
            canvasGroup.alpha = 0;
            gameObject.SetActive(true);
            canvasGroup.DOFade(1, 0.5f).OnComplete(() => { GameEnd.TurnOffGameobject(); });
        }

        void Hide()
        {
            canvasGroup.DOFade(0, 0.5f).OnComplete(() =>
            {
                gameObject.SetActive(false);
                GameEnd.OnFastGameEndClose();
            });
        }
    }
}
