using UnityEngine;
using UnityEngine.UI;

public class Wheel_Sector: MonoBehaviour {

	#pragma warning disable 649
	[SerializeField] private Text smallText;
	[SerializeField] private Text bigText;
	[SerializeField] private RawImage image;

	/// <summary>
	/// Hidden in the inspector but still serialized, so its value comes from saved scene or prefab
	/// data.
	/// </summary>
	[HideInInspector, SerializeField] private RectTransform textsParentRect;
	#pragma warning restore 649

	// Index must be passed to this class by main class
	private int index;

	public void Init( int index, string str_text, Color color, Color textColor, float angle ) {
		this.index = index;

		// Disable both, by default, so no overlapping occurs
		smallText.enabled = false;
		bigText.enabled = false;

		// Enable only one of them, whether big number or small
		if( str_text.StartsWith( "x" ) ) {
			bigText.enabled = true;
			bigText.text = str_text;
		} else {
			smallText.enabled = true;
			smallText.text = str_text;
		}

		// Set color of image
		image.color = color;

		// Set color of text, both big and small
		smallText.color = textColor;
		bigText.color = textColor;

		// Rotate Z angle
		transform.localEulerAngles = new Vector3( 0, 0, angle );
	}

	public RawImage GetImage() {
		return image;
	}

	public RectTransform GetTextTrans() {
		return textsParentRect;
	}
}
