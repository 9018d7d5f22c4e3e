/*
 * Localizes the VIP information panel on every enable: a header, a button and seven numbered
 * benefit lines fetched by index from VIP_Info_Text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
	public class Localization_VIP_Info : MonoBehaviour {

		public UnityEngine.UI.Text												txt_flag;
		public UnityEngine.UI.Text												txt_button;
		public UnityEngine.UI.Text												txt_text_1;
		public UnityEngine.UI.Text												txt_text_2;
		public UnityEngine.UI.Text												txt_text_3;
		public UnityEngine.UI.Text												txt_text_4;
		public UnityEngine.UI.Text												txt_text_5;
		public UnityEngine.UI.Text												txt_text_6;
		public UnityEngine.UI.Text												txt_text_7;


		void									OnEnable()
		{
			Localize();
		}

		void									Localize()
		{

			// Font size is forced to 58 on all seven lines every time, overriding any size set in
			// the Inspector, and it is set before the texts are assigned.
			txt_text_1.fontSize = 58;
			txt_text_2.fontSize = 58;
			txt_text_3.fontSize = 58;
			txt_text_4.fontSize = 58;
			txt_text_5.fontSize = 58;
			txt_text_6.fontSize = 58;
			txt_text_7.fontSize = 58;

			txt_flag.text = LanguageManager.VIP_Info_Flag();
			txt_button.text = LanguageManager.VIP_Info_Button();
			// The index runs from 1 to 7 and matches the field suffix, so txt_text_3 receives
			// VIP_Info_Text(3).
			txt_text_1.text = LanguageManager.VIP_Info_Text(1);
			txt_text_2.text = LanguageManager.VIP_Info_Text(2);
			txt_text_3.text = LanguageManager.VIP_Info_Text(3);
			txt_text_4.text = LanguageManager.VIP_Info_Text(4);
			txt_text_5.text = LanguageManager.VIP_Info_Text(5);
			txt_text_6.text = LanguageManager.VIP_Info_Text(6);
			txt_text_7.text = LanguageManager.VIP_Info_Text(7);

		}
	}

}
