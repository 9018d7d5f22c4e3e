/*
 * Fills the tournament info screen on each enable, including a two-column scoring table built from
 * concatenated strings.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix {
	public class Localization_Tournament_About : MonoBehaviour {

		public UnityEngine.UI.Text 					txt_timeLeft;
		public UnityEngine.UI.Text 					txt_description_title_1;
		public UnityEngine.UI.Text 					txt_description_title_2;
		public UnityEngine.UI.Text 					txt_scores_1;
		public UnityEngine.UI.Text 					txt_scores_2;
		public UnityEngine.UI.Text 					txt_join;
		
		
		void					Translate()
		{
			txt_timeLeft.text = LanguageManager.Tournament_EndDate();
			txt_description_title_1.text = LanguageManager.Tournament_About_DescriptionTitle_1();
			txt_description_title_2.text = LanguageManager.Tournament_About_DescriptionTitle_2();
			// The two Texts form columns that line up line by line: Game pairs with the Score
			// heading, then Win with +20, Capot with +30 and Mars with +30; adding a row needs a
			// matching line in both strings.
			txt_scores_1.text = LanguageManager.Tournament_Game() + ":\n" +  LanguageManager.Tournament_Win() + ":\n" + LanguageManager.Tournament_Capot() + ":\n" + LanguageManager.Tournament_Mars() + ":";
			txt_scores_2.text = LanguageManager.Tournament_Score() + "\n+20\n+30\n+30";
			txt_join.text = LanguageManager.Tournament_Join_Join();
		}
		
		void					OnEnable()
		{
			Translate();
		}
	}
	
}
