/*
 * Sets the lost-connection title once in Start, then re-applies it whenever LanguageManager raises
 * OnLanguageChange, until OnDestroy removes the handler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix {
	public class Localization_LostConnection : MonoBehaviour {

		
		public UnityEngine.UI.Text txt_title;


		
		private void Translate () {
			
			txt_title.text = LanguageManager.ConnectionLost_Title();
		}
		
		private void Start () {
			
			Translate ();
			
			LanguageManager.OnLanguageChange += Translate;
		}
		private void OnDestroy () {
			LanguageManager.OnLanguageChange -= Translate;
		}
	}

}
