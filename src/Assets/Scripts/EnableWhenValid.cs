/*
 * Links a country dropdown to an input field, treating dropdown index 0 as no country chosen:
 * picking it clears and locks the field and dims its label, while any other choice unlocks it and
 * clears the warning. Validate is the check other code calls before accepting the form.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class EnableWhenValid : MonoBehaviour
    {
        [SerializeField] private Dropdown countryDropdown;
        [SerializeField] private InputField target;
        [SerializeField] private GameObject warningGameobject;
        [SerializeField] private Text label;
        [SerializeField] private Color placeholderColor;
        [SerializeField] private Color selectedColor;
        [SerializeField] private Image borderImage;
        [SerializeField] private Color defaultColor;
        [SerializeField] private Color warningColor;

        void Start()
        {
            countryDropdown.onValueChanged.AddListener(CheckTargetAvailability);
        }

        private void CheckTargetAvailability(int index)
        {
            // Index 0 leaves the warning and border alone, so a warning shown by Validate stays
            // until a real country is chosen.
            if (index == 0)
            {
                target.text = string.Empty;
                target.interactable = false;
                label.color = placeholderColor;
            }
            else
            {
                target.interactable = true;
                warningGameobject.SetActive(false);
                label.color = selectedColor;
                borderImage.color = defaultColor;
            }
        }

        public bool Validate()
        {
            if (countryDropdown.value == 0)
            {
                warningGameobject.SetActive(true);
                borderImage.color = warningColor;
                return false;
            }
            else
            {
                warningGameobject.SetActive(false);
                return true;
            }
        }
    }
}
