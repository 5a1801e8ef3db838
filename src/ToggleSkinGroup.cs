using UnityEngine;
using UnityEngine.UI;

public class ToggleSkinGroup : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Toggle[] toggles = this.gameObject.GetComponentsInChildren<Toggle> ();

		// Toggle order under this object must match the colour indices; an index past the last
		// toggle throws.
		toggles [GameData.uiColorIndex].isOn = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
