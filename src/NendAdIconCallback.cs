/// <summary>
/// Receiver for nend icon ad events: load finished, click, receipt and failure.
/// </summary>
public interface NendAdIconCallback
{
    void OnFinishLoadIcon();

    void OnClickIconAd();

    void OnReceiveIconAd();

    void OnFailToReceiveIconAd(NendErrorCode errorCode, string message);
}
