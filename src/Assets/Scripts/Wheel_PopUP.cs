/*
 * Plays the reward popup that follows the wheel: on OnWheelFinish it resets its visuals and
 * animates a window with a shaking chest. Pressing the reward button reads the wheel's winning
 * type and value and raises OnGetReward through the wheel. It then runs a chip or discount
 * animation that ends in CloseReward, which raises OnEndReward and fades the window out. Chip
 * start positions are captured once and restored on every reset, so the same chip objects are
 * reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WelbeLix {
	public class Wheel_PopUP : MonoBehaviour {

		[SerializeField]
		Wheel_Controller wheel_controller;
		[SerializeField]
		RectTransform window_rect;
		RectTransform popUP_parent;
		[SerializeField]
		Ribbon_Controller banner;
		[SerializeField]
		RectTransform chest_rect;
		[SerializeField]
		Animation chest_anim;
		[SerializeField]
		ParticleSystem psys_star;
		[SerializeField]
		ParticleSystem psys_chest;
		[SerializeField]
		RawImage fade;
		[SerializeField]
		RawImage fade_white;
		[SerializeField]
		Button getReward;
		[SerializeField]
		RectTransform chip_collect_point;
		[SerializeField]
		RectTransform discount_collect_point;
		[SerializeField]
		[Space(15)]
		RectTransform discount_rect;
		[SerializeField]
		Text score_text;
		[SerializeField]
		RectTransform[] chips;
		[SerializeField]
		RectTransform[] destinations;

		Vector3[] chips_init_pos;
		[SerializeField]
		Sprite red_sprite;
		[SerializeField]
		Sprite green_sprite;


		/// <summary>
		/// Chip anchored positions are captured here so Init can return chips after each reward
		/// moves them.
		/// </summary>
		private void Start(){
			popUP_parent = GetComponent<RectTransform> ();
			getReward.onClick.AddListener (() => {
				Clicked ();
			});
			Wheel_Controller.OnWheelFinish += new Wheel_Controller.WheelEvent (StartReward);

			chips_init_pos = new Vector3[chips.Length];

			for (int i = 0; i < chips_init_pos.Length; i++) {
				chips_init_pos [i] = chips [i].anchoredPosition;
			}

		}

		/// <summary>
		/// The event is static, so the handler must be removed or it keeps referencing this
		/// destroyed popup; removal matches by target and method, so a new delegate works.
		/// </summary>
		void OnDestroy(){
			Wheel_Controller.OnWheelFinish -= new Wheel_Controller.WheelEvent (StartReward);
		}

		void Clicked(){			
			// Stops _StartReward if it is still running, so its later chest animation steps cannot
			// play after the chest blows.
			StopAllCoroutines ();
			chest_anim.Stop ();
			RewardType wheel_reward = wheel_controller.Get_Target_Type ();

			// Red and green differ only in chip sprite and both report the parsed value, e.g.
			// "150" gives 150 and non-numeric text gives 0. Discount puts its text on both the
			// text and shadow labels and reports 0.
			switch (wheel_reward) {
			case RewardType.red:				
				for (int i = 0; i < chips.Length; i++) {
					chips [i].GetComponent<Image> ().sprite = red_sprite;
				}
				score_text.text = "+" + wheel_controller.Get_Target_Value_String ();

				wheel_controller.OnGetRewardEvent (wheel_controller.Get_Target_Value_Int ());	
				StartCoroutine (ChipReward ());
				break;
			case RewardType.green:
				for (int i = 0; i < chips.Length; i++) {
					chips [i].GetComponent<Image> ().sprite = green_sprite;
				}
				score_text.text = "+" + wheel_controller.Get_Target_Value_String ();

				wheel_controller.OnGetRewardEvent (wheel_controller.Get_Target_Value_Int ());	
				StartCoroutine (ChipReward ());
				break;
			case RewardType.discount:
				string value = wheel_controller.Get_Target_Value_String ();

				discount_rect.Find ("text").GetComponent<Text> ().text = value;
				discount_rect.Find ("shadow").GetComponent<Text> ().text = value;
				wheel_controller.OnGetRewardEvent (0);
				StartCoroutine (DiscountReward ());
				break;
			}

			// Stays disabled until Init re-enables it on the next StartReward, so a second press
			// cannot start another reward.
			getReward.interactable = false;
		}

		/// <summary>
		/// Waits 1.25 s for chest_blow, then chips fly to their destinations over a random 1 to 1.5
		/// s while the score text rises.
		/// </summary>
		IEnumerator ChipReward(){


			chest_anim.Play ("chest_blow");
			yield return new WaitForSeconds (1.25f);
		




			psys_chest.Play ();
			for (int i = 0; i < chips.Length; i++) {
				chips [i].gameObject.SetActive (true);
				chips [i].DOLocalMove (destinations [i].localPosition, Random.Range (1f, 1.5f), false).SetEase(	Ease.OutExpo);
			}	

			score_text.enabled = true;
			score_text.rectTransform.DOLocalMoveY( 325, 0.8f, false).SetEase(Ease.OutQuart);		

			yield return new WaitForSeconds (0.8f);

			// After 0.8 s the outward tweens are killed so each chip heads to the collect point
			// from its current position. Each fades over 0.2 s starting 0.4 s into its 0.7 s move,
			// and chips are released 0.05 to 0.12 s apart.
			for (int i = 0; i < chips.Length; i++) {
				chips [i].DOKill (false);
				chips [i].DOMove (chip_collect_point.position, 0.7f, false).SetEase(Ease.OutCubic);
				chips [i].GetComponent<Image> ().DOFade (0f, 0.2f).SetDelay (0.4f);

				yield return new WaitForSeconds (Random.Range (0.05f, 0.12f));
			}


			// Runs as soon as the last chip starts moving; _CloseReward waits a further second
			// before closing.
			CloseReward ();
		}

		IEnumerator DiscountReward(){
			chest_anim.Play ("chest_blow");
			yield return new WaitForSeconds (1.25f);
			psys_chest.Play ();

			discount_rect.gameObject.SetActive (true);
			discount_rect.DOLocalMoveY (325, 1.2f, false).SetEase(Ease.OutQuart);

			yield return new WaitForSeconds (1.1f);

			// The 1.2 s rise is cut at 1.1 s so the fly-out starts from the current position; the
			// 1500-degree spin and the shrink to zero share the same 0.7 s.
			discount_rect.DOKill (false);


				
			discount_rect.DOMove (discount_collect_point.position, 0.7f, false).SetEase(Ease.OutCubic);
			discount_rect.DOLocalRotate (new Vector3(0,0,1500), 0.7f, RotateMode.LocalAxisAdd).SetEase(Ease.OutCubic);
			discount_rect.DOScale (0f, 0.7f).SetEase (Ease.OutCubic);


			CloseReward ();
		}

		/// <summary>
		/// Returns every animated element to its hidden starting state: fades transparent, window,
		/// "lenta" and chest child at zero scale, chips white, back at their captured positions and
		/// inactive, discount at full scale. Each reward leaves these moved, faded or shrunk, so
		/// this must run before the next one.
		/// </summary>
		void Init(){
			fade.enabled = false;
			fade_white.enabled = false;
			fade.color = new Color (0, 0, 0, 0);
			fade_white.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
			window_rect.gameObject.SetActive (false);
			window_rect.localScale = Vector3.zero;
			window_rect.Find ("lenta").localScale = Vector3.zero;
			window_rect.Find ("chest").GetChild (0).localPosition = Vector3.zero;
			window_rect.Find ("chest").GetChild (0).localScale = Vector3.zero;
			score_text.enabled = false;
			score_text.rectTransform.anchoredPosition = Vector2.zero;

			for (int i = 0; i < chips.Length; i++) {				
				chips [i].GetComponent<Image> ().color = Color.white;
				chips [i].anchoredPosition = chips_init_pos [i];
				chips [i].gameObject.SetActive (false);
			}

			discount_rect.gameObject.SetActive (false);
			discount_rect.localScale = Vector3.one;
			getReward.interactable = true;
		}
			

		/// <summary>
		/// Handler for OnWheelFinish; resets first so a repeat reward starts from the starting
		/// state.
		/// </summary>
		void StartReward(){
			Init ();
			StartCoroutine (_StartReward ());
		}


		IEnumerator _StartReward(){					

			fade.enabled = true;
			fade.DOFade (0.7f, 0.5f).SetEase (Ease.InExpo);
			window_rect.gameObject.SetActive (true);
			window_rect.DOScale (1f, 0.5f).SetEase (Ease.InExpo);
			// Star particles start only when the window finishes its spin-in.
			window_rect.DOLocalRotate (new Vector3 (0, 0, 360), 0.5f, RotateMode.WorldAxisAdd).SetEase (Ease.InExpo).OnComplete (()=>{psys_star.Play ();});
			yield return new WaitForSeconds (0.3f);

			// "lenta" starts with zero width so it stretches horizontally out to scale 2.
			window_rect.Find ("lenta").localScale = new Vector3 (0, 2f, 2f);
			window_rect.Find ("lenta").DOScale (new Vector3 (2f, 2f, 2f), 0.5f).SetEase (Ease.OutBack);
			banner.PlayBackward (2.0f);
			yield return new WaitForSeconds (0.1f);

			chest_anim.Play ("chest_start");
			yield return new WaitForSeconds (0.8f);

			chest_anim.Play ("chest_shake");
				
		}

		void CloseReward(){
			StartCoroutine (_CloseReward ());
			// OnEndReward is raised immediately, a second before the window starts closing.
			wheel_controller.OnRewardEndEvent ();

		}
			
		IEnumerator _CloseReward(){
			yield return new WaitForSeconds (1.0f);
			// The fade and window are disabled only when their tweens complete, so both stay
			// visible during the 0.3 s close.
			fade.DOFade (0.0f, 0.3f).SetEase (Ease.InExpo).OnComplete (()=>{fade.enabled= false;});		
			window_rect.DOScale (0f, 0.3f).SetEase (Ease.InBack).OnComplete (()=>{window_rect.gameObject.SetActive (false);});			
		}


	}
}
