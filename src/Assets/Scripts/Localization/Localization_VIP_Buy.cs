/*
 * Sets the VIP purchase panel's header and its week, month and year option labels from
 * LanguageManager each time the panel is enabled; all four fields must be assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
	public class Localization_VIP_Buy : MonoBehaviour {


		public UnityEngine.UI.Text										txt_flag;
		public UnityEngine.UI.Text										txt_week;
		public UnityEngine.UI.Text										txt_month;
		public UnityEngine.UI.Text										txt_year;


		void							OnEnable()
		{
			Localize();
		}

		void							Localize()
		{
			txt_flag.text = LanguageManager.VIP_Buy_Flag();
			txt_week.text = LanguageManager.VIP_Buy_Week();
			txt_month.text = LanguageManager.VIP_Buy_Month();
			txt_year.text = LanguageManager.VIP_Buy_Year();
		}
	}

}
