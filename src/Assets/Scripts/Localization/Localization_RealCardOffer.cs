/*
 * Localizes every state of a physical-card offer dialog: the address form with its field labels,
 * the success message, the cancel confirmation with yes and no, and the failure message. Translate
 * fills all sixteen Text references at once; Start runs it and subscribes it to
 * LanguageManager.OnLanguageChange, and OnDestroy unsubscribes it, so the texts follow language
 * switches for the whole lifetime of the component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix {
	public class Localization_RealCardOffer : MonoBehaviour {

		/// <summary>
		/// The Header attributes only group these private serialized references in the Inspector;
		/// each one must still be assigned there or Translate throws at it.
		/// </summary>
		[Header("Form")]
		[SerializeField] Text 		titleText;
		[SerializeField] Text 		fillText;
		[SerializeField] Text 		submitButtonText;
		[SerializeField] Text 		cancelButtonText;
		[SerializeField] Text		fullNameText;
		[SerializeField] Text		emailText;
		[SerializeField] Text		countryText;
		[SerializeField] Text		cityText;
		[SerializeField] Text 		addressText;
		[SerializeField] Text 		zipText;
		[SerializeField] Text 		phoneText;

		[Header("Success")]
		[SerializeField] Text		successText;

		[Header("Cancel")]
		[SerializeField] Text 		cancelText;
		[SerializeField] Text 		yesText;
		[SerializeField] Text		noText;

		[Header("Fail")]
		[SerializeField] Text		failText;


		void Translate()
		{
			titleText.text = LanguageManager.RealCardOffer_Title();
			fillText.text = LanguageManager.RealCardOffer_Fill();
			submitButtonText.text = LanguageManager.RealCardOffer_SubmitButton();
			cancelButtonText.text = LanguageManager.RealCardOffer_CancelButton();

			fullNameText.text = LanguageManager.RealCardOffer_FullName();
			emailText.text = LanguageManager.RealCardOffer_Email();
			countryText.text = LanguageManager.RealCardOffer_Country();
			cityText.text = LanguageManager.RealCardOffer_City();
			addressText.text = LanguageManager.RealCardOffer_Address();
			zipText.text = LanguageManager.RealCardOffer_ZIP();
			phoneText.text = LanguageManager.RealCardOffer_Phone();

			successText.text = LanguageManager.RealCardOffer_SuccessTitle();

			cancelText.text = LanguageManager.RealCardOffer_CancelTitle();
			yesText.text = LanguageManager.RealCardOffer_Yes();
			noText.text = LanguageManager.RealCardOffer_No();

			failText.text = LanguageManager.RealCardOffer_FailTitle();
		}


		/// <summary>
		/// Start runs only once, so re-enabling the dialog does not translate it again; later
		/// updates come only from the language-change event.
		/// </summary>
		void Start()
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
