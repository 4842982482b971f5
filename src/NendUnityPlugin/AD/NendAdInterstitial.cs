using NendUnityPlugin.Platform;

namespace NendUnityPlugin.AD
{
    /// <summary>
    /// The nend interstitial. Show and Finish take no spot id, so the one given to the latest Load
    /// is used; before any Load they pass none and the native side refuses.
    /// </summary>
    public class NendAdInterstitial
    {
        private static NendAdInterstitial instance;

        public static NendAdInterstitial Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NendAdInterstitial();
                }
                return instance;
            }
        }

        private NendAdInterstitialInterface _interface = new Platform.Android.AndroidInterstitialInterface();
        private string spotId;
        public bool isOutputLog = false;

        public void Load(string apiKey, string spotId)
        {
            this.spotId = spotId;
            _interface.LoadInterstitialAd(apiKey, spotId, isOutputLog);
        }

        public void Show()
        {
            _interface.ShowInterstitialAd(spotId);
        }

        public void Finish()
        {
            _interface.ShowFinishInterstitialAd(spotId);
        }
    }
}
