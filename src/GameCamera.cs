/*
 * Sets the main camera's aspect to 9:16 and fixes its orthographic size on Start.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	public const float designAspect = 9f / 16f;
    public const float orthographicSize = 6.3999996f;

	/// <summary>
	/// Computed once, when the class is initialised; for example, a 1080-pixel-wide screen gives
	/// 1.5.
	/// </summary>
	public static float designScale = Screen.width / Game.Resolution.DesignWidth;

	void Start ()
	{
		Camera.main.aspect = designAspect;
		Camera.main.orthographicSize = orthographicSize;
	}
}
