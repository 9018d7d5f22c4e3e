/*
 * Drives a free-chips video button drawn as a small camera: pointer callbacks tilt its stick and
 * rock its board, and a tap shows a rewarded ad while a video is available. FrontEndManager events
 * set availability and start a countdown text for the next video. Every animation carries the
 * "freevideo" id, so each new one first kills those still running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;

namespace WelbeLix
{
    public class FreeChipsVideoButton : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler, IPointerEnterHandler, IPointerClickHandler
    {
        [SerializeField] RectTransform stick;
        [SerializeField] RectTransform board;
        [SerializeField] RectTransform timer;
        [SerializeField] Text textTimer;
        [SerializeField] Image imageStick;
        [SerializeField] Image imageBoard;
        [SerializeField] Image imageTriangle;
        [SerializeField] Color fadeColor;
        /// <summary>
        /// pressed tracks a held pointer and entered whether it is over the button, so dragging out
        /// and back re-tilts the stick and a release outside plays no click animation.
        /// </summary>
        bool pressed, entered;

        bool available = true;

        IEnumerator TryVideoCouroutine;

        void Start()
        {
            SetListeners();
        }

        void OnDestroy()
        {
            // The events are static, so unsubscribing keeps them from calling into a destroyed
            // object.
            FrontEndManager.onTryViewVideo -= OnTryViewVideo;
            FrontEndManager.onGetVideoTime -= OnGetVideoTime;
        }

        void SetCameraState()
        {
            // Available: white parts, visible triangle, stick at 15 degrees, no timer text;
            // unavailable: faded parts, hidden triangle, level stick, timer text shown.
            imageBoard.DOColor(available ? Color.white : fadeColor, 0.1f);
            imageStick.DOColor(available ? Color.white : fadeColor, 0.1f);
            imageTriangle.DOColor(available ? Color.white : Color.clear, 0.1f);
            stick.DOLocalRotate(new Vector3(0, 0, available ? 15 : 0), 0.1f).SetId("freevideo");
            textTimer.enabled = !available;
        }

        void SetListeners()
        {
            FrontEndManager.onTryViewVideo += OnTryViewVideo;
            FrontEndManager.onGetVideoTime += OnGetVideoTime;
        }

        void OnTryViewVideo(bool canView, int ms)
        {
            available = canView;
            if (!canView)
            {
                // Stopping the stored coroutine first keeps a single countdown writing the text.
                if (TryVideoCouroutine != null)
                    StopCoroutine(TryVideoCouroutine);

                TryVideoCouroutine = TryWatchVideoIE(ms);
                StartCoroutine(TryVideoCouroutine);
            }

            SetCameraState();
        }

        void OnGetVideoTime(int ms)
        {
            // A zero time starts nothing, and this event never changes availability.
            if (ms != 0)
            {
                if (TryVideoCouroutine != null)
                    StopCoroutine(TryVideoCouroutine);

                TryVideoCouroutine = TryWatchVideoIE(ms);
                StartCoroutine(TryVideoCouroutine);
            }
        }

        IEnumerator TryWatchVideoIE(int ms)
        {
            TimeSpan timeSpan = TimeSpan.FromMilliseconds(ms);
            TimeSpan timeSecond = new TimeSpan(0, 0, 1);

            // Text is written before each one-second wait: 3500 ms shows 00:00:03, 00:00:02,
            // 00:00:01 and 00:00:00, then stops at -0.5 s. Reaching zero does not make the button
            // available again.
            while (timeSpan.TotalSeconds > 0)
            {
                textTimer.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                yield return new WaitForSeconds(1);
                timeSpan -= timeSecond;
            }
        }

        void OnPress()
        {
            if (!available)
                return;

            DOTween.Kill("freevideo");
            stick.DOLocalRotate(new Vector3(0, 0, 30), 0.1f).SetId("freevideo");
        }

        void OnUnpress()
        {
            if (!available)
                return;

            DOTween.Kill("freevideo");
            stick.DOLocalRotate(new Vector3(0, 0, 15), 0.1f).SetId("freevideo");
        }

        void OnClick()
        {
            if (available)
            {
                DOTween.Kill("freevideo");
                stick.DOLocalRotate(new Vector3(0, 0, 0), 0.1f).SetId("freevideo");
                board.DOLocalRotate(new Vector3(0, 0, -2), 0.1f).SetDelay(0.1f).SetLoops(2, LoopType.Yoyo).SetId("freevideo");
            }
            else
            {
                DOTween.Kill("freevideo");
                // Rotation is reset before shaking so repeated taps always shake from rest.
                timer.localEulerAngles = new Vector3(0, 0, 0);
                timer.DOShakeRotation(0.5f, new Vector3(0, 0, 25), 25, 25).SetId("freevideo");
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            pressed = true;
            OnPress();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            pressed = false;
            if (entered)
                OnClick();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            entered = true;
            if (pressed)
                OnPress();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            entered = false;
            if (pressed)
                OnUnpress();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // The ad call is separate from the OnClick animation and depends only on the available
            // flag.
            if (available)
            {
                AdsManager.ShowRewarded();
            }
        }
    }
}
