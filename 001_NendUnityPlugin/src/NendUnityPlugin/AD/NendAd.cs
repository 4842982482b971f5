using System;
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

        protected abstract void Create();

        public abstract void Show();

        public abstract void Hide();

        public abstract void Layout(NendAdLayoutBuilder builder);

        /// <summary>The gravities joined into one bit mask; none gives 0.</summary>
        protected static int GravityMask(Gravity[] gravities)
        {
            int mask = 0;
            if (gravities != null)
            {
                foreach (Gravity g in gravities)
                {
                    mask |= (int)g;
                }
            }
            return mask;
        }
    }
}
