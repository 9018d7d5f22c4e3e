/*
 * On each enable, sets the waiting-for-players caption and a cancel button label, the latter
 * reusing the Guest1_Cancel string.
 */
using UnityEngine;

namespace WelbeLix {
	public class Localization_WaitingPlayers : MonoBehaviour {
	
		public UnityEngine.UI.Text txt_flag;
		public UnityEngine.UI.Text txt_cancel;

		
		private void Translate () {
			
			txt_flag.text = LanguageManager.Gameplay_Waiting();
			txt_cancel.text = LanguageManager.Guest1_Cancel();
		}
		private void OnEnable () {
			
			Translate ();
		}

	}

}
