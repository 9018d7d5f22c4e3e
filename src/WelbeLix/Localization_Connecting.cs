/*
 * Sets the connecting label from LanguageManager each time the object is enabled; it does not
 * listen for language changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class Localization_Connecting : MonoBehaviour
    {
        public Text txt_connecting;
        private void Translate()
        {
            txt_connecting.text = LanguageManager.Loader_Connecting();
        }
        private void OnEnable()
        {
            Translate();
        }
    }
}
