/*
 * Tints a Graphic with downColor while it is pressed and the pointer is over it. Leaving during a
 * press reverts it to upColor, and re-entering restores downColor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class OnTriggerSwapColor : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler{
   [SerializeField] private Color upColor;
   [SerializeField] private Color downColor;
   [SerializeField] private Graphic graphic;
   private bool isDown;
   private bool inArea;
   private void Start()    {
        // Overwrites the serialized upColor with the graphic's starting color, so that becomes the
        // release color.
        upColor = graphic.color;
   }
   public void OnPointerDown(PointerEventData data) {
       isDown = true;
       graphic.color = downColor;
   }
   public void OnPointerUp(PointerEventData data) {
       isDown = false;
       // Releasing outside changes nothing, because OnPointerExit already restored upColor.
       if (inArea) graphic.color = upColor;
   }
   public void OnPointerExit(PointerEventData eventData) {
       inArea = false;
       if (isDown) graphic.color = upColor;
   }
   public void OnPointerEnter(PointerEventData eventData) {
       inArea = true;
       if (isDown) graphic.color = downColor;
   }
}
