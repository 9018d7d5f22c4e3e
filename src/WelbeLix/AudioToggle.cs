/*
 * Drives an animated on/off switch for either music or sound effects. At start it mirrors the
 * stored mute setting and then follows later changes to that setting. On click it flips its state,
 * tells the matching music or sound manager, and slides the handle and the background. The button
 * stays disabled from the click until the handle tween finishes and swaps the sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WelbeLix
{
    public class AudioToggle : MonoBehaviour
    {
        private enum AudioType { Music, Sound }

        /// <summary>
        /// Despite its name, this holds the active (unmuted) state: OnValueChanged stores the
        /// negation of the muted flag it receives, and OnButtonClick passes the flipped value to
        /// OnToggle as active.
        /// </summary>
        private bool muted;

        private Button button;

        private Image buttonImage;

        [SerializeField]
        private AudioType audioType;
        [Space]
        [SerializeField] private RectTransform handle;
        [SerializeField] private RectTransform background;
        [Space]
        [SerializeField] private Sprite activeSprite;
        [SerializeField] private Sprite inactiveSprite;
        [Space]
        [SerializeField] private float time = 0.08f;
        [SerializeField] private Ease ease = Ease.InOutCubic;


        private void Awake ()
        {
            button = GetComponent<Button>();

            buttonImage = handle.GetComponent<Image>();
        }

        private void Start ()
        {
            button.onClick.AddListener(OnButtonClick);

            switch(audioType)
            {
                case AudioType.Music:
                    {
                        muted = Settings.isMusicMuted;
                        // Applies the stored setting before subscribing, so the switch starts in
                        // the right position without waiting for a change event.
                        OnValueChanged(muted);
                        Settings.onMusicChange += OnValueChanged;
                        break;
                    }

                case AudioType.Sound:
                    {
                        muted = Settings.isSoundMuted;
                        OnValueChanged(muted);
                        Settings.onSoundChange += OnValueChanged;
                        break;
                    }
            }
        }

        private void OnDestroy ()
        {
            // Both handlers are removed whatever audioType is; removing a handler that was never
            // added leaves the event unchanged.
            Settings.onMusicChange -= OnValueChanged;
            Settings.onSoundChange -= OnValueChanged;
        }

        private void OnButtonClick ()
        {
            muted = !muted;
            OnToggle(muted);
        }

        private void OnValueChanged (bool muted)
        {
            this.muted = !muted;
            SetActiveState(!muted);
        }

        private void OnToggle (bool active)
        {
            // Re-enabled only in OnToggleActiveComplete, which stops repeated clicks from starting
            // overlapping tweens.
            button.interactable = false;

            if(audioType == AudioType.Music)
            {
                MusicManager.instance.ToggleMusic(!active);
            }
            else
            {
                SoundManager.instance.ToggleSfx(!active);
            }

            SetActiveState(active);
        }

        private void SetActiveState (bool active)
        {
            // When inactive, the handle goes to x 0 and the background to -70; when active, they
            // go to 80 and 70. Only the handle tween's completion swaps the sprite and re-enables
            // the button.
            handle.DOLocalMoveX(!active ? 0f : 80f, time)
                .OnComplete(() => OnToggleActiveComplete(active))
                .SetEase(ease);

            background.DOLocalMoveX(!active ? -70f : 70f, time)
                    .SetEase(ease);
        }

        private void OnToggleActiveComplete (bool active)
        {
            buttonImage.sprite = !active ? inactiveSprite : activeSprite;

            button.interactable = true;
        }
    }
}
