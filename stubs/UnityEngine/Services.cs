// Stand-in for Unity's engine services (Application, Time, Screen, Input, Debug, PlayerPrefs,
// Resources, QualitySettings, Handheld, GUI/GUILayout): plain code of our own that keeps the
// values the game reads back, with settings and files as DESIGN.md gives them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		public static bool runInBackground;
		public static int targetFrameRate = -1;

		/// <summary>The folder of the setting GAME_DATA_DIR (default: "data" in the current directory).</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string loadedLevelName { get { return PlayerLoop.LoadedScene; } }

		public static bool CanStreamedLevelBeLoaded(string levelName) { return PlayerLoop.HasScene(levelName); }
		public static void LoadLevel(string name) { PlayerLoop.RequestLoad(name); }
		public static void Quit() { PlayerLoop.Quit(); }

		/// <summary>Writes a blank PNG of the screen's size under persistentDataPath, as the device does.</summary>
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new Texture2D(Screen.width, Screen.height).EncodeToPNG());
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1;
		internal static void Advance()
		{
			frameCount++;
			deltaTime = PlayerLoop.FrameTime * timeScale;
			time += deltaTime;
			realtimeSinceStartup += PlayerLoop.FrameTime;
		}
		internal static void Reset() { deltaTime = 0; time = 0; realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; }
		/// <summary>A tween's step (the stand-ins' tweeners): adds this frame's time to elapsed; how far it is (0 to 1) after its delay.</summary>
		internal static float Progress(ref float elapsed, float duration, float delay = 0)
		{
			elapsed += deltaTime;
			return duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
		}
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
		public static int antiAliasing;
	}

	/// <summary>Input: the keys the host presses last one frame; no touches.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static int touchCount { get { return 0; } }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static void PressKey(KeyCode key) { down.Add(key); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Reset() { down.Clear(); }
	}

	public static class Debug
	{
		/// <summary>Set false to keep the game's log off the console (tests).</summary>
		public static bool enabled = Environment.GetEnvironmentVariable("GAME_LOG") != "0";
		static void Write(string kind, object message) { if (enabled) Console.Error.WriteLine(kind + message); }
		public static void Log(object message) { Write("", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception e) { Write("Exception: ", e); }
	}

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}

	/// <summary>PlayerPrefs kept in a file under Application.persistentDataPath (read once, again after PlayerLoop.Reset), written on Save and on quit.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				string path = FilePath;
				if (File.Exists(path))
					foreach (var p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
						values[p.Name] = p.Value[0].GetString() == "i" ? p.Value[1].GetInt32() : (object)p.Value[1].GetString();
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void Save()
		{
			var data = Values.ToDictionary(p => p.Key, p => new object[] { p.Value is int ? "i" : "s", p.Value });
			File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
		}
		internal static void Reset() { values = null; }
	}

	/// <summary>
	/// Resources: what the host registered for a path, else a blank placeholder named after the
	/// path's last part (GameObject, Sprite, AudioClip or Texture2D by the type asked for).
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Func<Object>> registered = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>Registers a prefab or asset; the builder runs once, building an asset outside the scene.</summary>
		public static void Register(string path, Func<Object> build) { registered[path] = build; }

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance == typeof(Object) ? typeof(GameObject) : systemTypeInstance;
			string key = type.Name + ":" + path;
			if (loaded.TryGetValue(key, out Object cached) && cached) return cached;
			Object asset;
			PlayerLoop.buildingAssets++;
			try
			{
				if (registered.TryGetValue(path, out var build)) asset = build();
				else asset = Blank(type, path.Split('/').Last());
			}
			finally { PlayerLoop.buildingAssets--; }
			if (asset is GameObject g)
				foreach (var c in g.GetComponentsInChildren<Component>(true)) if (!(c is Transform)) PlayerLoop.FillFields(c, false, 0);
			loaded[key] = asset;
			return asset;
		}

		internal static Object Blank(Type type, string name)
		{
			if (type == typeof(GameObject)) return new GameObject(name) { isPlaceholder = true };
			if (type == typeof(Sprite)) return new Sprite { name = name };
			if (type == typeof(AudioClip)) return new AudioClip { name = name };
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(4, 4) { name = name };
			return null;
		}

		/// <summary>The assets registered directly in that folder, as the type asked for.</summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string folder = path.TrimEnd('/') + "/";
			var found = registered.Keys.Where(k => k.StartsWith(folder) && k.IndexOf('/', folder.Length) < 0).ToList()
				.Select(k => Load(k, systemTypeInstance)).Where(o => systemTypeInstance.IsInstanceOfType(o)).ToList();
			return Object.ArrayOf(systemTypeInstance, found);
		}
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		internal static void Reset() { loaded.Clear(); }
	}

	public class GUIStyleState { public Color textColor; }
	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary>
	/// OnGUI controls: a button returns true once when the host presses its label; a text field
	/// returns the next text the host typed; the labels drawn each frame are kept for the screen.
	/// </summary>
	public static class GUI
	{
		static readonly HashSet<string> pressed = new HashSet<string>();
		static readonly Queue<string> typed = new Queue<string>();
		static bool pressing;
		public static readonly List<string> Labels = new List<string>();
		public static readonly List<string> Buttons = new List<string>();
		static readonly List<string> drawingLabels = new List<string>(), drawingButtons = new List<string>();

		public static void Press(string label) { pressed.Add(label); }
		public static void Type(string text) { typed.Enqueue(text); }
		internal static void BeginFrame() { pressing = pressed.Count > 0; drawingLabels.Clear(); drawingButtons.Clear(); }
		internal static void EndFrame()
		{
			if (pressing) pressed.Clear();
			Labels.Clear(); Labels.AddRange(drawingLabels);
			Buttons.Clear(); Buttons.AddRange(drawingButtons);
		}
		internal static void Reset() { pressed.Clear(); typed.Clear(); Labels.Clear(); Buttons.Clear(); }

		public static bool Button(Rect position, string text) { drawingButtons.Add(text); return pressed.Remove(text); }
		public static void Label(Rect position, string text) { drawingLabels.Add(text); }
		public static void Label(Rect position, string text, GUIStyle style) { drawingLabels.Add(text); }
		public static string TextField(Rect position, string text) { return typed.Count > 0 ? typed.Dequeue() : text; }
	}

	public static class GUILayout
	{
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
	}
}
