using UnityEngine;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour {

	public string eventName;
	public int toggleId;
	Toggle toggle;
	// Use this for initialization
	void Start () {
	
		toggle = this.gameObject.GetComponent<Toggle> ();
		toggle.onValueChanged.AddListener (OnValueChanged);
	}
	
	// Update is called once per frame
	void Update () {
	
	
	}

	/// <summary>
	/// Only the toggle being switched on raises the event, so within a group one change raises one
	/// event, carrying toggleId.
	/// </summary>
	public void OnValueChanged(bool check)
	{
		if (check) {
			EventDispatcher.TriggerEvent(eventName, toggleId);
		}
	}
}
