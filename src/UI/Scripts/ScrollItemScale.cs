/*
 * Each frame scales the object by its horizontal position between two border transforms: 1 at or
 * beyond either border, rising linearly to 1 + scaleFactor at the midpoint.
 */
using UnityEngine;

namespace WelbeLix
{
    public class ScrollItemScale : MonoBehaviour
    {
        [SerializeField]
        private RectTransform leftBorder;
        [SerializeField]
        private RectTransform rightBorder;
        private float scaleFactor = 0.7f;

        private void Update()
        {
            if (transform.position.x < leftBorder.position.x || transform.position.x > rightBorder.position.x)
            {
                transform.localScale = Vector3.one;
                return;
            }

            float screenWidth = rightBorder.position.x - leftBorder.position.x;
            float currentPosition = transform.position.x - leftBorder.position.x;
            float normalizedPosition = currentPosition / screenWidth;

            // Example: a normalized position of 0.5 gives (1 - 0) * 0.7 + 1 = 1.7, and 0.25 gives
            // (1 - 0.5) * 0.7 + 1 = 1.35.
            float scale = (1 - Mathf.Abs(normalizedPosition - 0.5f) * 2) * scaleFactor + 1;
            transform.localScale = Vector3.one * scale;
        }
    }
}
