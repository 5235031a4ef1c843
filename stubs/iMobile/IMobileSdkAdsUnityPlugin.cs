// Stand-in for the i-mobile ads Unity plug-in: no ads are fetched. It records calls in SdkRecord,
// hands out ad view ids, and tells the observers the game added that a shown spot is ready.
using System.Collections.Generic;
using UnityEngine;

public class IMobileSdkAdsUnityPlugin
{
	public enum AdType { }
	public enum AdAlignPosition { }
	public enum AdValignPosition { }

	static readonly List<string> Observers = new List<string>();
	static int lastAdViewId;

	public static void registerFullScreen(string publisherId, string mediaId, string spotId) { SdkRecord.Add("IMobile", "registerFullScreen", publisherId, mediaId, spotId); }
	public static void addObserver(string gameObjectName) { Observers.Add(gameObjectName); SdkRecord.Add("IMobile", "addObserver", gameObjectName); }
	public static void stop(string spotId) { SdkRecord.Add("IMobile", "stop", spotId); }
	public static void setVisibility(int adViewId, bool visible) { SdkRecord.Add("IMobile", "setVisibility", adViewId, visible); }

	public static void show(string spotId)
	{
		SdkRecord.Add("IMobile", "show", spotId);
		foreach (string o in Observers) {
			GameObject go = GameObject.Find(o);
			if (go != null) go.SendMessage("imobileSdkAdsSpotDidReady", spotId, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static int show(string spotId, AdType type, AdAlignPosition alignPosition, AdValignPosition valignPosition)
	{
		show(spotId);
		return ++lastAdViewId;
	}
}
