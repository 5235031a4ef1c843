/*
 * Caps the app at 30 frames per second and draws a smoothed frame time and frame rate at the top
 * left.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{

	void Awake ()
	{
		Application.targetFrameRate = 30;
	}

	private float deltaTime = 0.0f;

	void Update ()
	{
		// Each frame pulls the average 10% toward the latest frame: an average of 0.020 and a
		// 0.040 frame give 0.022.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	void OnGUI ()
	{
		int w = Screen.width, h = Screen.height;
		
		GUIStyle style = new GUIStyle ();
		
		Rect rect = new Rect (0, 0, w, h * 2 / 30);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 2 / 30;
		style.normal.textColor = new Color (0.0f, 0.0f, 0.5f, 1.0f);
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format ("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label (rect, text, style);
	}
}
