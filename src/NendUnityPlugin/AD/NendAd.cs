using System;
using System.Collections.Generic;
using UnityEngine;
using NendUnityPlugin.Common;
using NendUnityPlugin.Layout;

namespace NendUnityPlugin.AD
{
    /// <summary>
    /// Base of the nend ad components. The native side knows each ad by the name of the game object
    /// it sits on, so that name must be unique among nend ads.
    /// </summary>
    public abstract class NendAd : MonoBehaviour
    {
        [Serializable]
        public class NendID
        {
            public string apiKey;
            public int spotID;
        }

        [Serializable]
        public class Account
        {
            public NendID android;
            public NendID iOS;
        }

        [Serializable]
        public class Margin
        {
            public float left;
            public float top;
            public float right;
            public float bottom;
        }

        [Serializable]
        public class Icon
        {
            public int size;
            public bool spaceEnabled;
            public bool titleVisible;
            public string titleColor;
            public Gravity[] gravity;
            public Margin margin;
        }

        public enum BannerSize
        {
            SIZE_320x50,
            SIZE_320x100,
            SIZE_300x100,
            SIZE_300x250,
            SIZE_728x90
        }

        public Account account;
        public bool outputLog = false;
        public Gravity[] gravity;
        public Margin margin = new Margin();

        protected abstract void Create();

        public abstract void Show();

        public abstract void Hide();

        public abstract void Layout(NendAdLayoutBuilder builder);

        /// <summary>
        /// What every nend ad hands to the native side on creation: its name, the Android account,
        /// the gravities joined into one bit mask (none gives 0), the margins and the log flag.
        /// </summary>
        protected Dictionary<string, object> Parameters()
        {
            int mask = 0;
            if (gravity != null)
            {
                foreach (Gravity g in gravity)
                {
                    mask |= (int)g;
                }
            }
            return new Dictionary<string, object> {
                { "gameObject", gameObject.name },
                { "apiKey", account.android.apiKey },
                { "spotID", account.android.spotID },
                { "gravity", mask },
                { "margin", new { margin.left, margin.top, margin.right, margin.bottom } },
                { "outputLog", outputLog }
            };
        }
    }
}
