/*
 * Shows GameData.curLayer in the first child Text found, at Start and again on each LayerChanged
 * event, and removes the listener in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;


public class LayerChange : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		
		Text text = gameObject.GetComponentInChildren<Text> ();
		
		if (text != null) {
			text.text = GameData.curLayer.ToString();
		}
		
		
		EventDispatcher.AddEventListener (Game.Event.LayerChanged, OnLayerChanged);
	}
	
	void OnDestroy()
	{
		EventDispatcher.RemoveEventListener (Game.Event.LayerChanged, OnLayerChanged);
	}
	
	void OnLayerChanged()
	{
		// The Text is looked up again on each event instead of being cached.
		Text text = gameObject.GetComponentInChildren<Text> ();
		
		if (text != null) {
			text.text = GameData.curLayer.ToString();
		}
	}
}
