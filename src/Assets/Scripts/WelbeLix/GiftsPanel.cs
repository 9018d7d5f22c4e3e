/*
 * Runs the gift shop panel and fills it from the server's gift list. For each gift list from
 * FrontEndManager it sorts the gifts by order and starts one coroutine per gift. That coroutine
 * places the matching preset GiftButton in a two-column grid and sets its image from a cached PNG,
 * or from a download that is then cached. Open stores the receiver id used by OnGiftSelect, and
 * GiftBought deducts the bought gift's price from Account.yellow. Open and close animations share
 * the id giftPanel, so each cancels the other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

namespace WelbeLix
{
    /// <summary>
    /// Панель покупки подарков
    /// </summary>
    public class GiftsPanel : MonoBehaviour
    {
        /// <summary>
        /// Subfolder under Application.persistentDataPath where gift images are cached as name.png.
        /// </summary>
        private const string GiftsFolder = "/Gifts/";

        private static GiftsPanel instance;

        [SerializeField]
        private RectTransform panelTransform;
        [SerializeField]
        private RectTransform currencyTransform;

        [SerializeField]
        private Text currencyText;
        [SerializeField]
        private Button fadeButton;
        [SerializeField]
        private Image fadeButtonImage;

        [SerializeField]
        private List<GiftButton> giftButtons;

        private bool opened = false;

        private int receiverId;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            fadeButton.onClick.AddListener(ClosePanel);
            ClosePanel();
            // SetGifts runs each time FrontEndManager raises onGetGifts.
            FrontEndManager.onGetGifts += SetGifts;
        }

        private void SetGifts(JSONObject json)
        {
            List<JSONObject> giftsList = json.GetField("gifts").list;

            // Sorting by the order field decides the grid slot and sibling order each gift gets.
            giftsList.Sort((x, y) =>
            {
                return x.GetField("order").i.CompareTo(y.GetField("order").i);
            });

            if (!Directory.Exists(Application.persistentDataPath + GiftsFolder))
            {
                // Created if absent so the file writes in SaveGift have a folder.
                Directory.CreateDirectory(Application.persistentDataPath + GiftsFolder);
            }

            for (int i = 0; i < giftsList.Count; i++)
            {
                // Even positions go to the left column and odd ones to the right, two per row: i =
                // 3 gives the right column, row 1.
                StartCoroutine(SaveGift(giftsList[i], i % 2 == 0, i / 2));
            }
        }

        //Новая раздача подарков
        private IEnumerator SaveGift(JSONObject json, bool left, int row)
        {
            if (!json.HasField("name"))
            {
                yield break;
            }

            // Gifts with no GiftButton of the same name are ignored. Single below requires exactly
            // one such button, while the Any check only guarantees at least one.
            var name = json.GetField("name").str;
            //Если похожий сет отсутствует, то идем дальше
            if (!giftButtons.Any(x => x.GiftName == name))
            {
                yield break;
            }
            var id = (int)json.GetField("id").i;
            //Если на клиенте уже есть подарок
            GiftButton currentGift = giftButtons.Single(x => x.GiftName == name);

            //Если подарок не показывается
            if (!json.HasField("show"))
            {
                yield break;
            }
            //Показываем подарок или нет
            if (json.GetField("show").b)
            {
                int price = (int)json.GetField("price").i;
                bool vip = json.GetField("vip").b;
                // Grid position: left x is 85.24, right x is -119.3, and each row lowers y by
                // 283.6, so row 1 sits at y -432.7.
                Vector3 pos = new Vector3(left ? 85.24f : -119.3f, -149.10002f - 283.6f * row);
                currentGift.gameObject.SetActive(true);
                // This block runs before the coroutine's first yield, so shown buttons are moved
                // last in the same order as the sorted list.
                currentGift.GetComponent<RectTransform>().SetAsLastSibling();
                currentGift.Set(
                    price,
                    vip,
                    pos,
                    id
                );
            }

            //Пробуем скачать файл с сервера
            string giftPath = Application.persistentDataPath + GiftsFolder + name;
            // Runs for shown and hidden gifts alike, once the name, button and show checks have
            // passed.
            if (!File.Exists(giftPath + ".png"))
            {
                var www = new WWW(json.GetField("src").str);

                yield return www;
                // On a failed download SetImage is not called and nothing is cached.
                if (!string.IsNullOrEmpty(www.error))
                {
                    www.Dispose();
                    yield break;
                }
                //Конвертируем в PNG
                byte[] bytes = www.texture.EncodeToPNG();
                var file = File.Open(giftPath + ".png", FileMode.Create);
                var bw = new BinaryWriter(file);
                bw.Write(bytes);
                file.Close();
                currentGift.SetImage(Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0)));
                www.Dispose();
            }
            else
            {
                //Иначе просто устанавливаем картинку
                byte[] bytes = File.ReadAllBytes(giftPath + ".png");
                // LoadImage replaces the 1x1 placeholder size with the PNG's real size.
                Texture2D texture = new Texture2D(1, 1);
                texture.LoadImage(bytes);
                currentGift.SetImage(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
            }
        }

        /// <summary>
        /// Открыть панель подарков
        /// </summary>
        /// <param name="receiverId">Id получателя подарка</param>
        public static void Open(int receiverId)
        {
            // Kept for OnGiftSelect, which sends the gift to this receiver.
            instance.receiverId = receiverId;
            instance.OpenPanel();
        }

        /// <summary>
        /// Закрыть панель подарков
        /// </summary>
        public static void Close()
        {
            instance.ClosePanel();
        }

        public static void GiftBought(int giftId)
        {
            instance.CountCost(giftId);
        }

        private void CountCost(int giftId)
        {
            // giftId is 1-based: gift 1 uses the price of giftButtons[0].
            Account.yellow -= giftButtons[giftId - 1].GetPrice();
            currencyText.text = Account.yellow.ToString();
        }

        private void OpenPanel()
        {
            opened = true;
            fadeButton.interactable = true;
            fadeButtonImage.raycastTarget = true;

            // Kills a close still running so its fade and slides do not override these tweens.
            DOTween.Kill("giftPanel");

            //Fade Background
            fadeButtonImage.DOFade(0.85f, 0.5f).SetId("giftPanel");

            panelTransform.DOAnchorPosX(0, 0.5f).SetId("giftPanel");
            currencyTransform.DOAnchorPosX(0, 0.5f).SetId("giftPanel");

            currencyText.text = Account.yellow.ToString();
        }

        private void ClosePanel()
        {
            opened = false;
            fadeButton.interactable = false;
            fadeButtonImage.raycastTarget = false;

            DOTween.Kill("giftPanel");

            //Fade Background
            fadeButtonImage.DOFade(0.0f, 0.5f).SetId("giftPanel");

            panelTransform.DOAnchorPosX(panelTransform.sizeDelta.x, 0.5f).SetId("giftPanel");
            // The currency block slides out by its rect width, and the panel by its size delta
            // width.
            currencyTransform.DOAnchorPosX(currencyTransform.rect.width, 0.5f).SetId("giftPanel");
        }

        public void OnGiftSelect(int index, bool isGiftVIP)
        {
            // Every branch closes the panel; only a VIP gift chosen by a non-VIP account shows the
            // pop-up instead of sending.
            if (isGiftVIP)
            {
                if (Account.isVIP)
                {
                    FrontEndManager.instance.sendGift(index, receiverId);
                    ClosePanel();
                }
                else
                {
                    PopUps.VIP_Required();
                    ClosePanel();
                }
            }
            else
            {
                FrontEndManager.instance.sendGift(index, receiverId);
                ClosePanel();
            }
        }
    }
}
