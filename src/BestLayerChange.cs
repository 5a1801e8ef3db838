/*
 * Shows GameData.bestLayer in the first child Text on start, and again on each BestLayerChanged
 * event.
 */
using UnityEngine;
using UnityEngine.UI;

public class BestLayerChange : MonoBehaviour 
{
	void Start() 
	{
		Text text = gameObject.GetComponentInChildren<Text>();

		if (text != null)
		{
			text.text = GameData.bestLayer.ToString();
		}

		EventDispatcher.AddEventListener(Game.Event.BestLayerChanged, OnBestLayerChanged);
	}

	void OnDestroy()
	{
		// Dropping the listener stops the dispatcher calling into a destroyed component.
		EventDispatcher.RemoveEventListener(Game.Event.BestLayerChanged, OnBestLayerChanged);
	}

	void OnBestLayerChanged()
	{
		Text text = gameObject.GetComponentInChildren<Text>();
		
		if (text != null)
		{
			text.text = GameData.bestLayer.ToString();
		}
	}
}
