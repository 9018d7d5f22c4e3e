/*
 * Shows one of three offer kinds in one panel: a rate-us prompt with three buttons, an update
 * prompt with optional OK and close buttons, or a web page loaded into an embedded web view. Web
 * offers are queued. Each message from the page unsubscribes the handler, and
 * CheckOffersLeftToShow then opens the next queued URL until the queue is empty. The rate-us
 * buttons report the choice through FrontEndManager and hide the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



namespace WelbeLix
{
    public class Offers : MonoBehaviour
    {
        #region INSPECTOR
        [SerializeField]
        private Image offerImage;


        [SerializeField]
        private Sprite rateUsSprite;

        [SerializeField]
        private Sprite updateSprite;


        [SerializeField]
        private Button[] rateUsButtons;

        [SerializeField]
        private Button[] updateButtons;

        [SerializeField]
        private GameObject[] updateTextGameobjects;


        [SerializeField]
        private UniWebView webView;
        #endregion

        int type;


        /// <summary>
        /// Pending web offer URLs; Open(3) takes one from the caller on each call, and
        /// CheckOffersLeftToShow drains the rest.
        /// </summary>
        Queue<string>webViewURLs = new Queue<string>();


        


        void Awake()
        {
            Debug.Log(this.webView.userAgent);
        }

        void Start()
        {
            // Button order in the arrays matters: for rate-us, index 0 is rated, 1 is rate and 2
            // is later; for update, 0 is OK and 1 is close.
            this.rateUsButtons[0].onClick.AddListener(this.OnRated);        //rated
            this.rateUsButtons[1].onClick.AddListener(this.OnRate);         //rate
            this.rateUsButtons[2].onClick.AddListener(this.OnLater);        //later

            this.updateButtons[0].onClick.AddListener(this.OnUpdateOk);
            this.updateButtons[1].onClick.AddListener(this.OnUpdateClose);
        }


        /// <summary>
        /// Hides both button sets, so a panel reused for another type shows only its own buttons.
        /// </summary>
        void StartValues()
        {
            this.SetRateUsButtonsActive(false);
            this.SetUpdateButtonsActive(false, false);
        }

        public void Open(int type, bool closeButton, bool okButton, Queue<string> urls = null)
        {
            this.type = type;

            switch (this.type)
            {
                case 1:
                    this.StartValues();
                    this.gameObject.SetActive(true);
                    this.offerImage.sprite = this.rateUsSprite;
                    this.SetRateUsButtonsActive(true);
                    break;

                case 2:
                    this.StartValues();
                    this.gameObject.SetActive(true);
                    this.offerImage.sprite = this.updateSprite;
                    this.SetUpdateButtonsActive(okButton, closeButton);
                    break;

                case 3:
                    // Only one URL moves per call, and it is dequeued from the caller's own queue;
                    // the caller's remaining URLs are not taken.
                    if (urls != null && urls.Count > 0)
                    {
                        webViewURLs.Enqueue(urls.Dequeue());
                    }
                    // With nothing queued, the web view is left untouched.
                    if (webViewURLs.Count == 0)
                        return;

                    string lang = string.Empty;
                    

                    // Russian gives RU, English gives EN and Bulgarian gives HY; any other
                    // language leaves the locale empty.
                    switch (LanguageManager.language)
                    {
                        case LanguageManager.Language.Bulgarian:        lang = "HY"; break;
                        case LanguageManager.Language.Russian:          lang = "RU"; break;

                        default:
                            if (LanguageManager.language == LanguageManager.Language.English)
                                lang = "EN"; break;
                    }

                    string url = this.webViewURLs.Dequeue();
                    // The token is appended directly to the stored URL and the locale follows as
                    // an extra query parameter, e.g. a stored "page?t=" becomes
                    // "page?t=<token>&locale=RU".
                    url = url + FrontEndManager.instance.JWT + "&locale=" + lang;
                    webView.url = url;
                    // OnReceivedMessage removes this subscription again after handling a message.
                    this.webView.OnReceivedMessage += OnReceivedMessage;
                    this.webView.Show();
                    webView.Load();
                    Debug.Log("offer shown");
                    break;
            }
        }


        private void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
        {
            // close, getVip and getRed each hide the page, and the last two also switch menus; any
            // other path leaves the page shown but still unsubscribes and moves on to the next
            // URL.
            if(message.path == "close")
            {
                webView.Hide();
            }
            if(message.path == "getVip")
            {
                webView.Hide();
                MenuManager.StaticSwitchMenuElement("BuyChips VIP");
            }
            if(message.path == "getRed")
            {
                webView.Hide();
                MenuManager.StaticSwitchMenuElement("BuyChips");
            }

            webView.OnReceivedMessage -= OnReceivedMessage;

            this.CheckOffersLeftToShow();
        }

        private void CheckOffersLeftToShow()
        {
            // Reopening as type 3 without URLs pulls the next entry from the internal queue.
            if (this.webViewURLs.Count == 0)
                return;
            this.Open(3, false, false);
        }

        #region OFFER BUTTON FUNCTIONS
        private void SetRateUsButtonsActive(bool value)
        {
            this.rateUsButtons[0].gameObject.SetActive(value);
            this.rateUsButtons[1].gameObject.SetActive(value);
            this.rateUsButtons[2].gameObject.SetActive(value);
        }

        private void SetUpdateButtonsActive(bool ok, bool close)
        {
            // The three update texts follow the OK button's visibility.
            this.updateButtons[0].gameObject.SetActive(ok);
            this.updateTextGameobjects[0].SetActive(ok);
            this.updateTextGameobjects[1].SetActive(ok);
            this.updateTextGameobjects[2].SetActive(ok);

            this.updateButtons[1].gameObject.SetActive(close);
        }

        private void OnLater()
        {
            // Each rate-us choice reports a code (1 rate, 2 later, 3 rated), then hides the panel
            // and its buttons.
            FrontEndManager.instance.post_rateUs(2);

            this.gameObject.SetActive(false);
            this.SetRateUsButtonsActive(false);
        }

        private void OnRated()
        {
            FrontEndManager.instance.post_rateUs(3);

            this.gameObject.SetActive(false);
            this.SetRateUsButtonsActive(false);
        }

        private void OnRate()
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cardgame");

            FrontEndManager.instance.post_rateUs(1);

            this.gameObject.SetActive(false);
            this.SetRateUsButtonsActive(false);
        }

        /// <summary>
        /// Update OK opens the store page but leaves the panel open; only the close button hides
        /// it.
        /// </summary>
        private void OnUpdateOk()
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cardgame");
        }

        private void OnUpdateClose()
        {
            this.gameObject.SetActive(false);
        }
        #endregion
    }
}
