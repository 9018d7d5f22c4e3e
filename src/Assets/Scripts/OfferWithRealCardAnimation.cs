/*
 * Alternates a panel between a default layout and a cards-offer layout in an endless DOTween loop.
 * StartAnimation shows the offer after 2 seconds. After that, each delayed call's completion
 * schedules the other layout 4 seconds later, so the offer appears at 2s, the default at 6s, the
 * offer at 10s, and so on. Every tween and delayed call carries animationId, so StopAnimation can
 * cancel the whole chain at once and then snap the default layout back to rest. Each switch first
 * pushes the elements to offset start positions and then tweens them back to zero with OutBack
 * easing. ToggleAnimation does nothing until EnableAnimation has been called.
 */
using UnityEngine;
using DG.Tweening;

namespace WelbeLix
{
	public class OfferWithRealCardAnimation : MonoBehaviour
	{
		

		#region Default
		[Header("Default")]

		[SerializeField]
		private GameObject defaultLayoutGameobject;
		[SerializeField]
		private RectTransform ribbonRedRect;
		[SerializeField]
		private RectTransform ribbonYellowRect;
		[SerializeField]
		private RectTransform panelImageRect;
		[SerializeField]
		private RectTransform bonusRect;
		[SerializeField]
		private RectTransform buyButtonRect;
		#endregion

		#region CardsOffer
		[Header("Cards Offer")]

		[SerializeField]
		private GameObject offerLayoutGameobject;
        [SerializeField]
        private RectTransform offerRibbonRedRect;
        [SerializeField]
        private RectTransform offerRibbonYellowRect;
        [SerializeField]
        private RectTransform offerImageRect;
        [SerializeField]
        private RectTransform offerShippingRect;
		#endregion
		/// <summary>
		/// Set true by StartAnimation and false by StopAnimation; ToggleAnimation reads it to
		/// decide which of the two to call.
		/// </summary>
		public bool IsActive {get; private set;}
		[SerializeField]
		private string animationId;
        /// <summary>
        /// Gate for ToggleAnimation only; StartAnimation and StopAnimation ignore it.
        /// </summary>
        private bool canAnimate;

        public void EnableAnimation()
		{
            canAnimate = true;
		}

		public void StartAnimation()
		{
			// The true argument makes the delay ignore Time.timeScale. When the delay ends, the
			// offer is animated and OnComplete hands over to PlayDefaultAnimation, which starts
			// the alternating loop.
			DOVirtual.DelayedCall(2, () => AnimateOffer(), true).SetId(animationId).OnComplete(() => PlayDefaultAnimation());
			IsActive = true;
		}

		public void StopAnimation()
		{
			// Killing the pending delayed call without completing it means its OnComplete never
			// fires, which is what breaks the Play/Animate chain.
			DOTween.Kill(animationId);
            IsActive = false;

			if (offerLayoutGameobject != null)
			{
				offerLayoutGameobject.SetActive(false);
			}
			
			if (defaultLayoutGameobject != null)
			{
				defaultLayoutGameobject.SetActive(true);
			}

            // Killed tweens stop wherever they were, so elements are reset to their rest values
            // explicitly.
            SetDefault();
		}

        public void ToggleAnimation()
        {
            if (!canAnimate)
            {
                return;
            }
            if (IsActive)
            {
                StopAnimation();
            }
            else
            {
                StartAnimation();
            }
        }

		/// <summary>
		/// This and PlayOfferAnimation schedule each other, and the loop only ends when
		/// StopAnimation kills the pending call.
		/// </summary>
		private void PlayDefaultAnimation()
		{
			DOVirtual.DelayedCall(4, () => AnimateDefault(), true).SetId(animationId).OnComplete(() => PlayOfferAnimation());
		}

		private void PlayOfferAnimation()
		{
			DOVirtual.DelayedCall(4, () => AnimateOffer(), true).SetId(animationId).OnComplete(() => PlayDefaultAnimation());
		}

        /// <summary>
        /// Rest state: zero anchored positions, unit scale and no rotation, the same values the
        /// AnimateDefault tweens finish at.
        /// </summary>
        private void SetDefault()
        {
            if (ribbonRedRect != null)
            {
                ribbonRedRect.anchoredPosition = Vector2.zero;
            }

            if (ribbonYellowRect != null)
            {
                ribbonYellowRect.anchoredPosition = Vector2.zero;
            }

            if (panelImageRect != null)
            {
                panelImageRect.anchoredPosition = Vector2.zero;
            }

            if (bonusRect != null)
            {
                bonusRect.localScale = Vector3.one;
            }

            if (bonusRect != null)
            {
                bonusRect.localRotation = Quaternion.Euler(0, 0, 0);
            }
            
            if (buyButtonRect != null)
            {
                buyButtonRect.anchoredPosition = Vector2.zero;
            }
        }

		/// <summary>
		/// Switches to the default layout first, then sets the offsets, so elements never flash at
		/// rest before jumping. The yellow ribbon lands at 0.5s, the red ribbon and buy button at
		/// 0.7s, and the panel at 1.2s. The bonus grows from zero and unwinds from -180° between
		/// 0.5s and 1.2s.
		/// </summary>
		private void AnimateDefault()
		{
			if (offerLayoutGameobject != null)
			{
				offerLayoutGameobject.SetActive(false);
			}

            if (defaultLayoutGameobject != null)
            {
                defaultLayoutGameobject.SetActive(true);
            }

            // Must run before the tweens are created so that each one travels from the offset back
            // to zero.
            SetDefaultLayoutStartValues();

			if (ribbonRedRect != null)
			{
				ribbonRedRect.DOAnchorPos(new Vector2(0, 0), 0.7f).SetEase(Ease.OutBack).SetId(animationId);
			}

            if (ribbonYellowRect != null)
            {
                ribbonYellowRect.DOAnchorPos(new Vector2(0, 0), 0.5f).SetEase(Ease.OutBack).SetId(animationId);
            }

            if (panelImageRect != null)
            {
                panelImageRect.DOAnchorPos(new Vector2(0, 0), 1).SetEase(Ease.OutBack).SetDelay(0.2f).SetId(animationId);
            }

            if (buyButtonRect != null)
			{
				buyButtonRect.DOAnchorPos(new Vector2(0, 0), 0.7f).SetEase(Ease.OutBack).SetId(animationId);
            }

			if (bonusRect != null)
			{
				bonusRect.DOScale(new Vector3(1, 1, 1), 0.7f).SetEase(Ease.OutBack).SetDelay(0.5f).SetId(animationId);
			}

            if (bonusRect != null)
            {
                bonusRect.DORotateQuaternion(Quaternion.Euler(0, 0, 0), 0.7f).SetEase(Ease.OutBack).SetDelay(0.5f).SetId(animationId);
            }
        }

        /// <summary>
        /// Mirror of AnimateDefault for the offer layout; the offer image lands at 1.0s, the other
        /// elements by 0.7s.
        /// </summary>
        private void AnimateOffer()
		{
			if (defaultLayoutGameobject != null)
			{
				defaultLayoutGameobject.SetActive(false);
			}

			if (offerLayoutGameobject != null)
			{
				offerLayoutGameobject.SetActive(true);
			}

            SetOfferLayoutStartValues();

			if (offerRibbonRedRect != null)
			{
				offerRibbonRedRect.DOAnchorPos(new Vector2(0, 0), 0.7f).SetEase(Ease.OutBack).SetId(animationId);
			}

            if (offerRibbonYellowRect != null)
            {
                offerRibbonYellowRect.DOAnchorPos(new Vector2(0, 0), 0.5f).SetEase(Ease.OutBack).SetId(animationId);
            }

            if (offerImageRect != null)
            {
                offerImageRect.DOAnchorPos(new Vector2(0, 0), 0.8f).SetEase(Ease.OutBack).SetDelay(0.2f).SetId(animationId);
            }

            if (offerShippingRect != null)
			{
				offerShippingRect.DOAnchorPos(new Vector2(0, 0), 0.7f).SetEase(Ease.OutBack).SetId(animationId);
            }
        }

        /// <summary>
        /// Offsets scale with each element's own height. A ribbon 100 units tall starts at (0,100)
        /// and drops to (0,0). The panel starts 3 heights above, the buy button 3.5 heights below,
        /// and the bonus starts at zero scale turned -180°.
        /// </summary>
        private void SetDefaultLayoutStartValues()
        {
            if (ribbonRedRect != null)
            {
                ribbonRedRect.anchoredPosition = new Vector2(0, ribbonRedRect.rect.height);
            }

            if (ribbonYellowRect != null)
            {
                ribbonYellowRect.anchoredPosition = new Vector2(0, ribbonYellowRect.rect.height);
            }

            if (panelImageRect != null)
            {
                panelImageRect.anchoredPosition = new Vector2(0, panelImageRect.rect.height * 3);
            }

            if (bonusRect != null)
            {
                bonusRect.localScale = Vector3.zero;
            }

            if (bonusRect != null)
            {
                bonusRect.localRotation = Quaternion.Euler(0, 0, -180);
            }
            
            if (buyButtonRect != null)
            {
                buyButtonRect.anchoredPosition = new Vector2(0, buyButtonRect.rect.height * -3.5f);
            }
        }

        /// <summary>
        /// The offer image starts 1.5 heights above its rest position and the shipping element
        /// starts 2 heights below it.
        /// </summary>
        private void SetOfferLayoutStartValues()
        {
            if (offerRibbonRedRect != null)
            {
                offerRibbonRedRect.anchoredPosition = new Vector2(0,offerRibbonRedRect.rect.height);
            }

            if (offerRibbonYellowRect != null)
            {
                offerRibbonYellowRect.anchoredPosition = new Vector2(0, offerRibbonYellowRect.rect.height);
            }

            if (offerImageRect != null)
            {
                offerImageRect.anchoredPosition = new Vector2(0, offerImageRect.rect.height * 1.5f);
            }

            if (offerShippingRect != null)
            {
                offerShippingRect.anchoredPosition =new Vector2(0, offerShippingRect.rect.height*-2);
            }
        }
    }
}
