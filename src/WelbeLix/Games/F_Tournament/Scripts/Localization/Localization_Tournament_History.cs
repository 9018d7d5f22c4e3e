/*
 * Sets the tournament history screen's title and history-tab label from LanguageManager each time
 * the screen is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix {
	public class Localization_Tournament_History : MonoBehaviour {


		public UnityEngine.UI.Text					txt_title;
		public UnityEngine.UI.Text					txt_hisstoryTab;
		
		
		void					Translate()
		{
			txt_title.text = LanguageManager.Tournament_History_TitleHistory();
			txt_hisstoryTab.text = LanguageManager.Tournament_History_History();
		}
		
		void					OnEnable()
		{
			Translate();
		}
	}
	
}
