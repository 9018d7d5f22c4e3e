/*
 * Central popup controller: one component whose static methods reach the scene object through a
 * static instance and show or fill its serialized popups. Start wires the not-enough-chips
 * buttons, subscribes to offers and begins polling network reachability. Server JSONObject lists
 * are turned into an Offers.Open call or into AddPopup calls on MenuAddResourcesManager, and VIP
 * grants also switch the account and avatar to VIP. The waiting overlay shares an optional
 * auto-hide coroutine and a flag that decides whether expiry tells the server to stop waiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class PopUps : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. Every static method below dereferences it, so none may be called before
        /// this component has awoken, and a later Awake on another PopUps replaces the target.
        /// </summary>
        private static PopUps instance;
    
        [SerializeField]
        private GameObject notEnoughGameobject;
        [SerializeField]
        private GameObject exitGameobject;
        [SerializeField]
        private GameObject waitingGameobject;
        [SerializeField]
        private GameObject maintenanceGameobject;
        [SerializeField]
        private GameObject vipRequiredGameobject;
        [SerializeField]
        private GameObject vipExpiredGameobject;
        [SerializeField]
        private GameObject vipInfoGameobject;
        [SerializeField]
        private GameObject vipBuyGameobject;
        [SerializeField]
        private GameObject vipEditNameGameobject;
        [SerializeField]
        private MenuAddResourcesManager addResourcesManager;
        [SerializeField]
        private Button buyChipsButton;
        [SerializeField]
        private Button freeChipsButton;
        [SerializeField]
        private Button exitNotEnoughButton;
        [SerializeField]
        private GameObject lostConnectionGameobject;
        [SerializeField]
        private LevelUpPopUp levelUpPopUp;
        [SerializeField]
        private Offers offers;
        [SerializeField]
        private RealCardGiftSubmitForm realCardSubmitForm;

        [Header("VIP")]
        [SerializeField]
        private GameObject avatarVIPGameobject;
        [SerializeField]
        private GameObject avatarSimpleGameobject;
        [SerializeField]
        private Text usernameText;
        [SerializeField]
        private Color vipColor;

        /// <summary>
        /// True while the waiting overlay was opened for a game request. It is read when the
        /// auto-hide timer ends to decide whether to send the stop-waiting request.
        /// </summary>
        private bool isWaitingForGame = false;
        /// <summary>
        /// Handle of the running auto-hide coroutine, kept so that a later show or hide can stop
        /// the old timer.
        /// </summary>
        private IEnumerator waitingScreenIE;

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            SetListeners();
            SetFrontEndListeners();
            // Keeps running until the object is destroyed or deactivated; see CheckInternetIE.
            StartCoroutine(CheckInternetIE());
        }

        public static void NotEnoughChips()
        {
            instance.OpenNotEnoughChips();
        }

        public static void Maintenance()
        {
            instance.OpenMaintenance();
        }

        public static void VIP_Expired()
        {
            instance.vipExpiredGameobject.SetActive(true);
        }
    
        public static void VIP_Required()
        {
            instance.vipRequiredGameobject.SetActive(true);
        }
    
        public static void VIP_Info()
        {
            instance.vipInfoGameobject.SetActive(true);
        }

        public static void VIP_Buy()
        {
            instance.vipBuyGameobject.SetActive(true);
        }

        public static void VIP_EditName()
        {
            instance.vipEditNameGameobject.SetActive(true);
        }

        /// <summary>
        /// A disableTime of 0 keeps the overlay until another call hides it. isGameRequest marks
        /// the wait as one for a game.
        /// </summary>
        public static void SetWaitingScreen(bool value, float disableTime = 0f, bool isGameRequest = false)
        {
            instance.WaitingScreen(value, disableTime, isGameRequest);
        }

        /// <summary>
        /// Clearing the flag stops a pending auto-hide from sending the stop-waiting request,
        /// without touching the overlay itself.
        /// </summary>
        public static void StopWaitingScreenGameWaiting()
        {
            instance.isWaitingForGame = false;
        }

        public static void ExitPopUp()
        {
            instance.exitGameobject.SetActive(true);
        }

        public static void LevelUp(string[] levels, int redChips, int greenChips, int goldChips)
        {
            instance.OpenLevelUp(levels, redChips, greenChips, goldChips);
        }
    
        public static void AddResources(List<JSONObject> notifications)
        {
            instance.OnAddResources(notifications);
        }

        public void OpenTest()
        {
            FrontEndManager.onBuyChips(15500, 0, false);
        }

        public static void OpenRealCardSubmitForm()
        {
            instance.realCardSubmitForm.Toggle(true);
        }

        public static void FillRealCardSubmitForm(Dictionary<string, string> data)
        {
            instance.realCardSubmitForm.PasteData(data);
        }

        public static void OpenRealCardSubmitFormSuccess()
        {
            instance.realCardSubmitForm.Success();
        }

        public static void OpenRealCardSubmitFormFail()
        {
            instance.realCardSubmitForm.Fail();
        }
        
        private void OpenNotEnoughChips()
        {
            notEnoughGameobject.SetActive(true);
        }
    
        private void OpenMaintenance()
        {
            maintenanceGameobject.SetActive(true);
        }

        /// <summary>
        /// Calls that ask for the state the overlay already has are ignored entirely, so the flag
        /// and any running timer stay as they were. Example: SetWaitingScreen(true, 10f, true)
        /// shows the overlay and starts a 10 s timer. A second SetWaitingScreen(true) within that
        /// time changes nothing, while SetWaitingScreen(false) hides the overlay and stops the
        /// timer.
        /// </summary>
        private void WaitingScreen(bool value, float disableTime = 0f, bool isGameRequest = false)
        {
            if (waitingGameobject.activeSelf != value)
            {
                waitingGameobject.SetActive(value);

                isWaitingForGame = isGameRequest;

                // Any earlier timer is stopped on every state change, so a stale timer cannot hide
                // a newly shown overlay.
                if (waitingScreenIE != null)
                {
                    StopCoroutine(waitingScreenIE);
                }

                // A timer is started for any nonzero time, whether the overlay was just shown or
                // just hidden.
                if (disableTime != 0f)
                {
                    waitingScreenIE = WaitingScreenIE(disableTime);
                    StartCoroutine(waitingScreenIE);
                }
            }
        }

        private IEnumerator WaitingScreenIE(float timer)
        {
            yield return new WaitForSeconds(timer);

            waitingGameobject.SetActive(false);

            // The stop request goes out only if the wait was for a game and the player still has
            // not entered one. StopWaitingScreenGameWaiting suppresses it.
            if (isWaitingForGame && !MenuManager.inGame)
            {
                FrontEndManager.instance.sendStopWaiting();
            }
        }

        private void OpenLevelUp(string[] levels, int redChips, int greenChips, int goldChips)
        {
            levelUpPopUp.Show(levels, redChips, greenChips, goldChips);
        }
        
        private void SetListeners()
        {
            buyChipsButton.onClick.AddListener(OnBuyChips);
            freeChipsButton.onClick.AddListener(OnFreeChips);
            exitNotEnoughButton.onClick.AddListener(OnNotEnoughExit);
        }
    
        /// <summary>
        /// Each not-enough-chips handler first returns from the game to the menu, then opens the
        /// matching menu section (if any) before hiding the popup.
        /// </summary>
        private void OnBuyChips()
        {
            MenuManager.GoMenuFromGame();
            MenuManager.StaticSwitchMenuElement("BuyChips");
            notEnoughGameobject.SetActive(false);
        }
    
        private void OnFreeChips()
        {
            MenuManager.GoMenuFromGame();
            MenuManager.StaticSwitchMenuElement("FreeChips");
            notEnoughGameobject.SetActive(false);
        }
    
        private void OnNotEnoughExit()
        {
            MenuManager.GoMenuFromGame();
            notEnoughGameobject.SetActive(false);
        }

        /// <summary>
        /// Polls reachability every half second and acts only on transitions. The first unreachable
        /// poll shows the lost-connection popup. The first reachable poll after that hides it and
        /// asks FrontEndManager to reconnect the socket, so steady states cause no repeated calls.
        /// </summary>
        private IEnumerator CheckInternetIE()
        {
            float delay = 0.5f;
            bool lost = false;
            while (true)
            {
                yield return new WaitForSeconds(delay);
                if (!lost)
                {
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        lostConnectionGameobject.SetActive(true);
                        lost = true;
                        delay = 0.5f;
                    }
                }
                else
                {
                    if (Application.internetReachability != NetworkReachability.NotReachable)
                    {
                        lostConnectionGameobject.SetActive(false);
                        FrontEndManager.instance.ReconnectSocket();
                        lost = false;
                        delay = 0.5f;
                    }
                }
            }
        }

        private void SetFrontEndListeners()
        {
            FrontEndManager.onOffers += OnOffers;
        }

        /// <summary>
        /// Reduces the offer list to one Offers.Open call, with type holding the last type read. A
        /// type 1 item stops the scan at once, and a type 2 item reads its button flags and stops.
        /// Type 3 items add their url to the queue and let the scan go on. Example: items of type 3
        /// (url a), 3 (url b), then 2 give type 2 with queue [a, b], and an empty list gives type 0
        /// with no URLs. Items without a type field are skipped but keep the previous type.
        /// </summary>
        private void OnOffers(JSONObject json)
        {
            int type = 0;
            bool showCloseButton = false;
            bool showOkButton = false;
            Queue<string> imageUrlQueue = new Queue<string>();

            List<JSONObject> notifications = json.list;

            foreach(var notification in notifications)
            {
                if (notification.HasField("type"))
                {
                    type = (int) notification.GetField("type").i;

                    if (type == 1)
                    {
                        break;
                    }
                    else if (type == 2)
                    {
                        if (notification.HasField("showCloseButton"))
                        {
                            showCloseButton = notification.GetField("showCloseButton").b;
                        }

                        if (notification.HasField("showOkButton"))
                        {
                            showOkButton = notification.GetField("showOkButton").b;
                        }
                        break;
                    }
                    else if (type == 3)
                    {
                        if (notification.HasField("url"))
                        {
                            imageUrlQueue.Enqueue( notification.GetField("url").str);
                        }
                    }
                }
            }

            offers.Open(type, showCloseButton, showOkButton, imageUrlQueue);
        }

        /// <summary>
        /// Every notification needs type, amount and chips fields, vip ones included, or it is
        /// skipped. The continue statements inside the switch move on to the next notification.
        /// </summary>
        private void OnAddResources(List<JSONObject> notifications)
        {
            foreach (JSONObject notif in notifications)
            {
                if (!notif.HasField("type"))
                {
                    continue;
                }
                string type = notif.GetField("type").str;

                if (!notif.HasField("amount"))
                {
                    continue;
                }
                int amount = (int)notif.GetField("amount").i;

                if (!notif.HasField("chips"))
                {
                    continue;
                }
                string chips = notif.GetField("chips").str;

                switch (type)
                {
                    case "chip":
                        {
                            // Zero or negative chip amounts are logged and skipped. Colours other
                            // than red, green and yellow are ignored.
                            if (amount <= 0)
                            {
                                Debug.Log("OnAddResources: Amount <= 0");
                                continue;
                            }

                            // The colour picks the AddPopup slot: red is the first argument, green
                            // the second and yellow the third.
                            switch (chips)
                            {
                                case "red":
                                    addResourcesManager.AddPopup(amount);
                                    break;
                                case "green":
                                    addResourcesManager.AddPopup(0, amount, 0);
                                    break;
                                case "yellow":
                                    addResourcesManager.AddPopup(0, 0, amount);
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    case "vip":
                        {
                            if (!notif.HasField("vipId"))
                            {
                                continue;
                            }

                            int id = (int)notif.GetField("vipId").i;

                            // The pack's red, green and yellow bonuses are shown as one popup. A
                            // vipId with no matching pack is logged and skipped.
                            VipPack vipPack = MenuManager.GetVipPackById(Convert.ToInt32(id));

                            if (vipPack == null)
                            {
                                Debug.Log("OnAddResources: There is no vipPack with id " + Convert.ToInt32(id));
                                continue;
                            }

                            int redChipsBonus = vipPack.bonus["red"];
                            int greenChipsBonus = vipPack.bonus["green"];
                            int goldChipsBonus = vipPack.bonus["yellow"];

                            addResourcesManager.AddPopup(redChipsBonus, greenChipsBonus, goldChipsBonus);

                            // Marks the account VIP and at once switches the username colour and
                            // the avatar object.
                            Account.isVIP = true;

                            usernameText.color = vipColor;
                            avatarVIPGameobject.SetActive(true);
                            avatarSimpleGameobject.SetActive(false);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Unlike OnAddResources, every item is read without field checks: amount is converted from
        /// the field's printed text, and chips should be red, green or yellow. Each amount is
        /// subtracted from the matching Account balance, and the same amount is then queued on the
        /// popup manager. Other chip types are only logged, and a null json is ignored.
        /// </summary>
        public static void CheckNotifications(JSONObject json)
        {
            if (json != null)
            {
                if (Settings.devMode)
                    Debug.Log(json.Print(true));
                var notifications = json.list;
                foreach (var notification in notifications)
                {
                    int amount = Convert.ToInt32(notification.GetField("amount").ToString());
                    var chipType = notification.GetField("chips").str;

                    switch (chipType)
                    {
                        case "red":
                            Account.red -= amount;
                            instance.addResourcesManager.AddPopup(amount);
                            break;
                        case "green":
                            Account.green -= amount;
                            instance.addResourcesManager.AddPopup(0, amount, 0);
                            break;
                        case "yellow":
                            Account.yellow -= amount;
                            instance.addResourcesManager.AddPopup(0, 0, amount);
                            break;
                        default:
                            Debug.Log("CheckTest: Chip type not defined");
                            break;
                    }
                }
            }
        }
    }
}
