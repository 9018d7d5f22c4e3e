/*
 * Validate checks the InputField's text, sets the warning and the border either way, and returns
 * whether the field is filled. Between calls, OnValueChanged only clears the warning, so the
 * warning shows again only on the next Validate.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    // A required field of the real-card form: empty, it shows its warning and a warning border; typing clears them.
    [RequireComponent(typeof(InputField))]
    public class ValidateInputEmptiness : MonoBehaviour
    {
        [SerializeField] private GameObject warningGameobject;
        [SerializeField] private Image borderImage;
        [SerializeField] private Color defaultColor = Color.white;
        [SerializeField] private Color warningColor = Color.red;

        private void Awake()
        {
            GetComponent<InputField>().onValueChanged.AddListener(OnValueChanged);
        }

        public bool Validate()
        {
            bool valid = !IsEmpty(GetComponent<InputField>().text);

            warningGameobject.SetActive(!valid);
            borderImage.color = valid ? defaultColor : warningColor;

            return valid;
        }

        private void OnValueChanged(string text)
        {
            // Typing only spaces leaves a shown warning in place.
            if (!IsEmpty(text))
            {
                warningGameobject.SetActive(false);
                borderImage.color = defaultColor;
            }
        }

        private static bool IsEmpty(string text)
        {
            // Whitespace-only text counts as empty, so a field holding only spaces fails.
            return string.IsNullOrEmpty(text) || text.Trim().Length == 0;
        }
    }
}
