/*
 * Colors a Graphic to match the Toggle on the same GameObject. Applying the current state once in
 * Start makes the color correct before any change.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnToggleDownSwitchColor : MonoBehaviour {
    [SerializeField]
    Color toggledColor;
    [SerializeField]
    Color untoggledColor;
    [SerializeField]
    Graphic graphic;

    // Use this for initialization
    void Start () {
        Toggle toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(Toggled);
        Toggled(toggle.isOn);
    }

    void Toggled (bool enabled) {
        graphic.color = enabled ? toggledColor : untoggledColor;
    }
}
