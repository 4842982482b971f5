/*
 * Forwards every banner, icon and interstitial call to a static method of the same name on one
 * Java class, passing the arguments unchanged, so the C# and Java names and argument orders must
 * match exactly. Banners and icons are addressed by the game-object name sent in their creation
 * JSON; interstitials are addressed by spot id.
 */
using UnityEngine;

namespace NendUnityPlugin.Platform.Android
{
    /// <summary>
    /// The Android side of the nend ads: each call goes to the native plug-in class of the same
    /// method name.
    /// </summary>
    internal class AndroidNendPlugin
    {
        /// <summary>
        /// Each wrapper instance makes its own handle to this fully qualified Java class.
        /// CallStatic without a type argument calls a void method, so no result or success flag
        /// comes back to C#.
        /// </summary>
        protected AndroidJavaClass plugin = new AndroidJavaClass("net.nend.unity.plugin.NendPlugin");
    }

    internal class AndroidBannerInterface : AndroidNendPlugin, NendAdBannerInterface
    {
        /// <summary>
        /// This is the only banner call that takes the full JSON from NendAdBanner.Create. Every
        /// later banner call passes just the name, which must equal that JSON's "gameObject" value.
        /// </summary>
        public void TryCreateBanner(string paramString) { plugin.CallStatic("TryCreateBanner", paramString); }
        public void ShowBanner(string gameObject) { plugin.CallStatic("ShowBanner", gameObject); }
        public void HideBanner(string gameObject) { plugin.CallStatic("HideBanner", gameObject); }
        public void ResumeBanner(string gameObject) { plugin.CallStatic("ResumeBanner", gameObject); }
        public void PauseBanner(string gameObject) { plugin.CallStatic("PauseBanner", gameObject); }
        public void DestroyBanner(string gameObject) { plugin.CallStatic("DestroyBanner", gameObject); }
        /// <summary>
        /// The second argument is the JSON text from a layout builder's Build.
        /// </summary>
        public void LayoutBanner(string gameObject, string paramString) { plugin.CallStatic("LayoutBanner", gameObject, paramString); }
    }

    internal class AndroidIconInterface : AndroidNendPlugin, NendAdIconInterface
    {
        /// <summary>
        /// The icon calls follow the same pattern as the banner calls, with the JSON from
        /// NendAdIcon.Create.
        /// </summary>
        public void TryCreateIcons(string paramString) { plugin.CallStatic("TryCreateIcons", paramString); }
        public void ShowIcons(string gameObject) { plugin.CallStatic("ShowIcons", gameObject); }
        public void HideIcons(string gameObject) { plugin.CallStatic("HideIcons", gameObject); }
        public void ResumeIcons(string gameObject) { plugin.CallStatic("ResumeIcons", gameObject); }
        public void PauseIcons(string gameObject) { plugin.CallStatic("PauseIcons", gameObject); }
        public void DestroyIcons(string gameObject) { plugin.CallStatic("DestroyIcons", gameObject); }
        public void LayoutIcons(string gameObject, string paramString) { plugin.CallStatic("LayoutIcons", gameObject, paramString); }
    }

    internal class AndroidInterstitialInterface : AndroidNendPlugin, NendAdInterstitialInterface
    {
        /// <summary>
        /// isOutputLog is passed as a boolean argument. The two show calls below get the spot id
        /// that NendAdInterstitial kept from its latest Load.
        /// </summary>
        public void LoadInterstitialAd(string apiKey, string spotId, bool isOutputLog) { plugin.CallStatic("LoadInterstitialAd", apiKey, spotId, isOutputLog); }
        public void ShowInterstitialAd(string spotId) { plugin.CallStatic("ShowInterstitialAd", spotId); }
        public void ShowFinishInterstitialAd(string spotId) { plugin.CallStatic("ShowFinishInterstitialAd", spotId); }
        public void DismissInterstitialAd() { plugin.CallStatic("DismissInterstitialAd"); }
    }
}
