/*
 * Sets the tournament game list's end-date caption and its status, position and reward tab headers
 * from LanguageManager every time the list is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix {
	public class Localization_Tournament_GameList : MonoBehaviour {
		
		public UnityEngine.UI.Text txt_timeLeft;
		public UnityEngine.UI.Text txt_tab_status;
		public UnityEngine.UI.Text txt_tab_position;
		public UnityEngine.UI.Text txt_tab_reward;
		
		
		void					Translate()
		{
			// The same Tournament_EndDate string also fills the time-left label on the About,
			// GamePick and Join screens.
			txt_timeLeft.text = LanguageManager.Tournament_EndDate();
			txt_tab_status.text = LanguageManager.Tournament_GameList_Status();
			txt_tab_position.text = LanguageManager.Tournament_GameList_Position();
			txt_tab_reward.text = LanguageManager.Tournament_GameList_Reward();
		}
		
		void OnEnable()
		{
			Translate();
		}
	}
	
}
