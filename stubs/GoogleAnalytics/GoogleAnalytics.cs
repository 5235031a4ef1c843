// Stand-in for the Google Analytics Unity plug-in: the live component is `instance` (kept across
// scenes); LogScreen records the screen in SdkRecord; nothing is sent.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	void Awake() { instance = this; DontDestroyOnLoad(gameObject); }

	public void LogScreen(string title) { SdkRecord.Add("GoogleAnalytics", "LogScreen", title); }
}
