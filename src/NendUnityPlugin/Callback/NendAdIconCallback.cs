/*
 * Listener for icon ad events: load finished, click, receipt, and a failed receipt with an error
 * code and message.
 */
using NendUnityPlugin.Common;

namespace NendUnityPlugin.Callback
{
    public interface NendAdIconCallback
    {
        void OnFinishLoadIcon();

        void OnClickIconAd();

        void OnReceiveIconAd();

        void OnFailToReceiveIconAd(NendErrorCode errorCode, string message);
    }
}
