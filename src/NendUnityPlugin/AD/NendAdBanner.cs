using System.Text.Json;
using NendUnityPlugin.Layout;
using NendUnityPlugin.Platform;

namespace NendUnityPlugin.AD
{
    /// <summary>
    /// A nend banner. Create hands the Android account, size, gravity and margins to the native
    /// side; the other calls reach the banner by this game object's name.
    /// </summary>
    public class NendAdBanner : NendAd
    {
        public BannerSize size = BannerSize.SIZE_320x50;

        private NendAdBannerInterface _interface = new Platform.Android.AndroidBannerInterface();

        protected override void Create()
        {
            var parameters = Parameters();
            parameters["size"] = size.ToString();
            _interface.TryCreateBanner(JsonSerializer.Serialize(parameters));
        }

        public override void Show()
        {
            _interface.ShowBanner(gameObject.name);
        }

        public override void Hide()
        {
            _interface.HideBanner(gameObject.name);
        }

        public override void Layout(NendAdLayoutBuilder builder)
        {
            _interface.LayoutBanner(gameObject.name, builder.Build());
        }
    }
}
