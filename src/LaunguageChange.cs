/*
 * Treats a Text component's starting text as a localization key, replaces it with
 * GameLocalization's text for that key at Start, and redraws it on each LaunguageChanged event.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaunguageChange : MonoBehaviour {

	 Text text;
	 string key;
	// Use this for initialization
	void Start () {


		text = gameObject.GetComponent<Text> ();

		if (text != null) {
			key = text.text;
			text.text = GameLocalization.GetText(key);
		}


		EventDispatcher.AddEventListener (Game.Event.LaunguageChanged, OnLaunguageChanged);
	}

	void OnDestroy()
	{
		EventDispatcher.RemoveEventListener (Game.Event.LaunguageChanged, OnLaunguageChanged);
	}

	void OnLaunguageChanged()
	{
		text.text = GameLocalization.GetText(key);
	}

}
