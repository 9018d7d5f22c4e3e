/*
 * Fills the nickname editor's input placeholder and its save and cancel button labels from
 * LanguageManager on every enable; each of the three fields must be assigned or the assignments
 * stop there.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
	public class Localization_VIP_EditName : MonoBehaviour {

		public UnityEngine.UI.Text												txt_save;
		public UnityEngine.UI.Text												txt_cancel;
		public UnityEngine.UI.Text												txt_inputPlaceHolder;


		void									OnEnable()
		{
			Localize();
		}

		void									Localize()
		{
			txt_inputPlaceHolder.text = LanguageManager.VIP_EditName_EnterNickname();
			txt_save.text = LanguageManager.VIP_EditName_Save();
			txt_cancel.text = LanguageManager.VIP_EditName_Cancel();
		}
	}

}
