/*
 * Refreshes the wheel labels on each enable and, through the handler held from Start to OnDestroy,
 * on every language change, even while the object is inactive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix {
	public class Localization_Wheel : MonoBehaviour {
		public UnityEngine.UI.Text txt_title;
		public UnityEngine.UI.Text txt_spin;
		public UnityEngine.UI.Text txt_stop;
		public UnityEngine.UI.Text txt_gift;
		

		private void Translate () {

			txt_title.text = LanguageManager.Menu_Wheel_Title();
			txt_spin.text = LanguageManager.Menu_Wheel_Spin();

			// Russian gets size 55 for the spin label and every other language gets 80; both
			// branches run on each call, so 80 returns after switching away from Russian.
			if (LanguageManager.language == LanguageManager.Language.Russian) {
					txt_spin.fontSize = 55;
			} else {
				txt_spin.fontSize = 80;
			}
			txt_stop.text = LanguageManager.Menu_Wheel_Stop();
			txt_gift.text = LanguageManager.Flag_Congrats();
		}
		
		private void OnEnable () {
			
			Translate ();
		}
		private void Start(){
			
			LanguageManager.OnLanguageChange += Translate;
		}
		private void OnDestroy() {
			LanguageManager.OnLanguageChange -= Translate;
		}



	}
	
}
