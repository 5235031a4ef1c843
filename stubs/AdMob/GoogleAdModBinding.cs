// Stand-in for the AdMob Unity binding: no ads are fetched; it records calls in SdkRecord.
public class GoogleAdModBinding
{
	public static void InitBanner(string key) { SdkRecord.Add("AdMob", "InitBanner", key); }
	public static void ShowBanner() { SdkRecord.Add("AdMob", "ShowBanner"); }
	public static void HideBanner() { SdkRecord.Add("AdMob", "HideBanner"); }
	public static void InitInterstitial(string key) { SdkRecord.Add("AdMob", "InitInterstitial", key); }
	public static void ShowInterstitial() { SdkRecord.Add("AdMob", "ShowInterstitial"); }
	public static void HideInterstitial() { SdkRecord.Add("AdMob", "HideInterstitial"); }
}
