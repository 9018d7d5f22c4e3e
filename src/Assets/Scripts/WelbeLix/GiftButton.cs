using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    // One gift of the gifts panel: its picture, its price in gold chips and its VIP sign.
    // The server's gift list finds it by its name; buying it sends the gift to the panel's receiver.
    public class GiftButton : MonoBehaviour
    {
        [SerializeField] private string giftName;
        [SerializeField] private Image giftImage;
        [SerializeField] private Text priceText;
        [SerializeField] private GameObject vipGameobject;
        [SerializeField] private Button buyButton;

        private int price;
        private bool vip;
        private int id;

        public string GiftName
        {
            get { return giftName; }
        }

        private void Awake()
        {
            buyButton.onClick.AddListener(OnBuy);
        }

        public void Set(int price, bool vip, Vector3 position, int id)
        {
            this.price = price;
            this.vip = vip;
            this.id = id;

            transform.localPosition = position;
            priceText.text = price.ToString();
            vipGameobject.SetActive(vip);
        }

        public void SetImage(Sprite sprite)
        {
            giftImage.sprite = sprite;
        }

        public int GetPrice()
        {
            return price;
        }

        private void OnBuy()
        {
            GetComponentInParent<GiftsPanel>().OnGiftSelect(id, vip);
        }
    }
}
