/*
 * Declares a MonoBehaviour with no fields or methods, so attaching it has no effect.
 */
using UnityEngine;

namespace WelbeLix {
	public class Localization_UpperPanel : MonoBehaviour {

	}

}
