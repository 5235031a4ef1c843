/*
 * Drives i-mobile ads through IMobileSdkAdsUnityPlugin, using fixed spot ids for banner,
 * interstitial and icon ads, and logs the plugin's spot events. When a spot reports ready, a
 * coroutine waits five seconds and then hides the ad whose id is in IdAd.
 */
using UnityEngine;
using System.Collections;

public class iMobileManager : MonoBehaviour
{
    /// <summary>
    /// This class only reads IdAd when hiding, so the caller must assign it.
    /// </summary>
    public int IdAd;
    private bool IsShowInterstitial;

    public void ShowAD()
    {
        IMobileSdkAdsUnityPlugin.show("YOUR_BANNER_SPOT_ID");
    }

    public void StopAD()
    {
        IMobileSdkAdsUnityPlugin.stop("YOUR_BANNER_SPOT_ID");
    }

    /// <summary>
    /// Unlike ShowAD, this passes the ad type and the horizontal and vertical alignment, and it
    /// returns the int given back by the plugin's show.
    /// </summary>
    public int ShowADBanner(IMobileSdkAdsUnityPlugin.AdType type, IMobileSdkAdsUnityPlugin.AdAlignPosition alignPos, IMobileSdkAdsUnityPlugin.AdValignPosition vAlignPos)
    {
        return IMobileSdkAdsUnityPlugin.show("YOUR_BANNER_SPOT_ID", type, alignPos, vAlignPos);
    }

    public void ShowADInterstitial()
    {
        IMobileSdkAdsUnityPlugin.show("YOUR_INTERSTITIAL_SPOT_ID");
    }

    public void ShowIcons()
    {
        IMobileSdkAdsUnityPlugin.show("YOUR_ICON_SPOT_ID");
    }

    public void VisiableAD(int AdId, bool isVisibility)
    {
        IMobileSdkAdsUnityPlugin.setVisibility(AdId, isVisibility);
    }

    public IEnumerator HideAd()
    {
        // IdAd is read after the wait rather than when the coroutine starts, so changing it during
        // those five seconds changes which ad is hidden.
        yield return new WaitForSeconds(5);
        VisiableAD(IdAd, false);
    }
    public void imobileSdkAdsSpotDidReady(string msg)
    {
        Logger.d("imobileSdkAdsSpotDidReady -> " + msg);
        // Each ready event starts its own coroutine, so two ready events lead to two hide calls,
        // each about five seconds after its event.
        StartCoroutine(HideAd());
    }

    public void imobileSdkAdsSpotDidFail(string msg)
    {
        Logger.d("imobileSdkAdsSpotDidFail -> " + msg);
    }

    public void imobileSdkAdsSpotIsNotReady(string msg)
    {
        Logger.d("imobileSdkAdsSpotIsNotReady -> " + msg);
    }

    public void imobileSdkAdsSpotDidClick(string msg)
    {
        Logger.d("imobileSdkAdsSpotDidClick -> " + msg);
    }

    public void imobileSdkAdsSpotDidClose(string msg)
    {
        Logger.d("imobileSdkAdsSpotDidClose -> " + msg);
    }

}
