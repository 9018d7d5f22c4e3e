/*
 * Holds serialized target anchors, with fields for default anchors, a cached RectTransform, a
 * device flag and the current and previous device orientation.
 */
using UnityEngine;

namespace WelbeLix
{
    public class UIRectForIphoneX : MonoBehaviour
    {
        [SerializeField]
        private Vector2 anchorMin;
        [SerializeField]
        private Vector2 anchorMax;

        private Vector2 defaultAnchorMin;
        private Vector2 defaultAnchorMax;

        private RectTransform rectTrans;

        private bool isIphoneX;
        private DeviceOrientation orientation;
        private DeviceOrientation prevOrientation;
    }
}
