/*
 * Listener for banner ad events: load finished, click, receipt, a failed receipt with a
 * NendErrorCode and message, and dismissal.
 */
using NendUnityPlugin.Common;

namespace NendUnityPlugin.Callback
{
    public interface NendAdBannerCallback
    {
        void OnFinishLoadBanner();

        void OnClickBannerAd();

        void OnReceiveBannerAd();

        void OnFailToReceiveBannerAd(NendErrorCode errorCode, string message);

        void OnDismissScreen();
    }
}
