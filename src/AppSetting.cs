using UnityEngine;

public class AppSetting : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Caps rendering at 30 frames per second; the Fps readout will therefore show about 30 at
		// most.
		Application.targetFrameRate = 30;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
