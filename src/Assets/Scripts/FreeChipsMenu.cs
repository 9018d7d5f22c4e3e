/*
 * Sets up the free-chips menu: unless Settings.authType is FB, the invite block is hidden and the
 * video block moved to the centre. The invite button spins its plus icon and calls
 * SocialManager.InviteFriend, and SetChips writes the rewards.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WelbeLix
{
    public class FreeChipsMenu : MonoBehaviour
    {
        public static FreeChipsMenu instance;

        [SerializeField] Button buttonFriend;
        [SerializeField] RectTransform friendPlusRect;

        [SerializeField] GameObject friendGameobject;
        [SerializeField] GameObject videoGameobject;

        [SerializeField] Text textVideoChips;
        [SerializeField] Text textInviteChips;

        private FreeChipsMenu()
        {
            instance = this;
        }

        void Start()
        {
            if (Settings.authType != Settings.AuthorizationType.FB)
            {
                friendGameobject.SetActive(false);
                videoGameobject.transform.localPosition = Vector3.zero;
            }
            SetListeners();
        }

        void SetListeners()
        {
            buttonFriend.onClick.AddListener(OnFriend);
        }

        void OnFriend()
        {
            // LocalAxisAdd adds -180 degrees to the current rotation, so each tap turns the icon
            // another half turn.
            friendPlusRect.DOLocalRotate(new Vector3(0, 0, -180), 1, RotateMode.LocalAxisAdd).SetEase(Ease.InOutExpo);
            SocialManager.InviteFriend();
        }

        public void SetChips(int videoChips, int inviteChips)
        {
            // Each value gets a leading plus, so 500 shows as "+500".
            textVideoChips.text = "+" + videoChips.ToString();
            textInviteChips.text = "+" + inviteChips.ToString();
        }
    }
}
