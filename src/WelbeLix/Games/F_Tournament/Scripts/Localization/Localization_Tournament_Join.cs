/*
 * Fills the tournament join screen's time-left caption, more-info text and join button from
 * LanguageManager on every enable; the join string is shared with the About screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix {
	public class Localization_Tournament_Join : MonoBehaviour {
		public UnityEngine.UI.Text 					txt_timeLeft;
		public UnityEngine.UI.Text 					txt_more;
		public UnityEngine.UI.Text 					txt_join;
		
		
		void					Translate()
		{
			txt_timeLeft.text = LanguageManager.Tournament_EndDate();
			txt_more.text = LanguageManager.Tournament_Join_More();
			txt_join.text = LanguageManager.Tournament_Join_Join();
		}
		
		void					OnEnable()
		{
			Translate();
		}
	}
	
}
