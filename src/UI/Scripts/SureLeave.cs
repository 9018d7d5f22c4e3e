/*
 * A leave-confirmation popup shown and hidden through the static Open and Close. Each time it is
 * enabled, its fade image starts clear and tweens to fadeColor over 0.5 s. The yes and no buttons
 * both just hide the popup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class SureLeave : MonoBehaviour
    {
        private static SureLeave instance;

        [SerializeField]
        private Button noButton;
        [SerializeField]
        private Button yesButton;
        [SerializeField]
        private Image fadeImage;
        [SerializeField]
        private Color fadeColor;

        /// <summary>
        /// The instance is assigned when the component is constructed rather than in Awake, so Open
        /// and Close act on the last SureLeave constructed.
        /// </summary>
        private SureLeave()
        {
            instance = this;
        }

        public static void Open()
        {
            instance.gameObject.SetActive(true);
        }

        public static void Close()
        {
            instance.gameObject.SetActive(false);
        }

        private void Start()
        {
            noButton.onClick.AddListener(OnNo);
            yesButton.onClick.AddListener(OnYes);
        }

        private void OnEnable()
        {
            fadeImage.color = Color.clear;
            fadeImage.DOColor(fadeColor, 0.5f);
        }

        private void OnNo()
        {
            gameObject.SetActive(false);
        }

        private void OnYes()
        {
            gameObject.SetActive(false);
        }
    }
}
