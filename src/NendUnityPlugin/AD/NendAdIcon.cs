using System.Linq;
using System.Text.Json;
using NendUnityPlugin.Common;
using NendUnityPlugin.Layout;
using NendUnityPlugin.Platform;

namespace NendUnityPlugin.AD
{
    /// <summary>
    /// A row of nend icon ads. Create hands the Android account, orientation, gravity, margins and
    /// each icon's settings to the native side; the other calls reach the icons by this game
    /// object's name.
    /// </summary>
    public class NendAdIcon : NendAd
    {
        public Orientation orientation = Orientation.HORIZONTAL;
        public Icon[] icon = new Icon[0];

        private NendAdIconInterface _interface = new Platform.Android.AndroidIconInterface();

        protected override void Create()
        {
            var parameters = Parameters();
            parameters["orientation"] = orientation.ToString();
            parameters["icons"] = icon.Select(i => new { i.size, i.spaceEnabled, i.titleVisible, i.titleColor }).ToArray();
            _interface.TryCreateIcons(JsonSerializer.Serialize(parameters));
        }

        public override void Show()
        {
            _interface.ShowIcons(gameObject.name);
        }

        public override void Hide()
        {
            _interface.HideIcons(gameObject.name);
        }

        public override void Layout(NendAdLayoutBuilder builder)
        {
            _interface.LayoutIcons(gameObject.name, builder.Build());
        }
    }
}
