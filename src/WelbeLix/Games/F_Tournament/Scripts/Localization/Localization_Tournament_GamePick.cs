/*
 * Localizes the tournament game-pick screen on each enable: the end-date caption, two point-reward
 * labels and the micro, big and professional game names.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix {
	public class Localization_Tournament_GamePick : MonoBehaviour {

		public UnityEngine.UI.Text 					txt_timeLeft;
		public UnityEngine.UI.Text 					txt_points_1;
		public UnityEngine.UI.Text 					txt_points_2;
		public UnityEngine.UI.Text 					txt_micro;
		public UnityEngine.UI.Text 					txt_big;
		public UnityEngine.UI.Text 					txt_professional;
		
		
		void					Translate()
		{
			txt_timeLeft.text = LanguageManager.Tournament_EndDate();
			// The point number stays a literal at the front, followed by a space and the localized
			// word, so the word order is the same in every language.
			txt_points_1.text = "+20 " + LanguageManager.Tournament_GamePick_Points();
			txt_points_2.text = "+40 " + LanguageManager.Tournament_GamePick_Points();
			txt_micro.text = LanguageManager.Games_Micro();
			txt_big.text = LanguageManager.Games_Big();
			txt_professional.text = LanguageManager.Games_Professional();
		}
		
		void					OnEnable()
		{
			Translate();
		}
	}
	
}
