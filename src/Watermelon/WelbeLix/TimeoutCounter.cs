/*
 * Shows a turn countdown on a player's avatar. Timeout kills earlier tweens tagged "timeout"+id,
 * enlarges the bot, VIP or regular avatar, refills both fill images and starts UpdateIE. UpdateIE
 * drains either the VIP or the simple image, chosen by the isVIP field. StopTimer raises the Stop
 * flag that the coroutine checks on its next loop and scales every avatar back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WelbeLix
{
    public class TimeoutCounter : MonoBehaviour
    {

        [SerializeField] Image timeoutSimpleImage;
        [SerializeField] Image timeoutVIPImage;
        [SerializeField] GameObject vipTimeoutBackgroundGameobject;

        [SerializeField] Image outerCircleImage;
        [SerializeField] Image innerCircleImage;

        [SerializeField] RectTransform vipAvatarRect;
        [SerializeField] RectTransform avatarRect;
        [SerializeField] RectTransform botAvatarRect;

        [SerializeField] Color endColor;
        [SerializeField] Color outerColor;
        [SerializeField] Color innerColor;
        [SerializeField] float timer = 0.3f;

        [SerializeField] float timer2 = 0.0720f;

        [SerializeField] Ease ease = Ease.OutBack;

        [SerializeField] int id;

        /// <summary>
        /// Set by StopTimer and cleared by UpdateIE, both when it starts and when it breaks.
        /// </summary>
        bool Stop = false;

        bool isVIP;


        public void Timeout(float time, bool isBot, bool isVIP)
        {
            
            DOTween.Kill("timeout" + id);

            this.isVIP = isVIP;

            if (isBot)
            {
                botAvatarRect.DOScale(1.2f, timer).SetEase(ease).SetId("timeout" + id);

            }
            else
            {
                if (isVIP)
                {
                    vipAvatarRect.DOScale(1.2f, timer).SetEase(ease).SetId("timeout" + id);
                    vipTimeoutBackgroundGameobject.SetActive(true);
                }
                else
                {
                    outerCircleImage.color = outerColor;
                    innerCircleImage.color = innerColor;

                    // A regular player's circles jump to their base colors, then fade to endColor
                    // over 0.2 s.
                    outerCircleImage.DOColor(endColor, 0.2f).SetId("timeout" + id);
                    innerCircleImage.DOColor(endColor, 0.2f).SetId("timeout" + id);
                    avatarRect.DOScale(1.2f, timer).SetEase(ease).SetId("timeout" + id);

                }
            }

            // Only one countdown runs at a time; the previous one ends before the fills are reset.
            StopAllCoroutines();

            timeoutVIPImage.fillAmount = 1f;
            timeoutSimpleImage.fillAmount = 1f;

            StartCoroutine(UpdateIE(time));

        }

        public void StopTimer()
        {
            // Killing the grow tweens first stops them from fighting the shrink tweens below.
            DOTween.Kill("timeout" + id);
            
            Stop = true;

            outerCircleImage.DOColor(outerColor, 0.1f).SetId("timeout" + id);
            innerCircleImage.DOColor(innerColor, 0.1f).SetId("timeout" + id);

            // All three avatars are shrunk because this method does not track which one was
            // enlarged.
            vipAvatarRect.DOScale(1f, timer).SetEase(ease).SetId("timeout" + id);
            avatarRect.DOScale(1f, timer).SetEase(ease).SetId("timeout" + id);
            botAvatarRect.DOScale(1f, timer).SetEase(ease).SetId("timeout" + id);


            vipTimeoutBackgroundGameobject.SetActive(false);
        }

        IEnumerator UpdateIE(float time)
        {
            Stop = false;
            float startTime = Time.time;
            float now = 0;

            // The countdown ends 0.03 s early; for example, a time of 10 gives 9.97.
            float maxTime = time - 0.03f;

            do
            {
                if (Stop)
                {
                    Stop = false;
                    break;
                }
                now = Time.time;


                // This equals 1 - elapsed/maxTime, so 4.985 s into 9.97 gives 0.5; at elapsed 0
                // the inner division is infinite and the fill stays 1.
                if (isVIP) timeoutVIPImage.fillAmount = 1f - 1f / (maxTime / (now - startTime));
                else timeoutSimpleImage.fillAmount = 1f - 1f / (maxTime / (now - startTime));
                // Waits about one frame between updates.
                yield return new WaitForSeconds(Time.deltaTime);

            } while (now - startTime < maxTime);

            // These resets run whether the loop timed out or broke on Stop.
            outerCircleImage.DOColor(outerColor, 0.2f).SetId("timeout" + id);
            innerCircleImage.DOColor(innerColor, 0.2f).SetId("timeout" + id);

            vipAvatarRect.DOScale(1f, timer).SetEase(ease).SetId("timeout" + id);
            avatarRect.DOScale(1f, timer).SetEase(ease).SetId("timeout" + id);
            botAvatarRect.DOScale(1f, timer).SetEase(ease).SetId("timeout" + id);

            timeoutSimpleImage.fillAmount = 0f;
            timeoutVIPImage.fillAmount = 0f;
            vipTimeoutBackgroundGameobject.SetActive(false);
        }


    }
}
