/*
 * Shows the player's red and green chip counts and experience progress using DOTween flip
 * animations between a level badge and a widening circle. Data comes from the static Account
 * fields: chip totals, points, the lowedge/edge thresholds and level. AddExp also writes back to
 * them. The chip methods assume Account already includes the amounts being added and count the
 * display up to those totals. Filling the experience bar to its threshold raises the level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WelbeLix
{
	public class PlayerIngameChipsPanel : MonoBehaviour 
	{

		[SerializeField]
		RectTransform levelRect, circleParentRect, cicrleRect;
		[SerializeField]
		Text redChipsText, greenChipsText, levelText;
		[SerializeField]
		Slider expSlider;
		[SerializeField]
		CanvasGroup chipsCanvasGroup, expCanvasGroup;

		private int redChips, greenChips, exp, edge;
		public static PlayerIngameChipsPanel instance;
		[SerializeField]
		User player;

		/// <summary>
		/// Unity constructs the component, and the most recently constructed one becomes instance.
		/// </summary>
		private PlayerIngameChipsPanel()
		{
			instance = this;
		}

		public void OpenChips(int red, int green)
		{
			// Delays are measured from this call and form a timeline. The badge turns edge-on by
			// 0.25s, the circle turns face-on by 0.5s and widens to 400 by 0.85s, and the chips
			// fade in by 1.05s.
			levelRect.DOLocalRotate(new Vector3(0, 90, 0), 0.25f, RotateMode.FastBeyond360).SetDelay(0);
			circleParentRect.DOLocalRotate(new Vector3(0, 0, 0), 0.25f, RotateMode.FastBeyond360).SetDelay(0.25f);
			cicrleRect.DOSizeDelta(new Vector2(400, 0), 0.25f).SetDelay(0.6f);
			chipsCanvasGroup.DOFade(1, 0.25f).SetDelay(0.8f);

			// Fraction of the current level band. For example, lowedge 100, edge 200 and points
			// 150 give 0.5.
			expSlider.value = (Account.points - Account.lowedge) / (float)(Account.edge - Account.lowedge);

			// Subtracting the reward shows the pre-reward count. For example, Account.red 300 with
			// red 50 displays 250.
			redChips = Account.red - red;
			greenChips = Account.green - green;


			UpdateChips();
		}

		public void AddChips(int red, int green)
		{
			redChips = Account.red - red;
			greenChips = Account.green - green;

			UpdateChips();

			// Counts the integer from 250 up to 300 over one second, refreshing both texts on
			// every update.
			DOTween.To(()=>redChips, x=> redChips = x, redChips + red, 1).OnUpdate(UpdateChips);
			DOTween.To(()=>greenChips, x=> greenChips = x, greenChips + green, 1).OnUpdate(UpdateChips);

		}

		public void OpenExp()
		{
			chipsCanvasGroup.DOFade(0, 0.25f);
			cicrleRect.DOSizeDelta(new Vector2(68, 0), 0.25f);
			// The +90° and -90° local-axis turns cancel out, flipping the circle away and back to
			// its starting rotation before it widens again.
			circleParentRect.DOLocalRotate(new Vector3(0, 90, 0), 0.25f, RotateMode.LocalAxisAdd).SetDelay(0.25f);
			circleParentRect.DOLocalRotate(new Vector3(0, -90, 0), 0.25f, RotateMode.LocalAxisAdd).SetDelay(0.5f);
			levelText.text =  Account.level.ToString();
			cicrleRect.DOSizeDelta(new Vector2(400, 0), 0.25f).SetDelay(0.75f);
			expCanvasGroup.DOFade(1, 0.25f).SetDelay(0.75f);
		}

		public void CloseExp()
		{
			expCanvasGroup.DOFade(0, 0.25f);
			cicrleRect.DOSizeDelta(new Vector2(68, 0), 0.25f);
			circleParentRect.DOLocalRotate(new Vector3(0, 90, 0), 0.25f, RotateMode.FastBeyond360).SetDelay(0.25f);
			levelRect.DOLocalRotate(new Vector3(0, 0, 0), 0.25f, RotateMode.FastBeyond360).SetDelay(0.5f);
		}

		public void Close()
		{
			chipsCanvasGroup.DOFade(0, 0.25f);
			expCanvasGroup.DOFade(0, 0.25f);
			cicrleRect.DOSizeDelta(new Vector2(68, 0), 0.25f);
			circleParentRect.DOLocalRotate(new Vector3(0, 90, 0), 0.25f, RotateMode.FastBeyond360).SetDelay(0.25f);
			levelRect.DOLocalRotate(new Vector3(0, 0, 0), 0.25f, RotateMode.FastBeyond360).SetDelay(0.5f);
		}

		public void AddExp (int exp, int edge) 
		{
			this.edge = edge;
			this.exp = exp;
			
			// Uses the points before this gain against the new edge. For example, lowedge 100,
			// edge 200, points 150 and exp 60 give 1.1, so the bar fills to 1 and a level-up
			// follows.
			float expTarget = ((float)exp + Account.points - Account.lowedge) / (float)(edge - Account.lowedge);

			if (expTarget < 1)
			{
				expSlider.DOValue(expTarget, 1).SetEase(Ease.InOutExpo);
			}
			else
			{
				expSlider.DOValue(1, 1).SetEase(Ease.InOutExpo).OnComplete(()=>OnExpComplete());
			}

			// Updated after computing expTarget so the gain is not counted twice.
			Account.points += exp;
			Account.edge = edge;
		}

		private void OnExpComplete()
		{
			Account.level++;
			player.setLevel(Account.level);
			levelText.text = Account.level.ToString();
			// Two yoyo loops scale the level text up to 1.2 and back down once.
			levelText.rectTransform.DOScale(1.2f, 0.25f).SetLoops(2, LoopType.Yoyo);
			expSlider.DOValue(0, 0.25f);
		}

		void UpdateChips()
		{
			redChipsText.text = redChips.ToString();
			greenChipsText.text = greenChips.ToString();
		}
	}
}
