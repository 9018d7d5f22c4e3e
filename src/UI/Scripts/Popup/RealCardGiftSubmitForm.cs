/*
 * A submission form made of a country dropdown and named text inputs, each with a validator.
 * Toggle shows it and asks FrontEndManager for stored form data, which comes back through
 * PasteData. Submit validates and posts a dictionary keyed by "country" and each input's Name, and
 * Success and Fail show result panels. Dropdown index 0 stands for no country: Submit sends an
 * empty string for it, and PasteData selects it for an empty country.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class RealCardGiftSubmitForm : MonoBehaviour
    {
        [SerializeField]
        private InputItem[] inputItems;
        [SerializeField]
        private Dropdown countryDropdown;
        [SerializeField]
        private EnableWhenValid dropdownValidation;
        [SerializeField]
        private TextAsset countriesAsset;

        [SerializeField]
        private GameObject[] warningGameobjects;
        [SerializeField]
        private Image[] borderImages;
        [SerializeField]
        private Color defaultBorderColor;

        [SerializeField]
        private GameObject popupPanel, successPanel, failPanel;
        
        /// <summary>
        /// Maps country name to code, filled from the CSV asset. Its keys become the dropdown
        /// option texts.
        /// </summary>
        private Dictionary<string, string> countriesWithCode = new Dictionary<string, string>();

        private void Awake()
        {
            // The CSV options are appended after any options the dropdown already has. Index 0 is
            // then selected, which Submit treats as no country.
            countriesWithCode = CSVReader.SplitCsvGrid(countriesAsset.text);

            List<Dropdown.OptionData> dropdownOptions = new List<Dropdown.OptionData>();
            foreach (var country in countriesWithCode.Keys)
            {
                dropdownOptions.Add(new Dropdown.OptionData(country));
            }
            countryDropdown.AddOptions(dropdownOptions);
            countryDropdown.value = 0;
        }

        /// <summary>
        /// Every validator runs with no early exit, so each field updates its own state even after
        /// another has failed.
        /// </summary>
        private bool Validate()
        {
            bool valid = true;

            foreach (InputItem item in inputItems)
            {
                if (!item.Field.Validate())
                {
                    valid = false;
                }
            }

            if (!dropdownValidation.Validate())
            {
                valid = false;
            }

            return valid;
        }

        public void Submit()
        {
            if (!Validate())
            {
                return;
            }

            string country = string.Empty;

            if (countryDropdown.value != 0)
            {
                country = countryDropdown.captionText.text;
            }
            
            Dictionary<string, string> data = new Dictionary<string, string>
            {
                {"country",country }
            };
            // Names must be unique and must not be "country", because Dictionary.Add throws on a
            // duplicate key.
            foreach (InputItem item in inputItems)
            {
                data.Add(item.Name, item.Field.GetComponent<InputField>().text);
            }

            FrontEndManager.instance.post_realCardForm(data);
        }

        /// <summary>
        /// Clears the dropdown and inputs, submits, then resets borders and warnings. The reset
        /// comes after Submit so that anything its validation pass set on them is overwritten.
        /// </summary>
        public void Cancel()
        {
            countryDropdown.value = 0;
            foreach (InputItem field in inputItems)
            {
                field.Field.GetComponent<InputField>().text = string.Empty;
            }
            Submit();
            foreach (var border in borderImages)
            {
                border.color = defaultBorderColor;
            }
            foreach (var item in warningGameobjects)
            {
                item.SetActive(false);
            }
        }

        /// <summary>
        /// The caption text must be a CSV key; any other caption makes the dictionary lookup throw.
        /// </summary>
        public string GetSelectedCountryCode()
        {
            string country = countryDropdown.captionText.text;
            return countriesWithCode[country];
        }

        /// <summary>
        /// The form data request is sent on every call, including Toggle(false).
        /// </summary>
        public void Toggle(bool active)
        {
            gameObject.SetActive(active);
            FrontEndManager.instance.post_getRealCardForm();
        }

        /// <summary>
        /// data must contain "country" and a key for every input Name, or the indexer throws.
        /// </summary>
        public void PasteData(Dictionary<string, string> data)
        {
            if (data["country"] != string.Empty)
            {
                countryDropdown.value = countryDropdown.options.IndexOf(
                    countryDropdown.options.Find(x => x.text == data["country"]));
            }
            else
            {
                countryDropdown.value = 0;
            }
            foreach (InputItem field in inputItems)
            {
                field.Field.GetComponent<InputField>().text = data[field.Name];
            }
        }
        
        /// <summary>
        /// Shows the shared popup panel together with its result panel. Neither this method nor
        /// Fail hides the other result panel.
        /// </summary>
        public void Success()
        {
            popupPanel.SetActive(true);
            successPanel.SetActive(true);
        }

        public void Fail()
        {
            popupPanel.SetActive(true);
            failPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Pairs an input's validator with the key its text uses in submitted and pasted data. The
    /// validator's GameObject must also carry the InputField.
    /// </summary>
    [System.Serializable]
    public class InputItem
    {
        public string Name;
        public ValidateInputEmptiness Field;
    }
}
