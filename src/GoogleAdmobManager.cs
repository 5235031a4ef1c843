/*
 * Wraps GoogleAdModBinding: the banner is set up with bannerKey in Awake and shown in Start when
 * IsShowBanner is set, while an interstitial is set up and shown on demand.
 */
using UnityEngine;

public class GoogleAdmobManager : MonoBehaviour
{

	public string bannerKey;
	public string interstitialKey;
	public bool IsShowBanner;
	public bool IsShowInterstitial;

	void Awake()
	{
		// Awake runs before Start, so the banner is always initialised before Start can show it.
		GoogleAdModBinding.InitBanner (this.bannerKey);
	}

	// Use this for initialization
	void Start ()
	{
        if (IsShowBanner)
        {
			this.ShowBanner ();
        }
	}

	public void ShowBanner()
	{
        GoogleAdModBinding.ShowBanner ();		
	}

	public void HideBanner()
	{
		GoogleAdModBinding.HideBanner ();
	}

	public void ShowInterstitial()
	{
        // The interstitial is initialised with interstitialKey on every call, right before it is
        // shown.
        GoogleAdModBinding.InitInterstitial (this.interstitialKey);
		GoogleAdModBinding.ShowInterstitial ();
	}

	public void HideInterstitial()
	{
		GoogleAdModBinding.HideInterstitial ();
	}

	void GoogleAdmobDidReceiveAd (string msg)
    {
        Logger.d ("[GAD] -> GoogleAdmobDidReceiveAd");
    }
    void GoogleAdmobdidFailToReceiveAd (string msg)
    {
        Logger.d ("[GAD] -> GoogleAdmobdidFailToReceiveAd -> withError: " + msg);   
    }
    void GoogleAdmobDidReceiveAdInterstitial (string msg)
    {
        Logger.d ("[GAD] -> GoogleAdmobDidReceiveAdInterstitial");
    }
    void GoogleAdmobdidFailToReceiveAdInterstitial (string msg)
    {
        Logger.d ("[GAD] -> GoogleAdmobdidFailToReceiveAdInterstitial -> withError: " + msg);
    }
}
