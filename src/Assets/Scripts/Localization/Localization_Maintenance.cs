/*
 * Fills the maintenance screen's title and two text labels from LanguageManager on every
 * activation; each field must be assigned, since a missing one throws and leaves the later labels
 * unset.
 */
using UnityEngine;
using WelbeLix;
using UnityEngine.UI;

namespace WelbeLix
{
	public class Localization_Maintenance : MonoBehaviour {

		public UnityEngine.UI.Text								txt_title;
		public UnityEngine.UI.Text								txt_text1;
		public UnityEngine.UI.Text								txt_text2;



		void					OnEnable()
		{
			Translate();
		}

		void					Translate()
		{
			txt_title.text = LanguageManager.Maintenance_Title();
			txt_text1.text = LanguageManager.Maintenance_Text1();
			txt_text2.text = LanguageManager.Maintenance_Text2();
		}
	}
	
}
