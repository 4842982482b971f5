/*
 * Declares the listener contracts for interstitial ads, along with the enums their events carry:
 * the load status, the click type and the show result.
 */
namespace NendUnityPlugin.Callback
{
    public interface NendAdInterstitialCallback
    {
        void OnFinishLoadInterstitialAd(NendAdInterstitialStatusCode statusCode);

        void OnClickInterstitialAd(NendAdInterstitialClickType clickType);

        void OnShowInterstitialAd(NendAdInterstitialShowResult showResult);
    }

    /// <summary>
    /// Extends the base listener with overloads that also pass the spot id, so one listener can
    /// tell several interstitial spots apart.
    /// </summary>
    public interface NendAdInterstitialCallbackWithSpot : NendAdInterstitialCallback
    {
        void OnFinishLoadInterstitialAd(NendAdInterstitialStatusCode statusCode, string spotId);

        void OnClickInterstitialAd(NendAdInterstitialClickType clickType, string spotId);

        void OnShowInterstitialAd(NendAdInterstitialShowResult showResult, string spotId);
    }

    public enum NendAdInterstitialClickType
    {
        DOWNLOAD,
        CLOSE,
        EXIT
    }

    public enum NendAdInterstitialShowResult
    {
        AD_SHOW_SUCCESS,
        AD_LOAD_INCOMPLETE,
        AD_REQUEST_INCOMPLETE,
        AD_DOWNLOAD_INCOMPLETE,
        AD_FREQUENCY_NOT_RECHABLE,
        AD_SHOW_ALREADY
    }

    public enum NendAdInterstitialStatusCode
    {
        SUCCESS,
        INVALID_RESPONSE_TYPE,
        FAILED_AD_REQUEST,
        FAILED_AD_DOWNLOAD
    }
}
