/*
 * Static game state shared across scenes: current and best layer, coins, language, UI colour and
 * sound. Load and Save persist it through PlayerPrefs. Helpers give the ball speed, a cycling
 * block colour and a UI hit test.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class GameData
{
	public static int curLayer = 0;
	public static int bestLayer = 1;
	public static int coin = 0;
	public static Color32 UIColor = Game.Const.UIColors[0];

	public static int LaunguangeType = Game.Launguage.EN;
	public static int uiColorIndex = 0;
	public static bool gameLock = false;
	public static bool gameOver = false;

	public static int soundOn = 1;

	public static bool firstDead = true;

	/// <summary>
	/// PlayerPrefs returns 0 for missing keys, so a first run loads best layer 0; sound stays on.
	/// A stored uiColorIndex outside UIColors throws.
	/// </summary>
	public static void Load()
	{
		bestLayer = PlayerPrefs.GetInt("bestLayer");
		coin = PlayerPrefs.GetInt("coin");
		LaunguangeType = PlayerPrefs.GetInt("LaunguangeType");
		soundOn = PlayerPrefs.GetInt ("soundOn", soundOn);
		uiColorIndex = PlayerPrefs.GetInt ("uiColorIndex");
		UIColor = Game.Const.UIColors [uiColorIndex];
	}

	public static void Save()
	{
		// A new record replaces bestLayer and resets curLayer before the writes below, so the new
		// best is stored in the same call.
		if(curLayer > bestLayer)
		{
			bestLayer = curLayer;
            curLayer = 0;
			EventDispatcher.TriggerEvent(Game.Event.BestLayerChanged);
		}
		PlayerPrefs.SetInt("bestLayer", bestLayer);
		PlayerPrefs.SetInt("coin", coin);
		PlayerPrefs.SetInt("LaunguangeType", LaunguangeType);
		PlayerPrefs.SetInt("soundOn", soundOn);
		PlayerPrefs.SetInt("uiColorIndex", uiColorIndex);
	}

    public static float GetBallMoveSpeed()
    {
        return 10.0f;
    }

    public static Color GetLerpColor(int Value)
    {
		// Each block of 10 values picks a palette entry, and the units digit blends toward the
		// next entry. For example, 25 gives entry 2 toward 3 at t = 0.5, and 57 gives entry 5
		// toward entry 0 at t = 0.7.
		int colorBlockIndex = Value / 10;
		colorBlockIndex %= Game.Const.Colors.Length;

		int colorBlockNextIndex = colorBlockIndex+1;
		if (colorBlockNextIndex > Game.Const.Colors.Length - 1) {
			colorBlockNextIndex = 0;
		}

		float t = (Value % 10) * 0.1f;
		return Color32.Lerp (Game.Const.Colors [colorBlockIndex], Game.Const.Colors [colorBlockNextIndex], t);
    }

	public static bool IsPointerOverUIObject(Vector2 screenPosition)
	{
		var eventDataCurrentPosition = new PointerEventData(EventSystem.current) { pressPosition = screenPosition, position = screenPosition };
		var results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
		// Any hit reported by the EventSystem's raycasters counts as over UI.
		return results.Count > 0;
	}
}
