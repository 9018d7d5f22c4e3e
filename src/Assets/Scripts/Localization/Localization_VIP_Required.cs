/*
 * Fills the VIP-required prompt's message and both button labels from LanguageManager each time
 * the prompt is enabled; a language change while it stays open is not applied.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
	public class Localization_VIP_Required : MonoBehaviour {

		public UnityEngine.UI.Text							txt_text;
		public UnityEngine.UI.Text							txt_button1;
		public UnityEngine.UI.Text							txt_button2;


		void								OnEnable()
		{
			Localize();
		}

		void								Localize()
		{
			txt_text.text = LanguageManager.VIP_Required_Text();
			txt_button1.text = LanguageManager.VIP_Required_Button1();
			txt_button2.text = LanguageManager.VIP_Required_Button2();
		}
	}

}
