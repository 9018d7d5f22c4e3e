/*
 * Sets a tournament list entry's play-button label from LanguageManager each time the entry is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix {
	public class Localization_Tournament_GameList_Status_Button : MonoBehaviour {
		public UnityEngine.UI.Text txt_play;
		
		
		void					Translate()
		{
			txt_play.text = LanguageManager.Tournament_GameList_Play();
		}
		
		void					OnEnable()
		{
			Translate();
		}
	}
	
}
