/*
 * Keeps eight settings-menu labels (language, logout, sound, music, shop, badges, buy chips,
 * support) in the current language: Start fills them once and subscribes Translate to
 * LanguageManager.OnLanguageChange, and OnDestroy removes that handler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix {
	public class Localization_MenuSettings : MonoBehaviour {

	
		public UnityEngine.UI.Text txt_language;
		public UnityEngine.UI.Text txt_logout;
		public UnityEngine.UI.Text txt_sound;
		public UnityEngine.UI.Text txt_music;
		
		public UnityEngine.UI.Text txt_shop;
		public UnityEngine.UI.Text txt_badges;
		public UnityEngine.UI.Text txt_buychips;
		public UnityEngine.UI.Text txt_support;

		
		private void Translate () {
			
			txt_language.text = LanguageManager.Settings_Language();
			txt_logout.text = LanguageManager.Settings_Logout();
			txt_sound.text = LanguageManager.Settings_Sound();
			txt_music.text = LanguageManager.Settings_Music();
			
			txt_shop.text = LanguageManager.Settings_Shop();
			txt_badges.text = LanguageManager.Settings_Badges();
			txt_buychips.text = LanguageManager.Settings_BuyChips();
			txt_support.text = LanguageManager.Settings_Support();
		}
		
		private void Start () {
			
			Translate ();
			
			LanguageManager.OnLanguageChange += Translate;
		}
		/// <summary>
		/// The event is static, so without this removal it would keep calling Translate on this
		/// component after it has been destroyed.
		/// </summary>
		private void OnDestroy () {
			LanguageManager.OnLanguageChange -= Translate;
		}
	}

}
