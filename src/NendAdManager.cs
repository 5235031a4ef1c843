/*
 * Finds the Nend banner component on the NendAdBanner object and attaches a callback that marks
 * the banner as loaded. Each show keeps the banner up for five seconds. A failed banner load makes
 * the callback resume the banner. The interstitial callback class only logs load status, clicks
 * and show results.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NendAdManager : MonoBehaviour
{
    private const string bannerGameObject = "NendAdBanner";
    private const string iconGameObject = "NendAdIcon";
    private NendAdBannerCallbackImpl bannerCallback;
    private NendAdBanner banner;
	/// <summary>
	/// Set true by OnFinishLoadBanner or OnReceiveBannerAd; only the IsFinsishLoadBanner setter can
	/// set it back.
	/// </summary>
	private bool isLoadedBanner;

    private class NendAdInterstitialCallBackImpl : NendAdInterstitialCallback
    {
        private NendAdManager adManager;
        
        public NendAdInterstitialCallBackImpl(NendAdManager adManager)
        {
            this.adManager = adManager;
        }

        public void OnFinishLoadInterstitialAd(NendAdInterstitialStatusCode statusCode)
        {
            // Status codes not listed here are ignored.
            switch (statusCode)
            {
                case NendAdInterstitialStatusCode.SUCCESS:
                    Logger.d(">> OnFinishLoadInterstitialAd: SUCCESS");
                    break;

                case NendAdInterstitialStatusCode.INVALID_RESPONSE_TYPE:
                    Logger.d(">> OnFinishLoadInterstitialAd: INVALID_RESPONSE_TYPE");
                    break;

                case NendAdInterstitialStatusCode.FAILED_AD_REQUEST:
                    Logger.d(">> OnFinishLoadInterstitialAd: FAILED_AD_REQUEST");
                    break;

                case NendAdInterstitialStatusCode.FAILED_AD_DOWNLOAD:
                    Logger.d(">> OnFinishLoadInterstitialAd: FAILED_AD_DOWNLOAD");
                    break;
            }
        }

        public void OnClickInterstitialAd(NendAdInterstitialClickType clickType)
        {
            Logger.d(">> NendAdInterstitialClickType : " + clickType.ToString());
		}

        public void OnShowInterstitialAd(NendAdInterstitialShowResult showResult)
        {
            Logger.d(">> NendAdInterstitialShowResult: " + showResult.ToString());
        }
    }

    // - For Banner
    private class NendAdBannerCallbackImpl : NendAdBannerCallback
    {
        private NendAdManager nendAdManager;

        public NendAdBannerCallbackImpl (NendAdManager nendManager)
        {
            nendAdManager = nendManager;
        }

        public void OnFinishLoadBanner()
        {
            Logger.d("NendAdBanner -> OnFinishLoadBanner()");
			nendAdManager.isLoadedBanner = true;
        }

        public void OnClickBannerAd()
        {
            Logger.d("NendAdBanner -> OnClickBannerAd()");
        }

        public void OnReceiveBannerAd()
        {
            Logger.d("NendAdBanner -> OnReceiveBannerAd()");
			nendAdManager.isLoadedBanner = true;
        }

        public void OnFailToReceiveBannerAd(NendErrorCode errorCode, string message)
        {
            Logger.d("NendAdBanner -> OnFailToReceiveBannerAd() -> MSG: " + message);
			// Reaches the banner through its owning manager to resume it after a failed load.
			nendAdManager.GetBanner().Resume ();
        }

        public void OnDismissScreen()
        {
            Logger.d("NendAdBanner -> OnDismissScreen()");
        }
    }

    void Awake()
    {
        this.bannerCallback = new NendAdBannerCallbackImpl(this);
        // If this returns null, setting Callback on the next line throws a NullReferenceException.
        this.banner = NendUtils.GetBannerComponent(bannerGameObject);
        banner.Callback = this.bannerCallback;
    }

    /// <summary>
    /// Exposes isLoadedBanner; the setter lets callers clear it before a new load.
    /// </summary>
    public bool IsFinsishLoadBanner
    {
		get {
			return this.isLoadedBanner;
		}
		set {
			this.isLoadedBanner = value;
		}
    }

    public NendAdBanner GetBanner()
    {
        return this.banner;
    }

    /// <summary>
    /// Shows the banner and at once starts the five-second timer that hides it again.
    /// </summary>
    public void ShowAd()
    {
        Logger.d ("[NEND banner] SHOW : " + this.banner);
        this.banner.Show();
        HideAd();
    }

    public void HideAd()
	{
		// Each call restarts the timer: ShowAd at 0 s and again at 3 s hides the banner at 8 s.
		StopCoroutine ("Hide");
		StartCoroutine ("Hide");
	}

	public IEnumerator Hide()
	{
		// WaitForSeconds uses scaled time, so a Time.timeScale of zero keeps the banner on screen.
		yield return new WaitForSeconds (5.0f);
		Logger.d ("[NEND banner] HIDE : " + this.banner);
		this.banner.Hide ();
	}
}
