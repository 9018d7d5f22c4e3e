/*
 * Horizontal snapping carousel that builds Item_Effect_Tour cards from a prefab and keeps one card
 * focused. Init lays the cards out 400 units apart, indexes them, disables their buttons, snaps to
 * the first card, and then fills in names and timers. Every Update feeds each card its distance
 * from center. After a drag ends, once scroll velocity drops to speed or below, Focus centers the
 * nearest card and enables only its button. Clicks left or right of center step one card at a
 * time. All scroll tweens share the id "scroll_tween", so a new drag or click can kill the running
 * one. Card clicks and timer ends are re-raised as events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace WelbeLix
{
    public class Scroller_Tour : MonoBehaviour, IEndDragHandler, IBeginDragHandler ,IPointerClickHandler
    {
        [SerializeField]
        private ScrollRect
            scrollrect;
        [SerializeField]
        private RectTransform
            contentPanel,
            center;
        /// <summary>
        /// speed is the horizontal velocity at or below which a released drag snaps; backDistance
        /// is the world-space offset that lets drag direction override the nearest card; distance
        /// is the zone width passed to each card.
        /// </summary>
        [Space(20)]
        public float
            speed = 500,
            backDistance = 0.7f,
            distance = 4;
        [Space(20), SerializeField]
        private GameObject
            item_prefab;
        private Item_Effect_Tour[]
            item_effect;
        private RectTransform[]
            items;
        /// <summary>
        /// drag blocks clicks while dragging; ready is set by OnEndDrag and cleared by Focus, so
        /// Focus runs once per drag.
        /// </summary>
        private bool
            drag,
            ready;
        /// <summary>
        /// Content positions at drag start and end, compared in Focus to get the drag direction.
        /// </summary>
        private Vector3 start_drag_pos, end_drag_pos;
        private int last_selected_index;
        public delegate void TimerEndDel();
        public event TimerEndDel OnTimerEnd;
        public delegate void ButtonClick(int index);
        public event ButtonClick OnButtonClick;
        private bool firstSound = true;

        /// <summary>
        /// Instance is assigned when Unity constructs the component, so it points at the most
        /// recently constructed scroller.
        /// </summary>
        private Scroller_Tour()
        {
            Instance = this;
        }

        private void Start()
        {
            firstSound = true;
        }

        private void Update()
        {
            if (ready)
            {
                if (Mathf.Abs(scrollrect.velocity.x) <= speed)
                {
                    Focus();
                }
            }

            if (items != null)
            {
                float dist = 10000;
                // A card counts as in its zone while this horizontal gap is below distance.
                for (int i = 0; i < items.Length; i++)
                {                
                    dist = Mathf.Abs(items[i].position.x - center.position.x);
                    item_effect[i].Update_Distance(dist, distance);
                }
            }
        }

        /// <summary>
        /// The first trigger after each enable is silent; later ones play the slide sound.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D coll)
        {
            if(!firstSound)
            {
                SoundManager.instance.PlaySingle("Slide Short");
            }
            else
            {
                firstSound = false;
            }
        }

        private void OnEnable()
        {
            firstSound = true;
        }

        /// <summary>
        /// The timer arrays must be at least as long as names, and names must not be empty because
        /// the first card is used directly. For example, 3 names give content width (3 + 1) × 400 =
        /// 1600 and card x positions of -400, 0 and 400.
        /// </summary>
        public void Init(string[] names, long[] timers_start, long[] timers_end)
        {
            int counter = names.Length;
            List<Button> butons = new List<Button>();

            item_effect = new Item_Effect_Tour[counter];
            items = new RectTransform[counter];
            // Destroy takes effect at the end of the frame, so childCount stays the same during
            // this loop.
            for (int i = 0; i < contentPanel.transform.childCount; i++)
            {
                Destroy(contentPanel.GetChild(i).gameObject);
            }

            contentPanel.sizeDelta = new Vector2((counter + 1) * 400, 100);
            for (int i = 0; i < counter; i++)
            {
                var item = Instantiate(item_prefab);

                item.transform.SetParent(contentPanel.transform);

                var rt = item.GetComponent<RectTransform>();

                rt.anchoredPosition = new Vector3(-contentPanel.sizeDelta.x / 2 + 400 + i * 400, 0, 0);
                item.transform.localScale = Vector3.one;

                item_effect[i] = item.GetComponent<Item_Effect_Tour>();
                items[i] = rt;
            }

            item_effect[0].resetRibbonOnStart = false;
            SetIndexes();

            DisableButtons();
            StartPosition();

            UpdateNames(names);
            UpdateTimers(timers_start,timers_end);
        }

        public void TimerEndCall()
        {
            if (OnTimerEnd != null) OnTimerEnd();
        }

        public void ButtonClickCall(int index)
        {
            if (OnButtonClick != null) OnButtonClick(index);
        }

        /// <summary>
        /// Finds the card nearest center. After a rightward content drag, if that card still sits
        /// right of center by more than backDistance, the previous card is chosen. A leftward drag
        /// mirrors this. For example, with backDistance 0.7 and the nearest card at +1.0, the index
        /// drops by one.
        /// </summary>
        private void Focus()
        {
            float[] distance = new float[items.Length];
            float min_Dist = float.PositiveInfinity;
            int selected_index = -1;
            for (int i = 0; i < items.Length; i++)
            {
                distance[i] = Mathf.Abs(items[i].position.x - center.position.x);
                if (min_Dist > distance[i])
                {
                    min_Dist = distance[i];
                    selected_index = i;
                }
            }

            if (start_drag_pos.x < end_drag_pos.x)
            {
                if ((items[selected_index].position.x - center.position.x > backDistance) && selected_index > 0)
                {
                    selected_index--;
                }
            }
            else if (start_drag_pos.x > end_drag_pos.x)
            {
                if ((center.position.x - items[selected_index].position.x > backDistance) && selected_index < items.Length - 1)
                {
                    selected_index++;
                }
            }

            // Velocity is zeroed so ScrollRect inertia does not fight the tween.
            scrollrect.velocity = Vector2.zero;
            // The content-minus-card offset in the scroll rect's local space is tweened into
            // anchoredPosition over 0.3 s to bring the selected card to center.
            Vector2 target_pos = (Vector2)scrollrect.transform.InverseTransformPoint(scrollrect.content.position)
                - (Vector2)scrollrect.transform.InverseTransformPoint(items[selected_index].position);

            DOTween.To(() => { return scrollrect.content.anchoredPosition; },
                x => { scrollrect.content.anchoredPosition = x; },
                target_pos, 0.3f).SetId("scroll_tween");

            DisableButtons();
            item_effect[selected_index].Enable_Button(true);
            item_effect[selected_index].OnFocused();
            last_selected_index = selected_index;
            ready = false;
        }

        private void StartPosition()
        {
            Vector2 target_pos = (Vector2)scrollrect.transform.InverseTransformPoint(scrollrect.content.position)
                - (Vector2)scrollrect.transform.InverseTransformPoint(items[0].position);

            DOTween.To(() => { return scrollrect.content.anchoredPosition; },
                x => { scrollrect.content.anchoredPosition = x; },
                target_pos, 0.3f).SetId("scroll_tween");

            item_effect[0].Enable_Button(true);
            item_effect[0].OnFocused();
            last_selected_index = 0;
            ready = false;
            drag = false;
        }

        private void Scroll_All()
        {
            StartCoroutine(scroll_all());      
        }

        /// <summary>
        /// Jumps the content to the last card, waits 0.6 s, then tweens back to the first card over
        /// 1.5 s. The first card is focused 0.4 s into that tween, while it is still moving.
        /// </summary>
        private IEnumerator scroll_all()
        {
            Vector2 start_pos = (Vector2)scrollrect.transform.InverseTransformPoint(scrollrect.content.position)
                - (Vector2)scrollrect.transform.InverseTransformPoint(items[items.Length-1].position);

            Vector2 end_pos = (Vector2)scrollrect.transform.InverseTransformPoint(scrollrect.content.position)
                - (Vector2)scrollrect.transform.InverseTransformPoint(items[0].position);

            scrollrect.content.anchoredPosition = start_pos;

            yield return new WaitForSeconds(0.6f);

            DOTween.To(() => { return scrollrect.content.anchoredPosition; },
                x => { scrollrect.content.anchoredPosition = x; },
                    end_pos, 1.5f).SetEase(Ease.InOutCubic).SetId("scroll_tween");

            yield return new WaitForSeconds(0.4f);

            item_effect[0].Enable_Button(true);
            item_effect[0].OnFocused();
            last_selected_index = 0;
            ready = false;
            drag = false;
        }

        private void DisableButtons()
        {
            for (int i = 0; i < items.Length; i++)
            {
                item_effect[i].Enable_Button(false);
            }
        }

        private void SetIndexes()
        {
            for (int i = 0; i < items.Length; i++)
            {
                item_effect[i].SetIndex(i);
            }
        }

        private void UpdateTimers(long[] timers_start, long[] timers_end)
        {
            for (int i = 0; i < items.Length; i++)
            {
                item_effect[i].InitTimer(timers_start[i], timers_end[i]);
            }
        }

        public void UpdateNames(string[] names)
        {
            for (int i = 0; i < items.Length; i++)
            {
                item_effect[i].UpdateName(names[i]);
            }
        }

        /// <summary>
        /// Kills any snap tween and velocity so the drag starts from rest, and clears ready so no
        /// snap happens mid-drag.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            DOTween.Kill("scroll_tween");
            scrollrect.velocity = Vector2.zero;
            start_drag_pos = scrollrect.content.position;
            ready = false;
            drag = true;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            end_drag_pos = scrollrect.content.position;
            ready = true;
            drag = false;
        }

        /// <summary>
        /// Ignored while dragging or still moving. Only presses whose world y lies between -3 and 3
        /// count. Left of center steps back one card and right steps forward, stopping at either
        /// end. last_selected_index changes only when the tween completes, so a second click before
        /// then steps from the old index.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (drag) return;
            if (scrollrect.velocity != Vector2.zero) return;

            Vector3 clicked_position = Camera.main.ScreenToWorldPoint(eventData.pressPosition);

            if (clicked_position.y < 3 && clicked_position.y > -3)
            {
                if (clicked_position.x < center.position.x)
                {
                    if (last_selected_index == 0) return;
                    DisableButtons();
                    int selected_index = last_selected_index - 1;
                    DOTween.Kill("scroll_tween");

                    Vector2 target_pos = (Vector2)scrollrect.transform.InverseTransformPoint(scrollrect.content.position)
                        - (Vector2)scrollrect.transform.InverseTransformPoint(items[selected_index].position);

                    DOTween.To(() => { return scrollrect.content.anchoredPosition;  },
                        x => { scrollrect.content.anchoredPosition = x; },
                        target_pos, 0.3f).SetId("scroll_tween").OnComplete(() =>
                        {
                            scrollrect.velocity = Vector2.zero;
                            last_selected_index = selected_index;
                        });
                    item_effect[selected_index].Enable_Button(true);
                    item_effect[selected_index].OnFocused();
                }
                else if (clicked_position.x > center.position.x)
                {
                    if (last_selected_index == items.Length - 1) return;
                    DisableButtons();
                    int selected_index = last_selected_index + 1;
                    DOTween.Kill("scroll_tween");
                    Vector2 target_pos = (Vector2)scrollrect.transform.InverseTransformPoint(scrollrect.content.position)
                        - (Vector2)scrollrect.transform.InverseTransformPoint(items[selected_index].position);

                    DOTween.To(() => { return scrollrect.content.anchoredPosition; },
                        x => { scrollrect.content.anchoredPosition = x; },
                        target_pos, 0.3f).SetId("scroll_tween").OnComplete(() => 
                        {
                            scrollrect.velocity = Vector2.zero; 
                            last_selected_index = selected_index;
                        });
                    item_effect[selected_index].Enable_Button(true);
                    item_effect[selected_index].OnFocused();
                    
                }
            }
        }

        #region SINGLETON

        /// <summary>
        /// Set in the constructor; cards use it to report clicks and timer ends.
        /// </summary>
        public static Scroller_Tour Instance;

        #endregion
    }
}
