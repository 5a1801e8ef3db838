using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flips GameData.LaunguangeType between EN and CN; the sprite "on" stands for CN.
/// </summary>
public class LaunguageButton : MonoBehaviour {

	public Sprite on;
	public Sprite off;
	// Use this for initialization
	void Start () {

		Button button = GetComponent<Button>();
		button.onClick.AddListener(OnClick);

		Image image = GetComponent<Image>();

		image.sprite = GameData.LaunguangeType==Game.Launguage.CN?on:off;
	}
	
	public void OnClick()
	{

		GameData.LaunguangeType = GameData.LaunguangeType==Game.Launguage.CN?Game.Launguage.EN:Game.Launguage.CN;

		Image image = GetComponent<Image>();
	
		image.sprite = GameData.LaunguangeType==Game.Launguage.CN?on:off;

		// Every LaunguageChange label reloads its text when this event fires.
		EventDispatcher.TriggerEvent (Game.Event.LaunguageChanged);
	}
}
