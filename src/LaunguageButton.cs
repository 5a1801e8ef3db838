using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flips GameData.LaunguangeType between 0 and 1; the sprite "on" stands for 1.
/// </summary>
public class LaunguageButton : MonoBehaviour {

	public Sprite on;
	public Sprite off;
	// Use this for initialization
	void Start () {

		Button button = GetComponent<Button>();
		button.onClick.AddListener(OnClick);

		Image image = GetComponent<Image>();

		image.sprite = GameData.LaunguangeType==1?on:off;
	}
	
	public void OnClick()
	{

		GameData.LaunguangeType = GameData.LaunguangeType==1?0:1;

		Image image = GetComponent<Image>();
	
		image.sprite = GameData.LaunguangeType==1?on:off;

		// Every LaunguageChange label reloads its text when this event fires.
		EventDispatcher.TriggerEvent (Game.Event.LaunguageChanged);
	}
}
