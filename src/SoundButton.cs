/*
 * Toggles GameData.soundOn between 0 and 1, swapping the button sprite and using that value as the
 * main camera's AudioSource volume, so sound is either full or muted.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour {

	public Sprite on;
	public Sprite off;
	// Use this for initialization
	void Start () {
	
		Button button = GetComponent<Button>();
		button.onClick.AddListener(OnClick);

		Image image = GetComponent<Image>();

		image.sprite = GameData.soundOn==0?off:on;
		Camera.main.GetComponent<AudioSource> ().volume = GameData.soundOn;
	}


	void Update()
	{
	}

	public void OnClick()
	{
		// Any nonzero value becomes 0.
		GameData.soundOn = GameData.soundOn!=0?0:1;
		Image image = GetComponent<Image>();
		image.sprite = GameData.soundOn==0?off:on;
		AudioSource audio = Camera.main.GetComponent<AudioSource> ();
		
		if (audio!=null) {
			audio.volume = GameData.soundOn;
		}

	}
}
