/*
 * Sets a target RectTransform to pressedSize while a pointer is held on this object, then restores
 * the scale recorded at Start when the pointer is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnButtonClickScale : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    [SerializeField]
    RectTransform _object;
    Vector3 startSize;
    public Vector3 pressedSize;

    void Start() {
        startSize = this._object.localScale;
    }

    public void OnPointerDown(PointerEventData data) {
        this._object.localScale = pressedSize;
    }

    public void OnPointerUp(PointerEventData data) {
        this._object.localScale = startSize;
    }
}
