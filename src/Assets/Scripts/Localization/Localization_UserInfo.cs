/*
 * Fills the user-info panel's statistic captions (games played, win rate, leave rate, won) and the
 * edit-name and reset-leave-rate labels from LanguageManager whenever the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
	public class Localization_UserInfo : MonoBehaviour {

		public UnityEngine.UI.Text											txt_playedGames;
		public UnityEngine.UI.Text											txt_winrate;
		public UnityEngine.UI.Text											txt_leaverate;
		public UnityEngine.UI.Text											txt_won;
		public UnityEngine.UI.Text											txt_editName;
		public UnityEngine.UI.Text                                          txt_resetLeaveRate;


		/// <summary>
		/// Runs on every activation, so the captions use whatever language is current when the
		/// panel opens.
		/// </summary>
		void									OnEnable()
		{
			Translate();
		}

		void									Translate()
		{
			txt_playedGames.text = LanguageManager.UserInfo_GamesPlayed();
			txt_winrate.text = LanguageManager.UserInfo_WinRate();
			txt_leaverate.text = LanguageManager.UserInfo_LeaveRate();
			txt_won.text = LanguageManager.UserInfo_Won();
			txt_editName.text = LanguageManager.UserInfo_EditName();
			txt_resetLeaveRate.text = LanguageManager.UserInfo_LeaveRate();
		}
	}

}
