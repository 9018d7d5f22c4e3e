/*
 * One card in a horizontal tour carousel. It scales and fades itself by its distance from a center
 * point, and it counts down to a start or end time. Scroller_Tour pushes that distance in through
 * Update_Distance every frame. Update turns the distance into a scale and alpha boost, and Reset
 * restores the dimmed resting look once the card leaves the zone. InitTimer converts Unix
 * millisecond times, and StartTimer picks a waiting, active or finished state and runs TimerIE,
 * which calls StartTimer again when it reaches zero. Clicks and timer ends are reported back
 * through Scroller_Tour.Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace WelbeLix
{
    /// <summary>
    /// Pointer down and pointer exit give a pressed look by shrinking the image and back image, but
    /// only while the button is interactable.
    /// </summary>
    public class Item_Effect_Tour : MonoBehaviour, IPointerDownHandler, IPointerExitHandler
    {
        [SerializeField]
        private RectTransform
            this_rect;
        [SerializeField]
        private RectTransform
            image_tr,back_img_tr;
        [SerializeField]
        private Image
            timer_icon;
        [SerializeField]
        private Text
            text_name,
            text_timer;
        [SerializeField]
        private Color
            main_color = Color.white;

        [SerializeField]
        private float
            speed = 0.3f,
            maxSizeDelta=0.03f;

        [Space(15), Header("Ribbon"), SerializeField]
        private Ribbon_Controller ribbon_controller;
        [SerializeField]
        private CanvasGroup ribbon_group;

        public bool resetRibbonOnStart = true;

        [Space(15), SerializeField]
        private Transform lock_trans;
        [SerializeField]
        private Image lock_up, lock_down;
        /// <summary>
        /// Base uniform scale of the whole card, re-applied at the start of every Update before any
        /// boost is added.
        /// </summary>
        [SerializeField]
        private float normalSizeDelta;
        /// <summary>
        /// distance and max_dist are the latest values from Update_Distance; dist_delta is how far
        /// inside max_dist the card sits.
        /// </summary>
        private float dist_delta,distance,max_dist,delta,lerp_alpha;
        private Image _image,back_image;
        private Vector3 init_scale_image,init_scale_back;
        /// <summary>
        /// Resting tint for the texts and timer icon: white at 0.2 alpha.
        /// </summary>
        private Color text_inactive_color = new Color(1, 1, 1, 0.2f), image_lock_color = new Color(0.5f, 0.5f, 0.5f, 1);
        float lerp_max = 0.7f, lerp_speed = 0.6f;
        /// <summary>
        /// in_zone remembers whether the card was inside max_dist last frame, so Reset runs only
        /// once on leaving; ribbonOpened stops FocusEnum replaying the ribbon until the card leaves
        /// the zone.
        /// </summary>
        bool in_zone, ribbonOpened;
        /// <summary>
        /// Holds the running countdown so StartTimer can stop it before starting another; otherwise
        /// two countdowns would write the same text.
        /// </summary>
        private IEnumerator Timer_IE;
        private DateTime startDate, endDate;
        TimeSpan second = new TimeSpan(0, 0, 1);
        private Button button;
        /// <summary>
        /// index is sent back on click; counter counts finished countdowns.
        /// </summary>
        private int index, counter;
        /// <summary>
        /// Initial scales are captured before any press can shrink them, and _image must be
        /// resolved before Reset uses it. A Button is expected on the same GameObject.
        /// </summary>
        private void Awake()
        {
            init_scale_image = image_tr.localScale;
            init_scale_back = back_img_tr.localScale;
            _image = image_tr.GetComponent<Image>();
            back_image = back_img_tr.GetComponent<Image>();

            Reset();
            button = GetComponent<Button>();
            button.onClick.AddListener(OnButtonClick);
        }

        private void Start()
        {
            // Scroller_Tour.Init clears this flag on the first card, which it focuses straight
            // away.
            if (resetRibbonOnStart)
            {
                ribbon_controller.Reset();
            }
        }

        private void OnButtonClick()
        {
            Scroller_Tour.Instance.ButtonClickCall(index);
        }

        private void Update()
        {
            this_rect.localScale = Vector3.one * normalSizeDelta;

            // Example: with max_dist 4 and distance 1, dist_delta is 3, so scale grows by 3 × 0.03
            // = 0.09 over normalSizeDelta, and text alpha becomes 0.2 + 1.5.
            if (distance < max_dist )
            {
                if (!in_zone)
                {
                    in_zone = true;
                }

                dist_delta = max_dist - distance;
                float lerp_dist_delta_1 = 1.0f * dist_delta;
                float lerp_dist_delta_05 = (lerp_dist_delta_1) * 0.5f;
                this_rect.localScale += Vector3.one * dist_delta*maxSizeDelta;
                
                text_name.color = new Color(1, 1, 1, 0.2f + lerp_dist_delta_05);
                text_timer.color = new Color(1, 1, 1, 0.2f + lerp_dist_delta_05);
                _image.color = new Color(main_color.r, main_color.g, main_color.b, 1.0f + lerp_dist_delta_05);
                back_image.color = new Color(main_color.r, main_color.g, main_color.b, 0.2f + lerp_dist_delta_05);
                timer_icon.color = new Color(1, 1, 1, 0.2f + lerp_dist_delta_05);

                if (ribbon_group)
                {
                    ribbon_group.alpha = lerp_dist_delta_05;
                }
            }
            else
            {
                // Runs only on the frame the card crosses out of the zone, not on every frame
                // outside it.
                if (in_zone)
                {
                    Reset();
                    in_zone = false;
                    ribbonOpened = false;
                }
            }
        }

        private void Reset()
        {
            this_rect.localScale = Vector3.one*normalSizeDelta;

            text_name.color = text_inactive_color;
            text_timer.color = text_inactive_color;
            timer_icon.color = text_inactive_color;
            _image.color = new Color(_image.color.r,_image.color.g,_image.color.b,1);

            ribbon_group.alpha = 0;
            ribbon_controller.Reset();
        }

        /// <summary>
        /// Called every frame by Scroller_Tour with the horizontal distance to its center and its
        /// distance field as the limit.
        /// </summary>
        public void Update_Distance(float d,float max_d)
        {
            distance = d;
            max_dist = max_d;
        }

        public void SetIndex(int index)
        {
            this.index = index;
        }

        /// <summary>
        /// Turning off both the Button component and the back image raycast target leaves an
        /// unfocused card without a working click.
        /// </summary>
        public void Enable_Button(bool b)
        {
            button.enabled = b;
            back_image.raycastTarget = b;
        }

        public void OnFocused()
        {
            StartCoroutine(FocusEnum());
        }

        /// <summary>
        /// After 0.2 s it opens the ribbon once and grows the timer icon to 1.8 over 0.2 s. After
        /// another 0.2 s it shakes the lock and settles the icon at 1.3 with a bounce.
        /// </summary>
        private IEnumerator FocusEnum()
        {
            yield return new WaitForSeconds(0.2f);

            if (ribbon_controller && !ribbonOpened)
            {
                ribbonOpened = true;
                ribbon_controller.PlayForward(1);
            }

            timer_icon.transform.DOScale(1.8f, 0.2f).SetEase(Ease.OutQuart);

            yield return new WaitForSeconds(0.2f);

            lock_trans.DOShakeRotation(0.4f, 10, 100, 90);
            timer_icon.transform.DOScale(1.3f, 0.4f).SetEase(Ease.OutBounce);
        }

        public void UpdateName(string name)
        {
            text_name.text = name;
        }

        public void InitTimer(long start_time, long end_time)
        {
            // Times are milliseconds after the Unix epoch and are compared with UtcNow. For
            // example, 90,000 adds 1 minute 30 seconds.
            startDate = new DateTime(1970, 1, 1).AddMilliseconds(start_time);

            endDate = new DateTime(1970, 1, 1).AddMilliseconds(end_time);

            StartTimer();
        }

        /// <summary>
        /// Picks one of three states from the current UTC time. Waiting shows time to start with
        /// the card grey. Active shows time to end with the card white. Finished clears the text
        /// and hides the icon.
        /// </summary>
        private void StartTimer()
        {
            TimeSpan new_timer;
            if (Timer_IE != null)
            {
                StopCoroutine(Timer_IE);
            }
            if (DateTime.UtcNow < startDate)//We are waiting to start
            {
                new_timer = startDate - DateTime.UtcNow;

                SetInteractable(false);
                Timer_IE = TimerIE(new_timer);
                StartCoroutine(Timer_IE);

                timer_icon.enabled = true;
            }
            else if (DateTime.UtcNow > startDate && DateTime.UtcNow < endDate)//We are active
            {
                new_timer = endDate - DateTime.UtcNow;

                SetInteractable(true);

                Timer_IE = TimerIE(new_timer);
                StartCoroutine(Timer_IE);

                timer_icon.enabled = true;
            }
            else//We are already passed
            {
                text_timer.text = string.Empty;
                timer_icon.enabled = false;
                SetInteractable(false);
            }
        }

        /// <summary>
        /// One second is subtracted before each display, so the first text shown is already a
        /// second lower. For example, 1 day 2 h 3 m 5 s shows "01:02:03:04". The format is
        /// days:hours:minutes:seconds.
        /// </summary>
        private IEnumerator TimerIE(TimeSpan timer)
        {
            while (timer.TotalSeconds > 0)
            {
                timer -= second;
                text_timer.text = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", timer.Days, timer.Hours, timer.Minutes, timer.Seconds);
                yield return new WaitForSeconds(1);
            }

            // StartTimer re-evaluates the state, so a waiting card becomes active and an active
            // card becomes finished. The scroller is told only once endDate has passed.
            counter++;
            StartTimer();
            if (DateTime.UtcNow > endDate)
            {
                Scroller_Tour.Instance.TimerEndCall();
            }
        }

        /// <summary>
        /// Shrinks the image and back image to 92 % of their scale captured in Awake.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (button.interactable)
            {
                speed = 0;
                delta = 0.7f;
                lerp_max = 0.7f;
                lerp_speed = 2.0f;
                image_tr.localScale = init_scale_image * 0.92f;
                back_img_tr.localScale = init_scale_back * 0.92f;
            }
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            if (button.interactable)
            {
                speed = 0.3f;
                delta = 0.0f;
                lerp_max = 0.7f;
                lerp_speed = 0.6f;
                image_tr.localScale = init_scale_image;
                back_img_tr.localScale = init_scale_back;
            }
        }

        /// <summary>
        /// Switches the tint between white and grey on both images while keeping each one's current
        /// alpha.
        /// </summary>
        private void SetInteractable(bool value)
        {
            button.interactable = value;
            if (value)
            {
                main_color = Color.white;
                _image.color = new Color(main_color.r, main_color.g, main_color.b,_image.color.a);
                back_image.color = new Color(main_color.r, main_color.g, main_color.b, back_image.color.a);
            }
            else
            {
                main_color = Color.grey;
                _image.color = new Color(main_color.r, main_color.g, main_color.b, _image.color.a);
                back_image.color = new Color(main_color.r, main_color.g, main_color.b, back_image.color.a);
            }
        }

        /// <summary>
        /// Restarts the countdown on re-enable. Before InitTimer, both dates hold DateTime's
        /// default value, so the finished branch runs.
        /// </summary>
        private void OnEnable()
        {
            StartTimer();
        }
    }
}
