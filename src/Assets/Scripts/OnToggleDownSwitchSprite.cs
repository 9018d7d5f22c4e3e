/*
 * Swaps an Image's sprite to follow the Toggle on the same object. The Toggle is fetched in Awake,
 * and Start adds the listener and applies the current state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
	public class OnToggleDownSwitchSprite : MonoBehaviour 
	{

		[SerializeField]
		Sprite toggledSprite, untoggledSprite;
		[SerializeField]
		Image image;
		Toggle toggle;

		void Awake()
		{
			toggle = GetComponent<Toggle> ();
		}

		// Use this for initialization
		void Start () 
		{
			toggle.onValueChanged.AddListener (Toggled);
			Toggled (toggle.isOn);
		}

		void Toggled(bool enabled)
		{
			image.sprite = enabled ? toggledSprite : untoggledSprite;
		}
	}
}
