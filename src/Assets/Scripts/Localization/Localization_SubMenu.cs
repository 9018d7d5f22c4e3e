/*
 * Writes LanguageManager's Menu_Back string into every Text in the back array, at Start and on
 * each language change.
 */
using UnityEngine;
using WelbeLix;
using UnityEngine.UI;

namespace WelbeLix
{
	public class Localization_SubMenu : MonoBehaviour {

		public UnityEngine.UI.Text[]												back;


		void					Translate()
		{
			// An empty array leaves nothing to set; a null element throws and skips the rest.
			for (int i=0; i<back.Length; i++)
			{
				back[i].text = LanguageManager.Menu_Back();
			}
		}

		void					Start()
		{
			Translate();
			LanguageManager.OnLanguageChange += Translate;
		}
		void OnDestroy()
		{
			LanguageManager.OnLanguageChange -= Translate;
		}
	}
	
}
