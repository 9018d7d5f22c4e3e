/*
 * Drives the colors of a button's background, border and symbol images. Toggle(true) applies the
 * disabled colors and makes the button non-interactive, while Toggle(false) and ResetColors
 * restore the defaults. While the button is interactive, the pointer handlers tint only the
 * background and border with the pressed color during a hold.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OnToggleDownSwitchColor_TalkPanel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    [SerializeField]
    Button button;
    [SerializeField]
    Image backgroundImage, borderImage, symbolImage;
    [SerializeField]
    Color pressedColor, disabledColor, disabledSymbolColor, defaultColor, defaultSymbolColor;
    
    void Awake () {
        borderImage.color = defaultColor;
        backgroundImage.color = defaultColor;
        symbolImage.color = defaultSymbolColor;
        button.interactable = true;
    }

    public void ResetColors () {
        borderImage.color = defaultColor;
        backgroundImage.color = defaultColor;
        symbolImage.color = defaultSymbolColor;
        button.interactable = true;
    }

    /// <summary>
    /// The argument is inverted relative to interactable: true disables the button.
    /// </summary>
    public void Toggle (bool active) {
        borderImage.color = active ? disabledColor : defaultColor;
        backgroundImage.color = active ? disabledColor : defaultColor;
        symbolImage.color = active ? disabledSymbolColor : defaultSymbolColor;
        button.interactable = !active;
    }

    public void OnPointerDown (PointerEventData eventData) {
        // Returning early while disabled keeps a press from overwriting the disabled colors.
        if (!button.interactable) return;

        borderImage.color = pressedColor;
        backgroundImage.color = pressedColor;
    }

    public void OnPointerUp (PointerEventData eventData) {
        if (!button.interactable) return;

        borderImage.color = defaultColor;
        backgroundImage.color = defaultColor;
    }
}
