/*
 * Fills the seven labels of a guest form (title, two gender options, warning, submit, cancel and
 * input placeholder) with LanguageManager strings each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
	public class Localization_Guest1 : MonoBehaviour {


		public UnityEngine.UI.Text												txt_title;
		public UnityEngine.UI.Text												txt_male;
		public UnityEngine.UI.Text												txt_female;
		public UnityEngine.UI.Text												txt_warning;
		public UnityEngine.UI.Text												txt_submit;
		public UnityEngine.UI.Text												txt_cancel;
		public UnityEngine.UI.Text												txt_placeholder;


		/// <summary>
		/// Runs on every activation, so the labels show the language current at that moment; a
		/// language change while the form stays open is not applied.
		/// </summary>
		void							OnEnable()
		{
			Localize();
		}

		void							Localize()
		{
			txt_title.text = LanguageManager.Guest1_Title();
			txt_male.text = LanguageManager.Guest1_Male();
			txt_female.text = LanguageManager.Guest1_Female();
			txt_warning.text = LanguageManager.Guest1_Warning();
			txt_submit.text = LanguageManager.Guest1_Confirm();
			txt_cancel.text = LanguageManager.Guest1_Cancel();
			txt_placeholder.text = LanguageManager.Guest1_Placeholder();
		}
		
	}

}
