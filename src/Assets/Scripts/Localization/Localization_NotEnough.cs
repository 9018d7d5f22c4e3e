/*
 * Fills the not-enough-funds popup's title, buy-now and free-option labels from LanguageManager
 * each time the popup is enabled.
 */
using UnityEngine;

namespace WelbeLix {
	public class Localization_NotEnough : MonoBehaviour {
	
		public UnityEngine.UI.Text txt_title;
		public UnityEngine.UI.Text txt_buy;
		public UnityEngine.UI.Text txt_free;

		
		private void Translate () {
			
			txt_title.text = LanguageManager.NotEnough_Title();
			txt_buy.text = LanguageManager.NotEnough_BuyNow();
			txt_free.text = LanguageManager.NotEnough_Free();
		}
		
		private void OnEnable () {
			
			Translate ();
		}
	}

}
