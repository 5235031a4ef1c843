/// <summary>
/// Load outcomes for a nend interstitial: success, or one of three failure kinds.
/// </summary>
public enum NendAdInterstitialStatusCode
{
    SUCCESS,
    INVALID_RESPONSE_TYPE,
    FAILED_AD_REQUEST,
    FAILED_AD_DOWNLOAD
}
