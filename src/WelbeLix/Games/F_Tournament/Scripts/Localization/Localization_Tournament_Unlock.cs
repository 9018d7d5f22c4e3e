/*
 * Builds the tournament unlock notice from indexed Tournament_Unlock strings and shows the
 * required level from TournamentManager.minLevel, at Start and on every language change until
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix {
	public class Localization_Tournament_Unlock : MonoBehaviour {


		public UnityEngine.UI.Text							txt_tournament;
		public UnityEngine.UI.Text							txt_unlocks;
		public UnityEngine.UI.Text							txt_on;
		public UnityEngine.UI.Text							txt_level;
		public UnityEngine.UI.Text							txt_levelNumber;
		
		void					Translate()
		{
			txt_tournament.text = LanguageManager.Tournament_Unlock(0);
			// Piece 1 and an upper-cased piece 2 are joined by a space into one label; ToUpper
			// follows the casing rules of the current culture.
			txt_unlocks.text = LanguageManager.Tournament_Unlock(1) + " " + LanguageManager.Tournament_Unlock(2).ToUpper();
			txt_level.text = LanguageManager.Tournament_Unlock(3);
			txt_levelNumber.text = TournamentManager.minLevel.ToString();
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
