using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix {
	public class Localization_NoAdsAvailable : MonoBehaviour {
		
		[SerializeField] Text descriptionText;	// Text which displays a description about why the ad is not available
		
		void Start () {
			
			Translate ();
			
			LanguageManager.OnLanguageChange += Translate;
		}
		void OnDestroy () {
			LanguageManager.OnLanguageChange -= Translate;
		}
		
		/// <summary>
		/// Public, so other code may refresh the description too; it also runs on each language
		/// change.
		/// </summary>
		public void Translate () {
			
			descriptionText.text = LanguageManager.Ads_NotAvailable ();
		}
	}

}
