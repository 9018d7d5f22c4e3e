/*
 * Snaps a ScrollRect to its nearest child once a drag ends and the scroll slows. OnBeginDrag
 * disables every child button, kills the snap tween and turns infinite scrolling on. After
 * OnEndDrag, each value change tries again until speed is 50 or less. Then the content tweens the
 * nearest child into line, and only that child's button is enabled. Infinite scrolling is turned
 * off, and focusing stays off until the next drag ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WelbeLix
{
    public class ScrollerFocus : MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        [SerializeField]
        private ScrollRect scrollView;
        [SerializeField]
        private InfiniteScroll infiniteScrollRect;

        private bool canFocus = false;
        /// <summary>
        /// Remembered so that OnEnable can bring the content back to this item after OnDisable
        /// reset its position.
        /// </summary>
        private Button focusedItemButton;

        private void Awake()
        {
            scrollView.onValueChanged.AddListener(OnValueChanged);
        }

        private void OnValueChanged(Vector2 value)
        {
            if (!canFocus)
            {
                return;
            }

            RectTransform itemRect = null;

            if (Mathf.Abs(scrollView.velocity.magnitude) <= 50f)
            {
                //focus
                scrollView.velocity = Vector2.zero;

                float minDistance = float.MaxValue;
                // Scans the children in order and stops as soon as the distance grows, so it
                // relies on the children being laid out in order along the scroll axis.
                for (int i = 0, len = scrollView.content.childCount; i < len; ++i)
                {
                    RectTransform newRect = scrollView.content.GetChild(i).GetComponent<RectTransform>();
                    RectTransform scrollRect = scrollView.GetComponent<RectTransform>();
                    Vector3 distance = scrollRect.position - newRect.position;
                    float sqrDistance = distance.sqrMagnitude;
                    if (sqrDistance > minDistance)
                    {
                        break;
                    }

                    minDistance = sqrDistance;
                    itemRect = newRect;
                }

                if (itemRect != null)
                {
                    focusedItemButton = itemRect.GetComponent<Button>();
                    focusedItemButton.interactable = true;
                    float distance = scrollView.GetComponent<RectTransform>().position.x - itemRect.position.x;

                    
                    // Only x is corrected: shifting the content by the view-minus-item x
                    // difference lines the item up with the scroll view's position.
                    scrollView.content.DOMoveX(scrollView.content.position.x + distance, 0.5f);
                    
                    // Turning focus off here keeps the value changes during the tween from
                    // starting another snap.
                    canFocus = false;
                    infiniteScrollRect.SetScroll(false);
                }
            }
        }

        private void OnDisable()
        {
            scrollView.content.DOKill();
            scrollView.velocity = Vector2.zero;
            scrollView.content.anchoredPosition = Vector2.zero;
        }

        private void OnEnable()
        {
            Vector2 contentPos = Vector2.zero;
            if (focusedItemButton != null)
            {
                // Example: a focused item at local x 300 gives content anchored x -300.
                contentPos.x -= focusedItemButton.GetComponent<RectTransform>().localPosition.x;
            }
            scrollView.content.anchoredPosition = contentPos;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            foreach (Button button in scrollView.content.GetComponentsInChildren<Button>())
            {
                button.interactable = false;
            }
            focusedItemButton = null;
            scrollView.content.DOKill();
            canFocus = false;
            infiniteScrollRect.SetScroll(true);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            canFocus = true;
            OnValueChanged(Vector2.zero);
        }
    }
}
