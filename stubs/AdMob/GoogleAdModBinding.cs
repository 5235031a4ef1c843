// Stand-in for the AdMob Unity binding: no ads are fetched; it keeps whether the banner and the
// interstitial are shown and records calls in SdkRecord.
public class GoogleAdModBinding
{
	public static bool BannerShown, InterstitialShown;

	public static void InitBanner(string key) { SdkRecord.Add("AdMob", "InitBanner", key); }
	public static void ShowBanner() { BannerShown = true; SdkRecord.Add("AdMob", "ShowBanner"); }
	public static void HideBanner() { BannerShown = false; SdkRecord.Add("AdMob", "HideBanner"); }
	public static void InitInterstitial(string key) { SdkRecord.Add("AdMob", "InitInterstitial", key); }
	public static void ShowInterstitial() { InterstitialShown = true; SdkRecord.Add("AdMob", "ShowInterstitial"); }
	public static void HideInterstitial() { InterstitialShown = false; SdkRecord.Add("AdMob", "HideInterstitial"); }
}
