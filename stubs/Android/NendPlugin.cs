// Stand-in for nend's native Android ad SDK (Java class net.nend.unity.plugin.NendPlugin): banners
// and icon rows kept by game-object name with their parameters, layout and visibility, and
// interstitials loaded per spot. It prints what the device would show.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Android
{
    public static class NendPlugin
    {
        public class Ad
        {
            public string kind, parameters, layout;
            public bool visible = true, paused;
        }

        public static readonly Dictionary<string, Ad> ads = new Dictionary<string, Ad>();
        public static readonly HashSet<string> loadedSpots = new HashSet<string>();
        public static string shownInterstitial;

        static void Create(string kind, string paramString)
        {
            string name = JsonDocument.Parse(paramString).RootElement.GetProperty("gameObject").GetString();
            if (ads.ContainsKey(name))
            {
                Console.WriteLine("[device] nend " + kind + " " + name + " exists already");
                return;
            }
            ads[name] = new Ad { kind = kind, parameters = paramString };
            Console.WriteLine("[device] nend " + kind + " " + name + " created: " + paramString);
        }

        static Ad Get(string kind, string name, string action)
        {
            if (ads.TryGetValue(name, out var ad) && ad.kind == kind) return ad;
            Console.WriteLine("[device] nend " + kind + " " + name + " not found, " + action + " refused");
            return null;
        }

        static void SetVisible(string kind, string name, bool visible)
        {
            var ad = Get(kind, name, visible ? "show" : "hide");
            if (ad == null) return;
            ad.visible = visible;
            Console.WriteLine("[device] nend " + kind + " " + name + (visible ? " shown" : " hidden"));
        }

        static void Pause(string kind, string name, bool paused)
        {
            var ad = Get(kind, name, paused ? "pause" : "resume");
            if (ad != null) ad.paused = paused;
        }

        static void Destroy(string kind, string name)
        {
            if (Get(kind, name, "destroy") != null) ads.Remove(name);
        }

        static void Layout(string kind, string name, string paramString)
        {
            var ad = Get(kind, name, "layout");
            if (ad == null) return;
            ad.layout = paramString;
            Console.WriteLine("[device] nend " + kind + " " + name + " laid out: " + paramString);
        }

        public static void TryCreateBanner(string paramString) { Create("banner", paramString); }
        public static void ShowBanner(string gameObject) { SetVisible("banner", gameObject, true); }
        public static void HideBanner(string gameObject) { SetVisible("banner", gameObject, false); }
        public static void ResumeBanner(string gameObject) { Pause("banner", gameObject, false); }
        public static void PauseBanner(string gameObject) { Pause("banner", gameObject, true); }
        public static void DestroyBanner(string gameObject) { Destroy("banner", gameObject); }
        public static void LayoutBanner(string gameObject, string paramString) { Layout("banner", gameObject, paramString); }

        public static void TryCreateIcons(string paramString) { Create("icons", paramString); }
        public static void ShowIcons(string gameObject) { SetVisible("icons", gameObject, true); }
        public static void HideIcons(string gameObject) { SetVisible("icons", gameObject, false); }
        public static void ResumeIcons(string gameObject) { Pause("icons", gameObject, false); }
        public static void PauseIcons(string gameObject) { Pause("icons", gameObject, true); }
        public static void DestroyIcons(string gameObject) { Destroy("icons", gameObject); }
        public static void LayoutIcons(string gameObject, string paramString) { Layout("icons", gameObject, paramString); }

        /// <summary>
        /// The API key and the log flag are ignored and nothing is fetched, so any key marks the
        /// spot as loaded at once. The nend SDK uses the key together with the spot ID to request
        /// the ad.
        /// </summary>
        public static void LoadInterstitialAd(string apiKey, string spotId, bool isOutputLog)
        {
            loadedSpots.Add(spotId);
            Console.WriteLine("[device] nend interstitial loaded for spot " + spotId);
        }

        /// <summary>Only a spot that was loaded can be shown.</summary>
        public static void ShowInterstitialAd(string spotId)
        {
            if (spotId == null || !loadedSpots.Contains(spotId))
            {
                Console.WriteLine("[device] nend interstitial for spot " + (spotId ?? "(none)") + " not loaded, show refused");
                return;
            }
            shownInterstitial = spotId;
            Console.WriteLine("[device] nend interstitial shown for spot " + spotId);
        }

        public static void ShowFinishInterstitialAd(string spotId)
        {
            ShowInterstitialAd(spotId);
        }

        public static void DismissInterstitialAd()
        {
            shownInterstitial = null;
        }

        /// <summary>One line for each nend banner or icon row a player sees now (an interstitial is
        /// taken as closed by the player as soon as it was shown).</summary>
        public static IEnumerable<string> Describe()
        {
            foreach (var pair in ads.Where(a => a.Value.visible))
                yield return "nend " + pair.Value.kind + " " + pair.Key + " " + (pair.Value.layout ?? pair.Value.parameters);
        }

        public static void Reset()
        {
            ads.Clear();
            loadedSpots.Clear();
            shownInterstitial = null;
        }
    }
}
