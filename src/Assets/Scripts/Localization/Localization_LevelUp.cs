/*
 * Sets the level-up title to LanguageManager's Flag_Congrats string each time the object is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix {
	public class Localization_LevelUp : MonoBehaviour {

		
		public UnityEngine.UI.Text txt_title;

		
		private void Translate () {
			
			txt_title.text = LanguageManager.Flag_Congrats();
		}
		
		private void OnEnable () {
			
			Translate ();
		}
	}

}
