/*
 * Sets the VIP-expired notice text and its button label from LanguageManager each time the notice
 * is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
	public class Localization_VIP_Expired : MonoBehaviour {

		public UnityEngine.UI.Text												txt_text;
		public UnityEngine.UI.Text												txt_button;


		void							OnEnable()
		{
			Localize();
		}

		void							Localize()
		{
			txt_text.text = LanguageManager.VIP_Expired_Text();
			txt_button.text = LanguageManager.VIP_Expired_Button();
		}
	}

}
