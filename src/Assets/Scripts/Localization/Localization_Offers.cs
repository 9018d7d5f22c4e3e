/*
 * Localizes two offer popups from one component: three rate-us labels and four update-prompt
 * labels, all refreshed from LanguageManager each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix {
	public class Localization_Offers : MonoBehaviour {
	
		public UnityEngine.UI.Text txt_rateus_1;
		public UnityEngine.UI.Text txt_rateus_2;
		public UnityEngine.UI.Text txt_rateus_3;
		
		public UnityEngine.UI.Text txt_update;
		public UnityEngine.UI.Text txt_update_title;
		public UnityEngine.UI.Text txt_update_text1;
		public UnityEngine.UI.Text txt_update_text2;
		
		
		/// <summary>
		/// All seven fields must be assigned even if only one popup is in use, since an unassigned
		/// one throws and stops the remaining assignments.
		/// </summary>
		private void Translate () {
			
			txt_rateus_1.text = LanguageManager.RateUs_Rated();
			txt_rateus_2.text = LanguageManager.RateUs_Rate();
			txt_rateus_3.text = LanguageManager.RateUs_Later();
			
			txt_update.text = LanguageManager.Update_Update();
			txt_update_title.text = LanguageManager.Update_Title();
			txt_update_text1.text = LanguageManager.Update_Text1();
			txt_update_text2.text = LanguageManager.Update_Text2();
		}
		
		private void OnEnable () {
			
			Translate ();
		}
		
	}

}
