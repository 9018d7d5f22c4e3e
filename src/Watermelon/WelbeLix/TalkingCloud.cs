/*
 * Shows a speech bubble that animates in with DOTween and displays either localized text or a
 * card-type sprite, and can fade out on its own or on request. Both Talk overloads pick the
 * content and call showCloud. showCloud kills every tween tagged "cloud"+id, resets the size,
 * rotation and alpha, and starts the show tweens. When the alpha tween completes,
 * ShowCloudComplete sets stage 2 and, if autohide is set, queues the hide tweens; when the shadow
 * fade of a hide completes, stage returns to 0. Talk reads stage and tempTalk to decide whether a
 * "belot" or "rebelot" line joins the previous message.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace WelbeLix
{
    public class TalkingCloud : MonoBehaviour
    {

        /// <summary>
        /// Suffix of the tween id "cloud"+id, so DOTween.Kill stops only this cloud's tweens; each
        /// cloud instance needs its own value.
        /// </summary>
        [SerializeField] int id;

        //VISUAL 
        [SerializeField] Sprite[] cardTypeSprites;
        [SerializeField] Text talkText;
        [SerializeField] Image cardTypeImage;
        [SerializeField] Image cloudShadowImage;

        [SerializeField] RectTransform cloudRect;
        [SerializeField] RectTransform cloudParentRect;

        [SerializeField] CanvasGroup canvasGroup;
        
        /// anim
        [SerializeField] float showTime = 0.5f;
        /// <summary>
        /// Delay before the size and position tweens start, while the rotation and alpha tweens
        /// start at once.
        /// </summary>
        [SerializeField] float cloudScaleDelay = 0.1f;
        /// <summary>
        /// Pause between a fully shown cloud and the start of its hide tweens, used by both
        /// autohide and HideCloud.
        /// </summary>
        [SerializeField] float cloudHideDelay = 1f;
        [SerializeField] Ease showEase = Ease.OutBack;

        /// <summary>
        /// 0 means idle, which is the default and is set again by HideCloudComplete.
        /// </summary>
        int stage = 0; //1 - show , 2 - visible , 3 - hide

        [SerializeField] bool isTopPlayer;
        /// <summary>
        /// Last message shown through the plain path of Talk(string); a combined belot line does
        /// not overwrite it.
        /// </summary>
        string tempTalk = string.Empty;



        #region startValues
        [SerializeField] Vector3 startRotation = new Vector3(0, 0, 52.98f);
        [SerializeField] Vector3 endRotation = new Vector3(0, 0, 0);
        [SerializeField] Vector2 startSize = new Vector2(56f, 40f);
        [SerializeField] Vector2 capoutSize = new Vector2(171.4f, 63.7f);
        [SerializeField] Vector2 noncapoutSize = new Vector2(116f, 63.7f);
        [SerializeField] Vector2 talkSize = new Vector2(171.4f, 63.7f);
        [SerializeField] Vector2 additionalSize = new Vector2(0,36f);
        #endregion



        public void Start()
        {
            talkText.color = new Color(0f, 0f, 0f, 0f);
            cardTypeImage.color = new Color(0, 0, 0, 0);
            canvasGroup.alpha = 0;
        }

        public void Talk(string talk,bool autohide)
        {
            // The special path runs only for "belot" or "rebelot" while the cloud is not idle and
            // the line differs from the stored message; anything else replaces the cloud's
            // content.
            if ((talk=="belot" || talk== "rebelot") && stage != 0 && talk!=tempTalk)
            {
                // While fully shown, AddBelot only kills the running tweens, so the current text
                // stays up and no pending autohide runs.
                if (stage == 2)
                {
                    AddBelot(talk);                 
                }
                else if (stage == 3)
                {
                    // During a hide the new line replaces the text and the cloud is shown again
                    // from the start.
                    talkText.text = GetLocalisation(talk);
                    showCloud("talk", autohide, talk);
                }
                else
                {
                    // While still opening, both lines are stacked; a top player gets the stored
                    // line first, anyone else gets the new line first.
                    if (!isTopPlayer) talkText.text = GetLocalisation(talk) + "\n" + GetLocalisation(tempTalk);
                    else talkText.text = GetLocalisation(tempTalk) + "\n" + GetLocalisation(talk);
                    showCloud("talk", autohide, talkText.text);
                }
            }
            else
            {
                tempTalk = talk;
                talkText.text = GetLocalisation(talk);
                showCloud("talk", autohide, talk);
            }
        }


        public void Talk(int cardType, bool autohide)
        {
            // cardType must be a valid index into cardTypeSprites; "noncapout" makes showCloud
            // fade in the image instead of the text.
            cardTypeImage.sprite = cardTypeSprites[cardType];
            showCloud("noncapout", autohide, string.Empty);           
        }


        void showCloud(string type,bool autohide,string talk)
        {  
            stage = 1;
            // Killing first stops an earlier hide's OnComplete from later setting stage back to 0
            // on this new cloud.
            DOTween.Kill("cloud" + id);
            // The cloud starts collapsed and grows to startSize once cloudScaleDelay has passed.
            cloudRect.sizeDelta =new Vector3(0,-50);
            
            cloudParentRect.localEulerAngles = startRotation;

            canvasGroup.alpha = 0;
            cloudShadowImage.color = new Color(1, 1, 1, 0);

            cloudRect.DOSizeDelta(startSize, showTime).SetEase(showEase).SetDelay(cloudScaleDelay).SetId("cloud" + id);
            cloudParentRect.DOAnchorPos(Vector2.zero, showTime).SetEase(showEase).SetDelay(cloudScaleDelay).SetId("cloud" + id);            
            cloudParentRect.DOLocalRotate(endRotation, showTime).SetEase(showEase).SetId("cloud" + id);
            // The cloud counts as shown when this alpha tween ends, after showTime (0.5 s by
            // default).
            DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 1, showTime).SetEase(showEase).OnComplete(delegate { ShowCloudComplete(type, autohide); }).SetId("cloud" + id);
            // With the defaults the shadow starts at 0.35 s (showTime * 0.7) and is opaque at 0.85
            // s.
            cloudShadowImage.DOColor(new Color(1, 1, 1, 1), 0.5f).SetDelay(showTime * 0.7f).SetId("cloud" + id);

            talkText.color = new Color(0, 0, 0, 0);
            cardTypeImage.color = new Color(0, 0, 0, 0);

            // These fades carry no id, so DOTween.Kill does not stop them; text fades in black,
            // the card image white, both after showTime.
            if (type == "talk")
                talkText.DOColor(new Color(0, 0, 0, 1), 0.25f).SetDelay(showTime);

            else
                cardTypeImage.DOColor(new Color(1, 1, 1, 1), 0.25f).SetDelay(showTime);

        }

        void ShowCloudComplete(string type, bool autohide)
        {
            stage = 2;

            // With the defaults the hide starts 1 s after the cloud is shown, and stage returns to
            // 0 when the shadow fade ends 0.5 s later, 2 s after showCloud.
            if (autohide)
            {
                cloudParentRect.DOLocalRotate(-startRotation, showTime)
                .SetEase(showEase).SetDelay(cloudHideDelay).SetId("cloud" + id);
                DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 0, showTime).SetEase(showEase).SetDelay(cloudHideDelay).SetId("cloud" + id);
                cloudShadowImage.DOColor(new Color(1, 1, 1, 0), 0.5f).OnComplete(HideCloudComplete).SetDelay(cloudHideDelay).SetId("cloud" + id);
                talkText.DOColor(new Color(0, 0, 0, 0), 0.15f).SetDelay(cloudHideDelay).SetId("cloud" + id);
                cardTypeImage.DOColor(new Color(1, 1, 1, 0), 0.15f).SetDelay(cloudHideDelay).SetId("cloud" + id);
            }

        }

        public void HideCloud()
        {
            // stage becomes 3 at once although the fade waits cloudHideDelay, so a belot line in
            // that window takes the reshow branch of Talk.
            stage = 3;          

            cloudParentRect.DOLocalRotate(-startRotation, showTime)
               .SetEase(showEase).SetDelay(cloudHideDelay).SetId("cloud" + id);
            DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 0, showTime).SetEase(showEase).SetDelay(cloudHideDelay).SetId("cloud" + id);
            cloudShadowImage.DOColor(new Color(1, 1, 1, 0), 0.5f).OnComplete(HideCloudComplete).SetDelay(cloudHideDelay).SetId("cloud" + id);
            talkText.DOColor(new Color(0, 0, 0, 0), 0.15f).SetDelay(cloudHideDelay).SetId("cloud" + id);
            cardTypeImage.DOColor(new Color(1, 1, 1, 0), 0.15f).SetDelay(cloudHideDelay).SetId("cloud" + id);
        }

        void HideCloudComplete()
        {
            stage = 0;
        }


        void AddBelot(string talk){
            DOTween.Kill("cloud" + id);
        }

        void AddBelotComplete(string talk)
        {
            if (!isTopPlayer) talkText.text = GetLocalisation(talk) + "\n" + talkText.text;
            else talkText.text=talkText.text + "\n" + GetLocalisation(talk);

            ShowCloudComplete("talk", true);
        }

        string GetLocalisation(string s)
        {
            // The raw talk string is the key for the localized text.
            s = LanguageManager.Gameplay_TalkString(s);
            
            return s;
        }


    }
}
