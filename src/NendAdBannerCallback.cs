/// <summary>
/// Receiver for nend banner ad events: load finished, click, receipt, failure and dismissal.
/// </summary>
public interface NendAdBannerCallback
{
    void OnFinishLoadBanner();

    void OnClickBannerAd();

    void OnReceiveBannerAd();

    void OnFailToReceiveBannerAd(NendErrorCode errorCode, string message);

    void OnDismissScreen();
}
