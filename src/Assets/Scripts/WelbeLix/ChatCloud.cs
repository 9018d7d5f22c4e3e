/*
 * Shows a pop-up speech cloud above the player. Say fills the text with a phrase from
 * LanguageManager and picks a font size from its length. It then scales the cloud up and schedules
 * Hide three seconds later. Keys Q, W, E, R, T and Y call Say with phrases 0 to 5.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

namespace WelbeLix
{
    /// <summary>
    /// Всплывающее облако с текстом над игроком
    /// </summary>
    public class ChatCloud : MonoBehaviour
    {
        [SerializeField]
        private Text dialogueText;
        [SerializeField]
        private Transform cloudTransform;

        // Use this for initialization
        void Start()
        {
            // Starts hidden at zero scale; Say grows it to scale 1.
            cloudTransform.localScale = Vector3.zero;
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                Say(0);
            }

            if (Input.GetKeyDown(KeyCode.W))
            {
                Say(1);
            }

            if (Input.GetKeyDown(KeyCode.E))
            {
                Say(2);
            }

            if (Input.GetKeyDown(KeyCode.R))
            {
                Say(3);
            }

            if (Input.GetKeyDown(KeyCode.T))
            {
                Say(4);
            }

            if (Input.GetKeyDown(KeyCode.Y))
            {
                Say(5);
            }
        }

        /// <summary>
        /// Показ облака с определенной фразой
        /// </summary>
        /// <param name="id">Номер фразы</param>
        public void Say(int id)
        {
            dialogueText.text = LanguageManager.Gameplay_ChatDialogue(id);

            // Longer phrases get a smaller font. A 15-character phrase is over 12 but not over 19,
            // so it gets size 36; 20 or more characters give 30.
            if (dialogueText.text.Length > 19)
                dialogueText.fontSize = 30;
            else if (dialogueText.text.Length > 12)
                dialogueText.fontSize = 36;
            else
                dialogueText.fontSize = 46;

            cloudTransform.DOScale(1.0f, 0.4f).SetEase(Ease.OutBack);
            // Cancels any pending Hide so a new phrase gets a full three seconds. Hide is called
            // by its name as a string, so renaming the method breaks this.
            CancelInvoke();
            Invoke("Hide", 3);
        }

        private void Hide()
        {
            cloudTransform.DOScale(0.0f, 0.2f).SetEase(Ease.InBack);
        }
    }
}
