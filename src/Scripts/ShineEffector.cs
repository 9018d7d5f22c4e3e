using UnityEngine;

// The shine that sweeps over a button: YOffset moves the shine stripe along the button's height,
// from -1 (its bottom edge) through 0 (its middle) to 1 (its top edge).
public class ShineEffector : MonoBehaviour
{
    [SerializeField] private RectTransform shineRect;
    [SerializeField, Range(-1f, 1f)] private float yOffset = -1f;

    public float YOffset
    {
        get { return yOffset; }
        set
        {
            yOffset = value;
            float halfHeight = GetComponent<RectTransform>().rect.height / 2f;
            shineRect.anchoredPosition = new Vector2(shineRect.anchoredPosition.x, yOffset * halfHeight);
        }
    }
}
