/// <summary>
/// Kinds of click a nend interstitial reports: download, close or exit.
/// </summary>
public enum NendAdInterstitialClickType
{
    DOWNLOAD,
    CLOSE,
    EXIT
}
