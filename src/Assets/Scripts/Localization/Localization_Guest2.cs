/*
 * Sets a title and yes/no button labels from LanguageManager's Guest2 strings whenever the object
 * is enabled; an unassigned field throws and leaves the later labels unset.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
	public class Localization_Guest2 : MonoBehaviour {

		public UnityEngine.UI.Text												txt_title;
		public UnityEngine.UI.Text												txt_yes;
		public UnityEngine.UI.Text												txt_no;


		void							OnEnable()
		{
			Localize();
		}

		void							Localize()
		{
			txt_title.text = LanguageManager.Guest2_Title();
			txt_yes.text = LanguageManager.Guest2_Yes();
			txt_no.text = LanguageManager.Guest2_No();
		}		
	}

}
