/*
 * Opens the AMoAd offer wall through its Android Java plugin; the trigger and popup methods are
 * empty and returnPopup only logs.
 */
using UnityEngine;

public class AppliPromotionManager : MonoBehaviour
{
    public bool isClose;
    public bool onStatusArea;
    public string triggerID;
    public string appKey;
    APUnityPluginSetting paramsWall = new APUnityPluginSetting();
    APUnityPluginSetting paramsTrigger = new APUnityPluginSetting();
    APUnityPluginSetting paramsPopup = new APUnityPluginSetting();

	// Use this for initialization
	void Start ()
	{
	}
	
	public void ShowAppliPromotionWall()
	{
        Logger.d ("ShowAppliPromotionWall -------");
        AndroidJavaClass amoadWall = new AndroidJavaClass("com.amoad.amoadsdk.unity.WallPlugin");
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// Fetches the current Android activity from UnityPlayer for the plugin's showWall call;
		// these JNI calls work only in an Android player.
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        amoadWall.CallStatic("showWall", activity);
	}

    public void PopupDisp(){}

    public void ShowTrigger(){}

    public void HideTrigger(){}

    public void returnPopup(string msg)
    {
        Logger.d ("[AP] -> Popupreturn: "+ msg);
    }
}
