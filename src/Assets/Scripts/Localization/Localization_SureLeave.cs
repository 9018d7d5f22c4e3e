/*
 * Fills the leave-confirmation dialog on each enable, reusing the Guest2 yes/no strings for its
 * buttons and Gameplay_LeaveSure for the question text.
 */
using UnityEngine;

namespace WelbeLix {
	public class Localization_SureLeave : MonoBehaviour {
	
		public UnityEngine.UI.Text txt_yes;
		public UnityEngine.UI.Text txt_no;
		
		public UnityEngine.UI.Text txt_title;


		
		private void Translate () {
			
			txt_yes.text = LanguageManager.Guest2_Yes();
			txt_no.text = LanguageManager.Guest2_No();
			
			txt_title.text = LanguageManager.Gameplay_LeaveSure();
		}
		
		private void OnEnable () {
			
			Translate ();
		}

	}

}
