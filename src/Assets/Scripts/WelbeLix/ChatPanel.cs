/*
 * Runs the chat button panel as a three-state switch: closed, emoji tab or phrase tab. The emoji
 * and dialogue buttons move between these states, and the fade button behind the panel closes it.
 * A tab is shown by tweening its dark mask rect from a collapsed center point to full stretch
 * while the other mask collapses. All these tweens share the id chatPanel, so each transition
 * first kills the previous one. Selecting an emoji or phrase closes the panel and sends it for VIP
 * accounts, otherwise it shows the VIP pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

namespace WelbeLix
{
    /// <summary>
    /// Панель кнопки чата
    /// </summary>
    public class ChatPanel : MonoBehaviour
    {
        /// <summary>
        /// Tracked so a second press on the open tab's button closes the panel, while a press on
        /// the other tab's button just switches tabs.
        /// </summary>
        private enum State
        {
            closed,
            emojies,
            dialogues
        }

        /// <summary>
        /// Set in Awake; the static ShowButtons relies on it, so it can only be called after the
        /// ChatPanel's Awake has run.
        /// </summary>
        private static ChatPanel instance;

        [SerializeField]
        private RectTransform panelTransform;

        [SerializeField]
        private Button emojiButton;
        [SerializeField]
        private Button dialogueButton;
        [SerializeField]
        private Button fadeButton;
        [SerializeField]
        private Image fadeButtonImage;

        [SerializeField]
        private RectTransform darkMaskEmojiRect;
        [SerializeField]
        private RectTransform darkMaskDialogueRect;

        [SerializeField]
        private GameObject emojiesGameobject;
        [SerializeField]
        private GameObject dialoguesGameobject;

        [SerializeField]
        private Button[] emojiButtons;
        [SerializeField]
        private Button[] dialogueButtons;

        private State state;


        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            fadeButton.onClick.AddListener(ClosePanel);
            emojiButton.onClick.AddListener(OnEmojiButton);
            dialogueButton.onClick.AddListener(OnDialogueButton);

            // Runs the close path once at startup so the panel, masks and fade begin in their
            // closed positions with state closed.
            ClosePanel();
        }

        private void OnEmojiButton()
        {
            // Closed opens the emoji tab and slides the panel in, emojies closes it, and dialogues
            // only switches the tab, since the panel is already out.
            switch (state)
            {
                case State.closed:
                    OpenEmojies();
                    OpenPanel();
                    break;

                case State.emojies:
                    ClosePanel();
                    break;

                case State.dialogues:
                    OpenEmojies();
                    break;
            }
        }

        private void OnDialogueButton()
        {
            // Same as OnEmojiButton with the two tabs swapped.
            switch (state)
            {
                case State.closed:
                    OpenDialogues();
                    OpenPanel();
                    break;

                case State.emojies:
                    OpenDialogues();
                    break;

                case State.dialogues:
                    ClosePanel();
                    break;
            }
        }

        /// <summary>
        /// Открыть вкладку эмоций
        /// </summary>
        private void OpenEmojies()
        {
            // Stops unfinished chatPanel tweens, such as a close still in progress, so they do not
            // fight the new anchor tweens.
            DOTween.Kill("chatPanel");

            // Anchors at (0.5, 0.5) collapse the phrase mask to its center, while the (0,0)-(1,1)
            // anchors below stretch the emoji mask over its parent.
            DOTween.To(() => darkMaskDialogueRect.anchorMin, x => darkMaskDialogueRect.anchorMin = x, 
                new Vector2(0.5f, 0.5f), 0.5f).SetEase(Ease.OutExpo).SetId("chatPanel");
            DOTween.To(() => darkMaskDialogueRect.anchorMax, x => darkMaskDialogueRect.anchorMax = x,
                new Vector2(0.5f, 0.5f), 0.5f).SetEase(Ease.OutExpo).SetId("chatPanel");

            DOTween.To(() => darkMaskEmojiRect.anchorMin, x => darkMaskEmojiRect.anchorMin = x,
                new Vector2(0.0f, 0.0f), 0.5f).SetEase(Ease.OutExpo).SetId("chatPanel");
            DOTween.To(() => darkMaskEmojiRect.anchorMax, x => darkMaskEmojiRect.anchorMax = x,
                new Vector2(1.0f, 1.0f), 0.5f).SetEase(Ease.OutExpo).SetId("chatPanel");

            state = State.emojies;
            // Only the content of the active tab stays active.
            dialoguesGameobject.SetActive(false);
            emojiesGameobject.SetActive(true);
        }

        /// <summary>
        /// Открыть вкладку фраз
        /// </summary>
        private void OpenDialogues()
        {
            DOTween.Kill("chatPanel");

            DOTween.To(() => darkMaskDialogueRect.anchorMin, x => darkMaskDialogueRect.anchorMin = x,
                new Vector2(0.0f, 0.0f), 0.5f).SetEase(Ease.OutExpo).SetId("chatPanel");
            DOTween.To(() => darkMaskDialogueRect.anchorMax, x => darkMaskDialogueRect.anchorMax = x,
                new Vector2(1.0f, 1.0f), 0.5f).SetEase(Ease.OutExpo).SetId("chatPanel");

            DOTween.To(() => darkMaskEmojiRect.anchorMin, x => darkMaskEmojiRect.anchorMin = x,
                new Vector2(0.5f, 0.5f), 0.5f).SetEase(Ease.OutExpo).SetId("chatPanel");
            DOTween.To(() => darkMaskEmojiRect.anchorMax, x => darkMaskEmojiRect.anchorMax = x,
                new Vector2(0.5f, 0.5f), 0.5f).SetEase(Ease.OutExpo).SetId("chatPanel");

            state = State.dialogues;
            dialoguesGameobject.SetActive(true);
            emojiesGameobject.SetActive(false);
        }

        private void OpenPanel()
        {
            // Kills the slide of an earlier close so the panel heads to x = 0 without a competing
            // tween.
            panelTransform.DOKill();
            panelTransform.DOAnchorPosX(0, 0.5f);
            fadeButton.interactable = true;
            fadeButtonImage.raycastTarget = true;

            // This fade carries no chatPanel id, so ClosePanel stops it with
            // fadeButtonImage.DOKill rather than through the id.
            fadeButtonImage.DOFade(0.85f, 0.5f);
        }

        private void ClosePanel()
        {
            DOTween.Kill("chatPanel");

            DOTween.To(() => darkMaskDialogueRect.anchorMin, x => darkMaskDialogueRect.anchorMin = x,
                new Vector2(0.5f, 0.5f), 0.5f).SetEase(Ease.OutExpo).SetId("chatPanel");
            DOTween.To(() => darkMaskDialogueRect.anchorMax, x => darkMaskDialogueRect.anchorMax = x,
                new Vector2(0.5f, 0.5f), 0.5f).SetEase(Ease.OutExpo).SetId("chatPanel");

            DOTween.To(() => darkMaskEmojiRect.anchorMin, x => darkMaskEmojiRect.anchorMin = x,
                new Vector2(0.5f, 0.5f), 0.5f).SetEase(Ease.OutExpo).SetId("chatPanel");
            DOTween.To(() => darkMaskEmojiRect.anchorMax, x => darkMaskEmojiRect.anchorMax = x,
                new Vector2(0.5f, 0.5f), 0.5f).SetEase(Ease.OutExpo).SetId("chatPanel");

            // Together with the center anchors, a zero size delta shrinks both masks to a point.
            darkMaskDialogueRect.DOSizeDelta(new Vector2(0, 0), 0.5f).SetEase(Ease.OutExpo).SetId("chatPanel");
            darkMaskEmojiRect.DOSizeDelta(new Vector2(0, 0), 0.5f).SetEase(Ease.OutExpo).SetId("chatPanel");

            fadeButtonImage.DOKill();
            fadeButtonImage.DOFade(0.0f, 0.5f).SetId("chatPanel");

            state = State.closed;
            fadeButton.interactable = false;
            fadeButtonImage.raycastTarget = false;
            panelTransform.DOKill();
            // Moves the panel along x by its own width, the reverse of the move to 0 in OpenPanel.
            panelTransform.DOAnchorPosX(panelTransform.sizeDelta.x, 0.5f);
        }

        /// <summary>
        /// Показать правую колонку кнопок
        /// </summary>
        /// <param name="value">Показать или скрыть кнопки?</param>
        public static void ShowButtons(bool value)
        {
            // Static entry for other code; it works on the instance set in Awake.
            if (value)
                instance.ShowButtons();
            else
                instance.HideButtons();
        }

        private void ShowButtons()
        {
            dialogueButton.GetComponent<RectTransform>().DOKill();
            emojiButton.GetComponent<RectTransform>().DOKill();

            dialogueButton.interactable = true;
            emojiButton.interactable = true;

            dialogueButton.GetComponent<RectTransform>().DOAnchorPosX(0, 0.5f);
            emojiButton.GetComponent<RectTransform>().DOAnchorPosX(0, 0.5f);
        }

        private void HideButtons()
        {
            dialogueButton.GetComponent<RectTransform>().DOKill();
            emojiButton.GetComponent<RectTransform>().DOKill();

            // Hiding the buttons also closes an open panel, so no tab stays out without its
            // buttons.
            if (state != State.closed)
                ClosePanel();

            dialogueButton.interactable = false;
            emojiButton.interactable = false;

            float dialogueSizeDelta = dialogueButton.GetComponent<RectTransform>().sizeDelta.x;
            float emojiSizeDelta = emojiButton.GetComponent<RectTransform>().sizeDelta.x;

            // Each button moves along x by its own width, the reverse of the move to 0 in
            // ShowButtons.
            dialogueButton.GetComponent<RectTransform>().DOAnchorPosX(dialogueSizeDelta, 0.5f);
            emojiButton.GetComponent<RectTransform>().DOAnchorPosX(emojiSizeDelta, 0.5f);
        }

        public void OnEmojiSelect(int index)
        {
            // The panel closes before the VIP check, so it closes whether or not anything is sent.
            ClosePanel();

            if (Account.isVIP)
                FrontEndManager.instance.sendEmoji(index);
            else
                PopUps.VIP_Required();
        }

        public void OnDialogueSelect(int index)
        {
            ClosePanel();

            // Phrases, like emojis, are sent through FrontEndManager only for VIP accounts; others
            // get the VIP pop-up.
            if (Account.isVIP)
                FrontEndManager.instance.sendDialogue(index);
            else
                PopUps.VIP_Required();
        }
    }
}
