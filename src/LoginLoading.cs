/*
 * Shows a login loading bar whose progress follows a count of finished tasks. StartLoading resets
 * the count and slider, reports false through OnLoadingCompleted, and eases the slider toward 0.9
 * over minLoadTime. Each Loaded call counts one task, and the last one swaps that tween for a fast
 * fill to 1 followed by a delayed true. Stop kills the tween, zeroes the slider and hides the
 * object after a delay. The static methods all forward to the instance that Awake stores.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class LoginLoading : MonoBehaviour
    {
        private static LoginLoading instance;
        [SerializeField] private float minLoadTime=4;
        [SerializeField] private float fastLoadTime=0.5f;
        [SerializeField] private Slider loadSlider;
        [SerializeField] private float loadCompleteDelay=0.2f;
        private int loadCount=1;
        private int loaded;
        public static DelegateLoadComplete OnLoadingCompleted;
        
        public delegate void DelegateLoadComplete(bool success);

        private void Awake()
        {
            instance=this;
            // Hidden when no authorization type is set or the network is unreachable; instance is
            // already stored, so the static calls still reach this object.
            if (Settings.authType==Settings.AuthorizationType.None || Application.internetReachability==NetworkReachability.NotReachable)
            {
                gameObject.SetActive(false);
            }
          
        }

        public static void StartLoading(int loadCount = 1)
        {
            instance.startLoadProcess(loadCount);
        }

        public static void Loaded()
        {
            instance.plusLoaded();
        }

        public static void Stop(float delay = 0f)
        {
            instance.LoadStop(delay);
        }

        private void startLoadProcess(int loadCount)
        {
            gameObject.SetActive(true);
            loaded=0;
            loadSlider.value=0;
            
            if (OnLoadingCompleted!=null)
            {
                OnLoadingCompleted(false);
            }
            
            this.loadCount=loadCount;
            // Capped at 0.9 so only the completion tween reaches 1; the shared "loading" id lets
            // plusLoaded and LoadStop kill it.
            DOTween
                .To(() => loadSlider.value, x => loadSlider.value = x, 0.9f, minLoadTime)
                .SetId("loading");
        }

        private void plusLoaded()
        {
            loaded++;
            // With loadCount 3, the third call fires; later calls pass 3 and never match again
            // until StartLoading resets loaded.
            if (loaded==loadCount)
            {
                DOTween.Kill("loading");
                DOTween
                    .To(() => loadSlider.value, x => loadSlider.value = x, 1f, fastLoadTime)
                    .SetId("loading")
                    .OnComplete(LoadComplete); 
            }
        }

        private void LoadComplete()
        {
            StartCoroutine(LoadCompleteIE());
        }

        private void LoadStop(float delay)
        {
            DOTween.Kill("loading");
            loadSlider.value = 0;
            StartCoroutine(LoadStopIE(delay));
        }

        IEnumerator LoadStopIE(float delay)
        {
            yield return new WaitForSeconds(delay);
            instance.gameObject.SetActive(false);
        }

        IEnumerator LoadCompleteIE()
        {
            yield return new WaitForSeconds(loadCompleteDelay);
            OnLoadingCompleted(true);
        }
    }
}
