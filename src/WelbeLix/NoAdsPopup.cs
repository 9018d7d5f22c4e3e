/*
 * Fades in a dimming image and scales a panel to show or hide a popup, reachable through a static
 * reference set when the component is constructed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


namespace WelbeLix
{
    public class NoAdsPopup : MonoBehaviour
    {
        public static NoAdsPopup instance;

        #region INSPECTOR
        [SerializeField] private RectTransform panelRect;   //assign in editor

        [SerializeField] private Image fadeImage;           //assign in editor
        #endregion


        private NoAdsPopup()
        {
            NoAdsPopup.instance = this;
        }
        

        public void Show()
        {
            this.gameObject.SetActive(true);

            // Killing running tweens first stops an unfinished Hide from deactivating the object
            // through its completion callback.
            this.fadeImage.DOKill();
            this.panelRect.DOKill();
            this.fadeImage.DOFade(0.78f, 0.3f);
            this.panelRect.DOScale(1, 0.3f);
        }

        public void Hide()
        {
            this.fadeImage.DOKill();
            this.panelRect.DOKill();
            this.fadeImage.DOFade(0, 0.3f);
            this.panelRect.DOScale(0, 0.3f).OnComplete(() => { this.gameObject.SetActive(false); });
        }
    }
}
