/*
 * Component with an empty Start; it adds no behaviour.
 */
using UnityEngine;

namespace WelbeLix
{
    public class CameraScaleIphoneX : MonoBehaviour
    {
        void Start()
        {

        }
    }
}
