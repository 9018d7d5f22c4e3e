/*
 * Puts LanguageManager's loading string into one label each time the object is enabled, using the
 * language active then.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix {
	public class Localization_Loading : MonoBehaviour {

		
		public UnityEngine.UI.Text txt_loading;

		
		private void Translate () {
			
			txt_loading.text = LanguageManager.Loader_Loading();
		}
		
		private void OnEnable () {
			
			Translate ();
		}
	}

}
