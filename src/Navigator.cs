/*
 * Provides static scene navigation. LoadScene records the previous and current scene, loads by the
 * enum's name and pushes the scene onto a history stack that Back pops. A key-value dictionary
 * carries parameters into the next scene. Any scene name Unity can't load clears the history and
 * falls back to Mypage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Navigator
{
	private static Scene beforeScene;
	
	public static Scene currentScene;
	
	public static Scene BeforeScene {
		get {
			return beforeScene;
		}
		set {
			beforeScene = value;
		}
	}
	
	static Dictionary<System.Object, System.Object> paramsDict = new Dictionary<System.Object, System.Object> ();
	
	static Stack<Scene> loadedScene = new Stack<Scene>();
		
	static string OPEN_SCENE = "OPEN_SCENE_";
	
	public static void Reset() {
		loadedScene = new Stack<Scene>();
	}
	
	public static void OnLevelWasLoaded() {
	    UserPlayLogService.SaveCache();
		Resources.UnloadUnusedAssets();
	}
	
	public static void LoadScene(Scene scene)
	{
		beforeScene = CurrentScene;
		currentScene = scene;
		// Restores normal time so that a scene left paused doesn't carry its timeScale over.
		Time.timeScale = 1;
		if (Application.CanStreamedLevelBeLoaded(scene.ToString())) {
			Application.LoadLevel(scene.ToString());
			loadedScene.Push(scene);
			FlurryManager.Instance.logEvent(OPEN_SCENE+scene);
			if(GoogleAnalytics.instance) {
			   GoogleAnalytics.instance.LogScreen(OPEN_SCENE+scene);
			}
		} else {
		    Reset();
		    LoadScene(Scene.Mypage);
		}
	}

	/// <summary>
	/// Works like the plain overload, except that it stores parameters before loading and logs only
	/// to Google Analytics.
	/// </summary>
	public static void LoadScene(Scene scene, params object[] parameters)
	{
		beforeScene = CurrentScene;
		currentScene = scene;
		Time.timeScale = 1;
		if (Application.CanStreamedLevelBeLoaded(scene.ToString())) {
			SetParams(parameters);
			Application.LoadLevel(scene.ToString());
			loadedScene.Push(scene);
			if(GoogleAnalytics.instance) {
			   GoogleAnalytics.instance.LogScreen(OPEN_SCENE+scene);
			}
		} else {
		    Reset();
		    LoadScene(Scene.Mypage);
		}
	}
	
	
	public static void SetParams(params object[] parameters) {
		if (parameters.Length < 2)
			return;
		
		if (paramsDict == null)
			paramsDict = new Dictionary<System.Object, System.Object> ();
		
		// Reads the arguments as key, value pairs: ("a", 1, "b") stores a→1 and ignores the
		// unpaired "b". Pairs with a null side are skipped, and a repeated key takes the latest
		// value.
		for (int i=0; i<parameters.Length-1; i+=2) {
			
			if (parameters [i] != null && parameters [i + 1] != null) {
				if (!paramsDict.ContainsKey (parameters [i]))
					paramsDict.Add (parameters [i], parameters [i + 1]);
				else
					paramsDict [parameters [i]] = parameters [i + 1];
			}
		}
	}
	
	
	
	public static System.Object GetParams(string key, bool remove = false) {
		System.Object value = null;
		
		if (paramsDict.ContainsKey (key)) {
			value = paramsDict [key];
			if (remove) {
				paramsDict.Remove (key);
			}
			
			return value;
		}
		return null;
	}

	public static void Back() {
		if (loadedScene.Count == 0) {
			Reset ();
			LoadScene (Scene.Mypage);
			return;
		}
		// Pops the current scene and reloads the one beneath, popped too as LoadScene pushes it
		// again; an empty stack at either check goes to Mypage.
		loadedScene.Pop();
		if (loadedScene.Count == 0) {
			Reset ();
			LoadScene (Scene.Mypage);
			return;
		}
		Scene scene = loadedScene.Pop();
		LoadScene(scene);
	}

	public static Scene CurrentScene {
		get {
			return currentScene;
		}
	}
	
	public static string CurrentSceneName {
		get {
			return Application.loadedLevelName;
		}
	}
}
