using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Captures the screen once into the static akkoBG texture and shows it through a persistent prefab
/// instance. Capture creates that instance and runs the callback after the frame is read; while the
/// instance exists, later calls run the callback at once. Clear removes the instance so the next
/// Capture shoots again, but it leaves akkoBG, which the next capture replaces or DestroyBG frees.
/// </summary>
public class ScreenShot : MonoBehaviour {

	#region Public/Private property
	public UITexture texture;
	public Camera cam;
	private static ScreenShot curScreenShot = null;

	public static Texture2D akkoBG;
	#endregion
	
	public static void Capture(System.Action callback)
	{
		if (curScreenShot == null)
		{
			var prefab = ScreenShot.LoadPrefab("Prefabs/ScreenShot");
			curScreenShot = ((GameObject)GameObject.Instantiate(prefab)).GetComponent<ScreenShot>();
			DontDestroyOnLoad(curScreenShot.gameObject);
			curScreenShot.StartCoroutine(curScreenShot.TakeScreenShot(callback));
		}
		else
		{
			callback();
		}
	}
	
	public static void Clear()
	{
		if (curScreenShot != null)
		{
			GameObject.Destroy(curScreenShot.gameObject);
			curScreenShot = null;
		}
	}

	IEnumerator TakeScreenShot(System.Action callback)
	{
		// Waiting for the end of the frame lets rendering finish before ReadPixels copies the
		// screen.
		yield return new WaitForEndOfFrame();
		ScreenShot.TakeScreenShot();
		if (akkoBG != null)
		{
			texture.mainTexture = akkoBG;
			texture.MakePixelPerfect();
			cam.enabled = true;
		}
		if (callback != null)
		{
			callback();
		}
	}
	
	public static GameObject LoadPrefab(string path)
	{
		try
		{
			var prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
			return prefab;
		}catch (System.Exception e){
			UnityEngine.Debug.Log("Cannot load prefab " + path + "with error " + e.Message);
			return null;
		}
	}
	

	public static void TakeScreenShot()
	{	
		if(akkoBG != null)
		{
			GameObject.Destroy(akkoBG);
		}
		akkoBG = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		akkoBG.ReadPixels(new Rect(0, 0 , Screen.width, Screen.height), 0, 0);
		akkoBG.Apply();
	}
	
	public static void DestroyBG()
	{
		GameObject.Destroy(akkoBG);
	}
}
