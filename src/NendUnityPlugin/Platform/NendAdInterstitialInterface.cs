/*
 * Platform contract for interstitials: load with an API key, spot id and log flag, then show,
 * finish-show or dismiss.
 */
namespace NendUnityPlugin.Platform
{
    internal interface NendAdInterstitialInterface
    {
        void LoadInterstitialAd(string apiKey, string spotId, bool isOutputLog);

        void ShowInterstitialAd(string spotId);

        void ShowFinishInterstitialAd(string spotId);

        void DismissInterstitialAd();
    }
}
