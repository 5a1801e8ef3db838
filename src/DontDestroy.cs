/*
 * Creates one persistent "Global" object with a Log component the first time any instance wakes.
 * The static Init flag makes later instances skip setup.
 */
using System.Reflection;
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
	public static bool Init;

	public bool screenlog = true;
	public string appId = "YOUR_AD_APP_ID";
	public string adBannerUnitId = "YOUR_AD_BANNER_UNIT_ID";
	public string adInterstitialUnitId = "YOUR_AD_INTERSTITIAL_UNIT_ID";
	public string adRewardVideoUnitId = "YOUR_AD_REWARD_VIDEO_UNIT_ID";

	private void Awake()
	{
		if (Init) return;
		
		var global = new GameObject("Global");
		GameObject.DontDestroyOnLoad(global);

		var component = global.AddComponent<Log>();

		if (component != null)
		{
			var typeLog = component.GetType ();
			// Reflection copies the inspector's screenlog flag onto Log, but only if Log has a
			// public field named screenlog.
			FieldInfo field = typeLog.GetField ("screenlog");
			if (field != null)
				field.SetValue (component, screenlog);
		}
		
		Init = true;
	}
}
