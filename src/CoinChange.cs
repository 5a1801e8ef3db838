/*
 * Mirrors GameData.coin into the first child Text on start and on each CoinChanged event, which
 * GameMgr raises after a coin block is hit.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinChange : MonoBehaviour 
{
	void Start() 
	{
		Text text = gameObject.GetComponentInChildren<Text>();

		if (text != null)
		{
			text.text = GameData.coin.ToString();
		}

		EventDispatcher.AddEventListener(Game.Event.CoinChanged, OnCoinChanged);
	}

	void OnDestroy()
	{
		EventDispatcher.RemoveEventListener(Game.Event.CoinChanged, OnCoinChanged);
	}

	void OnCoinChanged()
	{
		Text text = gameObject.GetComponentInChildren<Text>();
		
		if (text != null)
		{
			text.text = GameData.coin.ToString();
		}
	}
}
