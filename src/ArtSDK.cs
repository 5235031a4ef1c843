using UnityEngine;
using System.Runtime.InteropServices;


public class ArtSDK{
	public const int MAU = 1238;
	public const int DAU = 1237;
	
	public const int COIN_100 = 1239;
	public const int COIN_300 = 1240;
	public const int COIN_500 = 1241;
	public const int COIN_1000 = 1242;
	
	public const int TUT_1_START = 1243;
	public const int TUT_1_END = 1244;
	public const int TUT_2_START = 1245;
	public const int TUT_2_END = 1246;

	public const int BATTLE_START = 1247;
	public const int BATTLE_VICTORY = 1248;
	public const int BATTLE_DEFEATED = 1249;
	public const int BOSS_BATTLE_START = 1250;
	public const int BOSS_BATTLE_VICTORY = 1251;
	public const int BOSS_BATTLE_DEFEATED = 1252;
	
	private const string LOG ="log_art_key";
	
	[DllImport ("__Internal")]
	private static extern void sendConversionWithStartPage(string url);
	
	[DllImport ("__Internal")]
	private static extern void artLtvInit();
	
	[DllImport ("__Internal")]
	private static extern void sendLtv(int cvpointId);
	
	[DllImport ("__Internal")]
	private static extern void setPrice(string price);


	public static bool active = false;

	public static void StartArtSDK()
	{
		ArtSDK.active = true;
		#if UNITY_IPHONE || UNITY_TVOS
		string url = "https://stats.artsystem.jp/conv-p3-h/?p=YOUR_ART_CONVERSION_KEY";
		
		Debug.Log("url = " + url);
		sendConversionWithStartPage(url);
		
		#endif
		
		#if UNITY_ANDROID
		Debug.Log("start SDK");
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
		AndroidJavaObject artObj = new AndroidJavaObject("jp.ART.android.ArtAdManager",context);
		artObj = new AndroidJavaObject("jp.ART.android.ArtAdManager",context);
		artObj.Call ("sendConversion");
		
		#endif
	}

	public static void LtvInit()
	{
		ArtSDK.active = true;
		#if UNITY_IPHONE || UNITY_TVOS
		artLtvInit();
		#endif

		#if UNITY_ANDROID
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
		AndroidJavaObject artObj = new AndroidJavaObject("jp.ART.android.ArtAdManager",context);
		artObj = new AndroidJavaObject("jp.ART.android.ArtAdManager",context);
		
		AndroidJavaObject artlt = new AndroidJavaObject("jp.ART.android.ArtLtvManager",artObj);
		#endif
	}

	public static void SendLtv(int id)
	{
		if(id == BATTLE_START || id == BATTLE_VICTORY || id == BATTLE_DEFEATED || id == BOSS_BATTLE_START || id == BOSS_BATTLE_VICTORY || id == BOSS_BATTLE_DEFEATED)
		{
			Logger.d (" >>>>>>>> LOG BEFORE: " + isLogBefore(id));
			if(SingletonMono<GameConfig>.Instance.Get("tutorial") == "on" || isLogBefore (id))
			{
				return;
			}
		}
		Logger.d ("[ART] Send ID: " + id);
		saveLogForKey (id);

		if (active) {
			Logger.d("Art Ltv: " + id.ToString ());
			#if UNITY_IPHONE || UNITY_TVOS
			sendLtv(id);
			#endif
			
			#if UNITY_ANDROID
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaObject artObj = new AndroidJavaObject("jp.ART.android.ArtAdManager",context);
			artObj = new AndroidJavaObject("jp.ART.android.ArtAdManager",context);
			
			AndroidJavaObject artlt = new AndroidJavaObject("jp.ART.android.ArtLtvManager",artObj);
			artlt.Call ("sendLtvConversion",id);
			#endif
		}
	}
	
	private static void SetPrice(string price)
	{
		if (active) {
			Logger.d ("ART log coin " + price);
			#if UNITY_IPHONE || UNITY_TVOS
			setPrice(price);
			#endif
			
			#if UNITY_ANDROID
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaObject artObj = new AndroidJavaObject("jp.ART.android.ArtAdManager",context);
			artObj = new AndroidJavaObject("jp.ART.android.ArtAdManager",context);
			AndroidJavaObject artlt = new AndroidJavaObject("jp.ART.android.ArtLtvManager",artObj);
			object priceParam;
			try {
				priceParam = int.Parse(price);
			} catch (System.Exception) {
				priceParam = price;
			}
			artlt.Call ("addParam","_price",priceParam);
			#endif
		}
	}
	
	
	private static void SendLtv(int price, int id)
	{
		if (active) {
			#if UNITY_IPHONE || UNITY_TVOS
			setPrice(price.ToString());
			sendLtv(id);
			#endif
			
			#if UNITY_ANDROID
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaObject artObj = new AndroidJavaObject("jp.ART.android.ArtAdManager",context);
			artObj = new AndroidJavaObject("jp.ART.android.ArtAdManager",context);
			AndroidJavaObject artlt = new AndroidJavaObject("jp.ART.android.ArtLtvManager",artObj);
			artlt.Call ("addParam","_price",price);
			artlt.Call ("sendLtvConversion",id);
			#endif
		}
	}
	
	
	
	public static void SendLtvCoin(int itemNum)
	{
		int id = COIN_100;
		switch(itemNum)
		{
		case 4:
			id = COIN_100;
			break;
		case 15:
			id = COIN_300;
			break;
		case 35:
			id = COIN_500;
			break;
		case 100:
			id = COIN_1000;
			break;
		}
		SetPrice(itemNum.ToString());
		SendLtv(id);
	}
	
	
	
	
	
	
	public static bool isLogBefore (int id)
	{
		if(PlayerPrefs.HasKey(LOG+id.ToString()))
		{
			return true;
		}
		return false;
	}
	
	public static void saveLogForKey (int id)
	{
		PlayerPrefs.SetInt (LOG+id.ToString(), 1);
	}
}
