/*
 * Drives a twelve-sector prize wheel in the UI. Init fills the sectors and fixes the winning
 * index, StartGrow plays the entrance, Spin starts free rotation and Stop schedules a slowdown
 * that lands on the winner. Update does all rotation each frame, in two phases chosen by the stop
 * flag, and when the slowdown ends it runs HighLightSector, which raises the static OnWheelFinish
 * after callback_timer seconds. Init must run before Spin, and Spin before Stop, because Spin
 * reads target_index and Stop adds whole turns to the angle Spin computed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WelbeLix
{
	public class Wheel_Controller : MonoBehaviour
	{
		/// <summary>
		/// Init, SectorGrow and the 30-degree table in Spin all assume twelve entries in sectors
		/// and in the input arrays.
		/// </summary>
		const int sector_count = 12;

		public delegate void WheelEvent();
		public static event WheelEvent OnWheelFinish;
		public delegate void RewardEvent(int count);
		public static event RewardEvent OnGetReward;
		public static event WheelEvent OnEndReward;

		int target_index = 0;
		RewardType target_type = RewardType.red;
		string target_value_text;

		bool ready = false;
		bool _isSpin = false;
		float[] _sectorsAngles;
		float _finalAngle;
		float _startLerpTime;
		float _endLerpTime;
		float _endtime;
		bool	stop = false;
		float last_angle = 0;

		float angle = 0;
		float callback_timer = 0;

		/// <summary>
		/// Offsets in degrees added to the winner's angle so the wheel does not stop dead centre;
		/// each is under half of the 30-degree sector spacing.
		/// </summary>
		float[] angle_errors = new float[]{-10 , -7, -5, -3, 3, 5 , 7,10};

		Image light_a;
		Image light_b;

		[SerializeField]
		int								spin_direction;
		
		[SerializeField]
		Animation SpinBtnAnim;
		[SerializeField]
		Animation StopBtnAnim;

		[SerializeField]
		[Space(15)]
		Arrow arrow_comp;
		[SerializeField]
		[Space(15)]
		ParticleSystem p_sys_star_1;
		[SerializeField]
		ParticleSystem p_sys_star_2;

		[SerializeField]
		[Space(15)]
		RectTransform wheel;
		[SerializeField]
		[Space(15)]
		RectTransform arrow_back;
		[SerializeField]
		RectTransform arrow;
		[SerializeField]
		[Space(15)]
		RectTransform lights;
		[SerializeField]
		[Space(15)]
		RectTransform icon;
		[SerializeField]
		[Space(15)]
		RawImage btn_glow;
		[SerializeField]
		[Space(15)]
		RawImage yellow_back;
		[SerializeField]
		[Space(15)]
		List<Wheel_Sector> sectors;

		[SerializeField]
		Color[] sector_colors;
		[SerializeField]
		Color[] text_colors;
		[SerializeField]
		GameObject parent;

		public AnimationCurve curve_start;
		public AnimationCurve curve_end;

		public Ribbon_Controller class_ribbon;

		/// <summary>
		/// kind_string and value need at least twelve entries, indexed by sector, and each kind
		/// must parse as a RewardType name or Enum.Parse throws; timer is the pause between the
		/// wheel stopping and OnWheelFinish.
		/// </summary>
		public void Init(string[] kind_string, string[] value, int final_index, float timer = 2.0f){
			target_index = final_index;
			callback_timer = timer;

			target_value_text = value[target_index];
			target_type = (RewardType)System.Enum.Parse (typeof(RewardType), kind_string[target_index]);

			int  color_index = 0;
			for(int i=0;i<sector_count;i++){
				string value_string=value[i];
				RewardType type = (RewardType)System.Enum.Parse (typeof(RewardType), kind_string[i]);

				// Integer arithmetic gives exact multiples of 30; for example, sector 3 gets
				// 3*360/12 = 90.
				float angle = i*360/sector_count;

				sectors[i].Init (i,value_string,sector_colors[color_index],text_colors[color_index],angle);															
				color_index++;
				// Colours cycle through the first three entries of sector_colors and text_colors,
				// so sectors 0, 3, 6 and 9 share a colour.
				if (color_index > 2) {
					color_index = 0;
				}
				
			}
		}

		/// <summary>
		/// Sectors pop in through SectorGrow, while the yellow backing scales and fades in after a
		/// 1.1 s delay.
		/// </summary>
		public void StartGrow(){
			StartCoroutine (SectorGrow ());

			yellow_back.rectTransform.DOScale (1f, 0.3f).SetEase (Ease.OutQuart).SetDelay (1.1f);
			yellow_back.DOFade (0.3f, 0.3f).SetEase (Ease.OutQuart).SetDelay (1.1f);
		}


		public void Reset(){
			
		}

		/// <summary>
		/// Keeps the wheel hidden until parent is activated elsewhere.
		/// </summary>
		void Start(){
			parent.SetActive (false);
		}

		public void Spin(){

			_startLerpTime = 0f;
			_endLerpTime = 0f;

			_sectorsAngles = new float[] {0 , 30 , 60 , 90 , 120 , 150 , 180 , 210 , 240 , 270 , 300 , 330};

			// Winner's sector angle plus one random offset; for example, target 3 with offset 5
			// gives 95.
			float rand_angle = _sectorsAngles[target_index] + angle_errors [Random.Range (0, angle_errors.Length)];

			// Base target rotation; 95 gives -5, and later sectors go negative, for example 330
			// gives -240.
			_finalAngle = 90f-rand_angle;					

			_isSpin = true;


			StartCoroutine (BTN_ANIMS ());

			arrow_back.DOAnchorPosX (20, 0.5f,false).SetEase(Ease.OutQuart);
			arrow.DOAnchorPosX (20, 0.5f,false).SetEase(Ease.OutQuart);

			SoundManager.instance.PlaySingle ("Wheel Click");
			SoundManager.instance.PlayLoop ("Wheel Rotate");
		}

		IEnumerator BTN_ANIMS(){
			SpinBtnAnim.Play ("pressed");
		

			// The counter persists in PlayerPrefs across sessions, so the stop-button glow appears
			// only on the first three spins.
			if (!PlayerPrefs.HasKey ("wheel_stop_glow")) {
				PlayerPrefs.SetInt ("wheel_stop_glow", 0);
			}
			int count = PlayerPrefs.GetInt ("wheel_stop_glow");

			if (count < 3) {
				btn_glow.enabled = true;

				btn_glow.DOFade (1f, 0.4f).SetEase (Ease.OutCubic).SetLoops(20, LoopType.Yoyo);

				count++;
				PlayerPrefs.SetInt ("wheel_stop_glow", count);
			}

			yield return new WaitForSeconds (0.3f);

			StopBtnAnim.Play ("coming");
		}

		public void Stop(){
			stop = true;

			// Whole extra turns keep the lerp in Update moving forward from last_angle, and one
			// more turn and second are added when the wheel has already passed the base target.
			// Example: last_angle 200 and _finalAngle -5 give -5 + 1080 = 1075, an 875-degree
			// slowdown over five seconds.
			int extra_rotation = 2;

			_endtime = 4;
			if (last_angle > _finalAngle) {
				_endtime = 5;

				extra_rotation = 3;
			}

			_finalAngle += extra_rotation * 360;

			StopBtnAnim.Play ("pressed");

			FrontEndManager.instance.post_sendWheelRolled();	

			SoundManager.instance.PlaySingle ("Wheel Click");
			SoundManager.instance.PitchLoopSound(_endtime);


		}

		public void FadeShine(float delay){
			yellow_back.DOFade (0f, 0.4f).SetEase (Ease.OutQuart).SetDelay(delay);
		}

		public void DisableAfterDelay(float delay){
			StartCoroutine (DisableAfterDelayIE (delay));
		}

		IEnumerator DisableAfterDelayIE(float delay){
			yield return new WaitForSeconds (delay);
			parent.SetActive (false);
		}

		/// <summary>
		/// The winning sector's text pulses and its image fades, star particles play, the light
		/// ring's animation stops and every light dims to alpha 0.3. The lights at target_index and
		/// the next index then blink 50 times.
		/// </summary>
		IEnumerator HighLightSector(){
			RawImage img= sectors [target_index].GetImage ();
			RectTransform rect = sectors [target_index].GetTextTrans ();
			rect.DOScale (1.3f, 0.3f).SetEase (Ease.OutCubic).SetLoops(20, LoopType.Yoyo);
			img.DOFade (0.8f, 0.3f).SetEase (Ease.OutCubic).SetLoops(20, LoopType.Yoyo);

			p_sys_star_1.Play ();
			p_sys_star_2.Play ();

			lights.GetComponent<Animation>().Stop ();
			foreach (RectTransform item in lights) {
				Image image = item.GetChild (0).GetComponent<Image> ();
				image.color = new Color (image.color.r, image.color.g, image.color.b, 0.3f);
			}

			light_a = lights.GetChild (target_index).GetChild (0).GetComponent<Image> ();
			light_b = lights.GetChild (target_index + 1).GetChild (0).GetComponent<Image> ();

			light_a.color = new Color (light_a.color.r, light_a.color.g, light_a.color.b, 0.3f);
			light_b.color = new Color (light_b.color.r, light_b.color.g, light_b.color.b, 0.3f);

			light_a.DOFade (1.0f, 0.1f).SetEase (Ease.OutCubic).SetLoops(50, LoopType.Yoyo);
			light_b.DOFade (1.0f, 0.1f).SetEase (Ease.OutCubic).SetLoops(50, LoopType.Yoyo);

			// OnWheelFinish fires only after callback_timer seconds, giving the highlight time to
			// play.
			yield return new WaitForSeconds (callback_timer);

			if (OnWheelFinish != null) {				
				OnWheelFinish ();
			}	

			yield return new WaitForSeconds (0.5f);

		}

		/// <summary>
		/// Nothing rotates until Spin sets _isSpin; it is cleared when the slowdown ends, so this
		/// returns early until the next Spin.
		/// </summary>
		void Update(){
			if (!_isSpin)
				return;

			if (!stop) {


				_startLerpTime += Time.deltaTime;

				float percent = (_startLerpTime) / 1.0f;

				// 500 degrees per second scaled by curve_start, whose input is seconds since Spin.
				angle = 500f * Time.deltaTime  * curve_start.Evaluate(percent);
				wheel.localEulerAngles += new Vector3 (0, 0, angle)*spin_direction;

				// Recorded every frame so Stop and the slowdown start from the wheel's current
				// angle; Euler angles read back in the range 0 to 360.
				last_angle = (wheel.localEulerAngles.z); 

				// Reduces to twice the curve value, so the arrow animation tracks the wheel's
				// spin-up.
				arrow_comp.anim_speed = 2.0f*angle/(500f * Time.deltaTime );

			} else {
				_endLerpTime += Time.deltaTime;

				// _endtime is 4 or 5 seconds, set by Stop.
				float percent = (_endLerpTime) / _endtime;

				float animPercent = curve_end.Evaluate(percent);

				// Interpolates absolute angles rather than adding steps, so the final pose is set
				// directly from _finalAngle and curve_end's value at the end.
				float wheel_angle = Mathf.Lerp (last_angle, _finalAngle, animPercent);

				wheel.localEulerAngles = new Vector3 (0, 0, wheel_angle*spin_direction);

				if (percent >= 1f) {
					_isSpin = false;					
					StartCoroutine (HighLightSector ());
				}
				// Arrow speed falls from 2.5 to 0.5 as animPercent goes from 0 to 1.
				arrow_comp.anim_speed = 2.0f*(1f-animPercent)+0.5f;
			}

		}

		/// <summary>
		/// Hides all sectors, then after 0.5 s plays the ribbon and icon and scales sectors back in
		/// 0.02 s apart. Each takes 0.02 s longer than the last: 0.05 s for sector 0, up to 0.27 s
		/// for sector 11.
		/// </summary>
		IEnumerator SectorGrow(){
			for (int i = 0; i < sector_count; i++) {
				sectors [i].transform.localScale = new Vector3 (0, 0, 0);
			}

			yield return new WaitForSeconds (0.5f);

			class_ribbon.PlayForward (1f);

			float timer = 0.05f;
			icon.DOScale (1.5f, 0.5f).SetEase (Ease.OutBack);
			yield return new WaitForSeconds (0.1f);
			for (int i = 0; i < sector_count; i++) {
				sectors [i].transform.DOScale (Vector3.one, timer);
				timer += 0.02f;
				yield return new WaitForSeconds (0.02f);
			}

		}

		public RewardType Get_Target_Type(){
			return target_type;
		}

		public string Get_Target_Value_String(){
			return target_value_text;
		}

		/// <summary>
		/// Falls back to 0 when the value text is not an integer, such as a discount label.
		/// </summary>
		public int Get_Target_Value_Int(){
			int res = 0;
			bool result = int.TryParse (target_value_text, out res);

			if (result) {
				return res;
			} else {
				return 0;
			}
		}



		/// <summary>
		/// Called by the popup; the event is static, so every subscriber receives it.
		/// </summary>
		public void OnGetRewardEvent(int count){
			if (OnGetReward != null) {
				OnGetReward (count);
			}
		}

		public void OnRewardEndEvent(){
			if (OnEndReward != null) {
				OnEndReward ();
			}

		}

	}

}
