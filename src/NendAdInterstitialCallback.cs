/// <summary>
/// Receiver for nend interstitial ad events: the load status, the kind of click, and the show
/// result.
/// </summary>
public interface NendAdInterstitialCallback
{
    void OnFinishLoadInterstitialAd(NendAdInterstitialStatusCode statusCode);
    void OnClickInterstitialAd(NendAdInterstitialClickType clickType);
    void OnShowInterstitialAd(NendAdInterstitialShowResult showResult);
}
