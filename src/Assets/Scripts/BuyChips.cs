/*
 * Fills in and runs a shop screen with red-chip, gold-chip and VIP products. SetNums takes a chip
 * multiplier and a millisecond end offset. It writes chip counts, IAPManager prices, ribbons and
 * backgrounds into the serialized UI arrays, then restarts the discount countdown. Buttons pass
 * the tapped index to IAPManager. The static methods reach the single stored instance. If the
 * countdown passes its end while the object stays enabled, DiscountEnd runs a FrontEndManager
 * coroutine.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace WelbeLix
{
    public class BuyChips : MonoBehaviour
    {
        [SerializeField] private Button[] buttonsRedChips;
        [SerializeField] private Button[] buttonsGoldChips;
        [SerializeField] private Button[] buttonsVIP;

        [Space]

        [SerializeField] private Text[] textsChips1;
        [SerializeField] private Text[] textsChips2;
        [SerializeField] private Text[] textsChips31;
        [SerializeField] private Text[] textsChips32;

        [SerializeField] private Text[] textsPricesRed;
        [SerializeField] private Text[] textsPricesGold;
        [SerializeField] private Text[] textsPricesVIP;
        [SerializeField] private Text[] textsX;

        [Space]

        [SerializeField] private Image[] backgroundsRedChips;


        [Space]

        [SerializeField] private GameObject[] ribbonGameobjects1;
        [SerializeField] private GameObject[] ribbonGameobjects2;
        [SerializeField] private GameObject[] ribbonGameobjects3;

        [Space]

        [SerializeField] private Sprite[] backgroundSprites;

        [SerializeField] private Image imageShine;
        [SerializeField] private CanvasGroup canvasGroupTabs;
        [SerializeField] private Image imageBackground;

        [SerializeField] private GameObject[] tabContentGameobjects;
        [SerializeField] private Toggle[] tabToggles;

        /// <summary>
        /// Base chip amounts for the four red-chip tiles; SetRedChips loops over exactly four
        /// indices, so each red-chip UI array needs at least four entries.
        /// </summary>
        int[] chips = { 10000, 20000, 50000, 120000 };

        /// <summary>
        /// Milliseconds from the moment the countdown starts until the discount is over;
        /// StartTimerIE adds it to the current UTC time.
        /// </summary>
        long endDate;
        /// <summary>
        /// Red-chip multiplier, where 1 means no discount; it stays 0 until SetNums runs.
        /// </summary>
        int discount;
        string currency;

        /// <summary>
        /// Overwritten in PurchaseVIP with the local position of the tapped VIP button, and read
        /// back through GetBoughtVIPPosition.
        /// </summary>
        [SerializeField] Vector3 vipBoughtPosition;

        static BuyChips instance;


        /// <summary>
        /// Unity runs this constructor when it creates the component; the static methods act on
        /// whichever object ran it last.
        /// </summary>
        private BuyChips()
        {
            instance = this;
        }

        /// <summary>
        /// Unity stops a component's coroutines when its object is disabled, so the countdown is
        /// restarted on every enable, next to the endless two-second shine yoyo from 70% to full
        /// alpha.
        /// </summary>
        private void OnEnable()
        {
            imageShine.color = new Color(1, 1, 1, 0.7f);

            imageShine.DOColor(new Color(1, 1, 1, 1), 2).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutExpo);
            StartCoroutine(StartTimerIE());
        }

        private void OnDisable()
        {
            imageShine.DOKill();
        }

        void Start()
        {
            SetListeners();
        }

        void SetListeners()
        {
            buttonsRedChips[0].onClick.AddListener(() => PurchaseRedChips(0));
            buttonsRedChips[1].onClick.AddListener(() => PurchaseRedChips(1));
            buttonsRedChips[2].onClick.AddListener(() => PurchaseRedChips(2));
            buttonsRedChips[3].onClick.AddListener(() => PurchaseRedChips(3));
            buttonsGoldChips[0].onClick.AddListener(() => PurchaseGoldChips(0));
            buttonsGoldChips[1].onClick.AddListener(() => PurchaseGoldChips(1));
            buttonsGoldChips[2].onClick.AddListener(() => PurchaseGoldChips(2));
            buttonsVIP[0].onClick.AddListener(() => PurchaseVIP(0));
            buttonsVIP[1].onClick.AddListener(() => PurchaseVIP(1));
            buttonsVIP[2].onClick.AddListener(() => PurchaseVIP(2));
        }

        void PurchaseRedChips(int index)
        {
            // The multiplier is passed minus one, so no discount (1) reaches IAPManager as 0 and a
            // 2X offer as 1.
            IAPManager.PurchaseProduct_RedChips(index, discount - 1);
        }

        void PurchaseGoldChips(int index)
        {
            IAPManager.PurchaseProduct_GoldChips(index);
        }
       
        void PurchaseVIP(int index)
        {
            vipBoughtPosition = buttonsVIP[index].transform.localPosition;
            IAPManager.PurchaseProduct_VIP(index);
        }

        /// <summary>
        /// Red chips go first and are not wrapped in a try, so an exception there skips the VIP and
        /// gold updates; the shared currency field ends up holding the gold symbol.
        /// </summary>
        public static void SetNums(int discount, long endDate)
        {
            instance.SetRedChips(discount, endDate);
            instance.SetVIPPrices();
            instance.SetGoldChipsPrices();
        }

        void SetRedChips(int discount, long endDate)
        {
            this.endDate = endDate;

            decimal[] prices = IAPManager.GetPrices_RedChips(discount);
            currency = IAPManager.GetCurrency_RedChips();

            // Only USD, RUB and BGN become symbols; any other code is shown as it came, so 4.99 in
            // USD reads "$4.99" and in EUR reads "EUR4.99".
            switch (currency)
            {
                case "USD":
                    currency = "$";
                    break;
                case "RUB":
                    currency = "₽";
                    break;
                case "BGN":
                    currency = "лв.";
                    break;
            }

            for (int i = 0; i < 4; i++)
            {
                ribbonGameobjects1[i].SetActive(false);
                ribbonGameobjects2[i].SetActive(false);
                ribbonGameobjects3[i].SetActive(false);

                textsPricesRed[i].text = currency + prices[i];

                textsChips1[i].text = chips[i].ToString();
                textsChips2[i].text = chips[i].ToString();

                // With a multiplier the tile shows base and multiplied amounts: at discount 2 the
                // 50000 tile shows 50000, 100000 and "2X" on the second background sprite.
                if (discount != 1)
                {
                    textsChips31[i].text = chips[i].ToString();
                    textsChips32[i].text = (chips[i] * discount).ToString();
                    textsX[i].text = discount + "X";

                    backgroundsRedChips[i].sprite = backgroundSprites[1];
                }
                else
                {
                    backgroundsRedChips[i].sprite = backgroundSprites[0];
                }
            }

            this.discount = discount;

            // A discount puts the third ribbon on all four tiles; without one, tiles 0 and 2 get
            // the first ribbon and tiles 1 and 3 the second, the rest having been switched off
            // above.
            if (discount != 1)
            {
                for (int i = 0; i < 4; i++)
                {
                    ribbonGameobjects3[i].SetActive(true);

                }
            }
            else
            {
                ribbonGameobjects1[0].SetActive(true);
                ribbonGameobjects2[1].SetActive(true);
                ribbonGameobjects1[2].SetActive(true);
                ribbonGameobjects2[3].SetActive(true);
            }
            // Restarting drops a countdown still using the old end offset; while the object is
            // inactive, OnEnable starts it instead.
            if (gameObject.activeSelf)
            {
                StopAllCoroutines();
                StartCoroutine(StartTimerIE());
            }
        }

        void SetGoldChipsPrices()
        {
            // Any SystemException while fetching or writing prices is swallowed, leaving the gold
            // texts as they were; text i takes prices[i].
            try
            {
                decimal[] prices = IAPManager.GetPrices_GoldChips();
                currency = IAPManager.GetCurrency_GoldChips();

                switch (currency)
                {
                    case "USD":
                        currency = "$";
                        break;
                    case "RUB":
                        currency = "₽";
                        break;
                    case "BGN":
                        currency = "лв.";
                        break;
                }

                for (int i = 0; i < textsPricesGold.Length; i++)
                {
                    textsPricesGold[i].text = currency + prices[i];
                }
            }
            catch (System.SystemException) { }
		}

        void SetVIPPrices()
        {
            try
            {
                decimal[] prices = IAPManager.GetPrices_VIP();
                currency = IAPManager.GetCurrency_VIP();

                switch (currency)
                {
                    case "USD":
                        currency = "$";
                        break;
                    case "RUB":
                        currency = "₽";
                        break;
                    case "BGN":
                        currency = "лв.";
                        break;
                }

                for (int i = 0; i < textsPricesVIP.Length; i++)
                {
                    textsPricesVIP[i].text = currency + prices[i];
                }
            }
            catch (System.SystemException) { }
		}

        public static void Appear(bool value)
        {
            instance._Appear(value);
        }

        void _Appear(bool value)
        {
            if (value)
            {
                // Showing waits 0.5 s, then fades in over 0.2 s; hiding fades out at once over 0.1
                // s.
                canvasGroupTabs.DOFade(1, 0.2f).SetDelay(0.5f);
                imageBackground.DOFade(1, 0.2f).SetDelay(0.5f);
            }
            else
            {
                canvasGroupTabs.DOFade(0, 0.1f);
                imageBackground.DOFade(0, 0.1f);
            }
        }

        public static void EnableTab(int index)
        {
            instance._EnableTab(index);
        }

        void _EnableTab(int index)
        {
            // Clearing every toggle first leaves exactly one on; ToggleSwitched then shows the
            // matching content.
            foreach (var item in tabToggles)
            {
                item.isOn = false;
            }

            tabToggles[index].isOn = true;
            ToggleSwitched();
        }

        void DiscountEnd()
        {
            // The coroutine runs on this component, so disabling the shop stops it.
            StartCoroutine(FrontEndManager.instance.get_getGameConfig());
        }

        public void ToggleSwitched()
        {
            // Content objects pair with toggles by index, so tabToggles needs at least as many
            // entries as tabContentGameobjects.
            for (int i = 0; i < tabContentGameobjects.Length; i++)
            {
                tabContentGameobjects[i].SetActive(tabToggles[i].isOn);
            }
        }

        IEnumerator StartTimerIE()
        {
            // Nothing happens at multiplier 1. Before SetNums has run, discount and endDate are
            // both 0, so this branch runs and DiscountEnd is reached almost at once.
            if (discount != 1)
            {
                System.DateTime date = System.DateTime.UtcNow.AddMilliseconds(endDate);

                while (System.DateTime.UtcNow < date)
                {
                    yield return new WaitForSeconds(1);
                }

                DiscountEnd();
            }
        }

        public static Vector3 GetBoughtVIPPosition()
        {
            return instance.vipBoughtPosition;
        }
    }
}
