using UnityEngine;
using UnityEngine.UI;

public class Localization_Tournament : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
