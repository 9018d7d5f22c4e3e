/*
 * Fills the login screen's button, "or" separator and title labels from LanguageManager each time
 * the object becomes active; a language change while it stays active is not shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
	public class Localization_Login : MonoBehaviour {

		public UnityEngine.UI.Text										txt_button;
		public UnityEngine.UI.Text										txt_or;
		public UnityEngine.UI.Text										txt_title;


		void							OnEnable()
		{
			Localize();
		}

		void							Localize()
		{
			txt_button.text = LanguageManager.Login_ButtonText();
			txt_or.text = LanguageManager.Login_Or();
			txt_title.text = LanguageManager.Login_Title();
		}
	}

}
