/*
 * Counts frames over windows of just over one second of real time and draws the last count as a
 * green label in the top-right corner; F1 shows or hides the label.
 */
using UnityEngine;

public class Fps : MonoBehaviour {

	int frame;
	double frameStartTime;
	float fps;
	bool bShow;

	long mem;
	// Use this for initialization
	void Start () {
		frameStartTime = Time.realtimeSinceStartup;
		bShow = true;
	}

	void Update()
	{
		frame++;

		if (Time.realtimeSinceStartup - frameStartTime > 1) {

			// The count is a whole number of frames, so "f2" shows it with two zero decimals, e.g.
			// 30.00.
			fps = frame;
			frame = 0;
			frameStartTime = Time.realtimeSinceStartup;
		}

		if (Input.GetKeyDown(KeyCode.F1)) {
			if( bShow == true )
			{
				bShow = false;
			}
			else
			{
				bShow = true;
			}
		}
	}

	void OnGUI()
	{
		if (bShow == true) {

			GUIStyle style = new GUIStyle();
			style.normal.background = null;    //设置背景填充  
			style.normal.textColor = Color.green;   //设置字体颜色  
			style.fontSize = 48;       //字体大小  
			GUI.color =Color.green;
			string fpsText = fps.ToString("f2");
			GUI.Label(new Rect(Screen.width - 140, 10, 140, 48), fpsText, style);
		}
	}
}
