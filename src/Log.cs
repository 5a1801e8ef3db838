using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// D writes a line to the player log; while screenlog is on, the Log object also shows the latest
/// lines on screen.
/// </summary>
public class Log : MonoBehaviour
{
	private const int MAX_LINES = 5;

	public bool screenlog;

	private static List<string> lines = new List<string>();

	public static void D(string message)
	{
		Debug.Log(message);

		lines.Add(message);
		if (lines.Count > MAX_LINES)
		{
			lines.RemoveAt(0);
		}
	}

	void OnGUI()
	{
		if (!screenlog)
		{
			return;
		}

		for (int i = 0; i < lines.Count; ++i)
		{
			GUI.Label(new Rect(10, 10 + i * 30, Screen.width - 20, 30), lines[i]);
		}
	}
}
