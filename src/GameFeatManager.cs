/*
 * Starts the GameFeat Android SDK with the current activity, and starts it again on every resume
 * with the last flag false instead of true. LoadGameFeat opens the GameFeat controller. The
 * callbacks only log, except that a finished popup quits the app.
 */
using UnityEngine;

public class GameFeatManager : MonoBehaviour
{
    public string mediaID;
    public bool userIcon;
    public bool userPopup;
    public bool userCustom;
    private AndroidJavaClass plugin;
	private AndroidJavaClass unityPlayer;
	private AndroidJavaObject activity;

    void Awake ()
    {
	}

	void Start () {
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		plugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		// The flags after the activity are passed as given; the resume call differs only in the
		// last one.
		plugin.CallStatic("activateGF", activity, false, true, true);

	}

	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
		} else {
			// The activity and plugin handles are fetched again here instead of reusing those from
			// Start.
			unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			plugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
			plugin.CallStatic("activateGF", activity, false, true, false);

		}
	}
	
    void didShowGameFeat(string msg)
    {
        Logger.d("didShowGameFeat -> " + msg);   
    }

    void didCloseGameFeat(string msg)
    {
        Logger.d("didCloseGameFeat -> " + msg);
    }

    void failGameFeatPopupData(string msg)
    {
        Logger.d("failGameFeatPopupData -> " + msg);
    }

    void didShowGameFeatPopup(string msg)
    {
        Logger.d("didShowGameFeatPopup -> " + msg);
    }

    void didCloseGameFeatPopup(string msg)
    {
        Logger.d("didCloseGameFeatPopup -> " + msg);
    }

    void didFinishGameFeatPopup(string msg)
    {
        // Ends the application when the popup reports it has finished.
        Application.Quit();
    }

    public void LoadGameFeat()
    {
		// Builds a new controller object on each call and shows it on the current activity.
		AndroidJavaObject appController = new AndroidJavaObject("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		appController.Call("show",activity);
    }

    public void LoadGameFeatPopup()
    {
    }

    public void LoadFullScene()
    {
    }
}
