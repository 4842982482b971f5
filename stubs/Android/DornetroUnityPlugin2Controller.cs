// Stand-in for the Android side of the dornetro Unity plug-in (Java class
// com.dornetro.unity.dornetroUnityPlugin2.dornetroUnityPlugin2Controller): web views, i-mobile ads,
// Google Analytics, metaps, the point server and a few device services, all kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
    public static class DornetroUnityPlugin2Controller
    {
        public class WebView
        {
            public string url;
            public int x, y, width, height;
            public bool transparent, visible;
        }

        public class IconSettings
        {
            public int number, size;
            public bool titleEnable;
            public string titleFontColor, titleShadowColor;
        }

        public class Banner
        {
            public int publisherId, mediaId, spotId;
            public int x, y, width, height;
            public IconSettings icon;
        }

        public static AndroidJavaObject activity;
        public static Dictionary<int, WebView> webviews = new Dictionary<int, WebView>();
        public static Dictionary<int, Banner> banners = new Dictionary<int, Banner>();
        public static Dictionary<int, Banner> iconBanners = new Dictionary<int, Banner>();
        public static Dictionary<int, IconSettings> iconSettings = new Dictionary<int, IconSettings>();
        public static HashSet<int> fullScreenSpots = new HashSet<int>();
        public static Dictionary<int, int> fullScreenShows = new Dictionary<int, int>();
        public static int testMethod2Calls;
        public static string trackingId;
        public static List<string[]> events = new List<string[]>();
        public static bool metapsInitialized;
        public static string metapsLastUserId;
        public static int initial_point;
        public static int point;
        public static bool getCurrentPointWithServer_error;
        public static bool getCurrentPointWithServer_successful;
        public static bool pointUseWithServer_error;
        public static bool pointUseWithServer_successful;
        public static bool pointUpWithServer_error;
        public static bool pointUpWithServer_successful;
        /// <summary>The point server is unreachable; starts from POINT_SERVER_REFUSE=1.</summary>
        public static bool refuse = EnvRefuse();
        public static Dictionary<string, int> balances = new Dictionary<string, int>();
        /// <summary>Point server log: (user, change, extra values joined by '|').</summary>
        public static List<(string user, int change, string values)> transactions = new List<(string, int, string)>();
        public static int dip = EnvDip();
        public static List<string> installedPackages = DefaultPackages();
        public static string lastToast;
        public static string lastSharedText;

        static string webviewCallback = "";

        static bool EnvRefuse() { return Environment.GetEnvironmentVariable("POINT_SERVER_REFUSE") == "1"; }

        static int EnvDip() { return int.TryParse(Environment.GetEnvironmentVariable("DEVICE_DIP"), out int d) ? d : 320; }

        static List<string> DefaultPackages()
        {
            return new List<string> { "com.android.chrome", "com.android.vending", "com.google.android.gms", "com.android.settings", "com.google.android.youtube" };
        }

        static void Check(AndroidJavaObject a, string call)
        {
            if (activity == null) Console.WriteLine("[device] " + call + " called before init");
            else if (a != activity) Console.WriteLine("[device] " + call + " called with another activity");
        }

        static string Rect(int x, int y, int w, int h) { return "(" + x + "," + y + " " + w + "x" + h + ")"; }

        static bool OnScreen(int x, int width) { return !(x >= Screen.width || x + width <= 0); }

        public static void init(AndroidJavaObject activity)
        {
            if (DornetroUnityPlugin2Controller.activity != null && activity != DornetroUnityPlugin2Controller.activity)
                Console.WriteLine("[device] plug-in re-initialised with another activity");
            DornetroUnityPlugin2Controller.activity = activity;
            Console.WriteLine("[device] plug-in initialised with " + (activity == null ? "no activity" : activity.className));
        }

        // ---- web views ----

        static void AddWebview(AndroidJavaObject a, int number, string url, int x, int y, int width, int height, bool transparent)
        {
            Check(a, "addWebview");
            webviews[number] = new WebView { url = url, x = x, y = y, width = width, height = height, transparent = transparent, visible = true };
            Console.WriteLine("[device] web view " + number + (transparent ? " (transparent)" : "") + " opened " + url + " at " + Rect(x, y, width, height));
        }

        static WebView FindWebview(int n, string call)
        {
            if (webviews.TryGetValue(n, out var w)) return w;
            Console.WriteLine("[device] " + call + " refused: no web view " + n);
            return null;
        }

        public static void addWebview(AndroidJavaObject activity, int number, string url, int x, int y, int width, int height)
        {
            AddWebview(activity, number, url, x, y, width, height, false);
        }

        public static void addWebviewTransparent(AndroidJavaObject activity, int number, string url, int x, int y, int width, int height)
        {
            AddWebview(activity, number, url, x, y, width, height, true);
        }

        public static void hideWebview(AndroidJavaObject activity, int n)
        {
            var w = FindWebview(n, "hideWebview");
            if (w == null) return;
            w.visible = false;
            Console.WriteLine("[device] web view " + n + " hidden");
        }

        public static void showWebview(AndroidJavaObject activity, int n)
        {
            var w = FindWebview(n, "showWebview");
            if (w == null) return;
            w.visible = true;
            Console.WriteLine("[device] web view " + n + " shown");
        }

        public static void removeWebview(AndroidJavaObject activity, int n)
        {
            if (FindWebview(n, "removeWebview") == null) return;
            webviews.Remove(n);
            Console.WriteLine("[device] web view " + n + " removed");
        }

        public static void moveWebview(AndroidJavaObject activity, int n, int x, int y, int width, int height)
        {
            var w = FindWebview(n, "moveWebview");
            if (w == null) return;
            w.x = x; w.y = y; w.width = width; w.height = height;
            Console.WriteLine("[device] web view " + n + " moved to " + Rect(x, y, width, height));
        }

        public static void reloadWebview(AndroidJavaObject activity, int n, string url)
        {
            var w = FindWebview(n, "reloadWebview");
            if (w == null) return;
            w.url = url;
            Console.WriteLine("[device] web view " + n + " loaded " + url);
        }

        public static string getWebviewCallback()
        {
            return webviewCallback;
        }

        /// <summary>Test hook: what a page in a web view sent back to the plug-in.</summary>
        public static void PageCallback(string value)
        {
            webviewCallback = value ?? "";
            Console.WriteLine("[device] page sent callback \"" + webviewCallback + "\"");
        }

        // ---- i-mobile ----

        static void AddBanner(Dictionary<int, Banner> table, string kind, AndroidJavaObject a, int number, int publisherId, int mediaId, int spotId, int x, int y, int width, int height)
        {
            Check(a, "add " + kind);
            var b = new Banner { publisherId = publisherId, mediaId = mediaId, spotId = spotId, x = x, y = y, width = width, height = height };
            if (table == iconBanners) b.icon = Settings(number);
            table[number] = b;
            Console.WriteLine("[device] " + kind + " " + number + " (publisher " + publisherId + ", media " + mediaId + ", spot " + spotId + ") at " + Rect(x, y, width, height));
        }

        static void MoveBanner(Dictionary<int, Banner> table, string kind, int number, int x, int y, int width, int height)
        {
            if (!table.TryGetValue(number, out var b))
            {
                Console.WriteLine("[device] move refused: no " + kind + " " + number);
                return;
            }
            b.x = x; b.y = y; b.width = width; b.height = height;
            Console.WriteLine("[device] " + kind + " " + number + " moved to " + Rect(x, y, width, height));
        }

        static IconSettings Settings(int number)
        {
            if (!iconSettings.TryGetValue(number, out var s)) iconSettings[number] = s = new IconSettings();
            return s;
        }

        public static void addIMobile(AndroidJavaObject activity, int number, int publisherId, int mediaId, int spotId, int x, int y, int width, int height)
        {
            AddBanner(banners, "i-mobile banner", activity, number, publisherId, mediaId, spotId, x, y, width, height);
        }

        public static void moveIMobile(AndroidJavaObject activity, int number, int x, int y, int width, int height)
        {
            MoveBanner(banners, "i-mobile banner", number, x, y, width, height);
        }

        public static void addIMobileIcon(AndroidJavaObject activity, int number, int publisherId, int mediaId, int spotId, int x, int y, int width, int height)
        {
            AddBanner(iconBanners, "i-mobile icon banner", activity, number, publisherId, mediaId, spotId, x, y, width, height);
        }

        public static void moveIMobileIcon(AndroidJavaObject activity, int number, int x, int y, int width, int height)
        {
            MoveBanner(iconBanners, "i-mobile icon banner", number, x, y, width, height);
        }

        public static void set_iMobileIconBanner_Number(int number, int value)
        {
            Settings(number).number = value;
            Console.WriteLine("[device] icon banner " + number + ": " + value + " icons");
        }

        public static void set_iMobileIconBanner_Size(int number, int value)
        {
            Settings(number).size = value;
            Console.WriteLine("[device] icon banner " + number + ": icon size " + value);
        }

        public static void set_iMobileIconBanner_TitleEnable(int number, bool value)
        {
            Settings(number).titleEnable = value;
            Console.WriteLine("[device] icon banner " + number + ": titles " + (value ? "on" : "off"));
        }

        public static void set_iMobileIconBanner_TitleFontColor(int number, string value)
        {
            Settings(number).titleFontColor = value;
            Console.WriteLine("[device] icon banner " + number + ": title colour " + value);
        }

        public static void set_iMobileIconBanner_TitleShadowColor(int number, string value)
        {
            Settings(number).titleShadowColor = value;
            Console.WriteLine("[device] icon banner " + number + ": title shadow " + value);
        }

        public static void initIMobileFullScreenAd(AndroidJavaObject activity, int publisherId, int mediaId, int spotId)
        {
            Check(activity, "initIMobileFullScreenAd");
            fullScreenSpots.Add(spotId);
            Console.WriteLine("[device] full screen ad spot " + spotId + " ready (publisher " + publisherId + ", media " + mediaId + ")");
        }

        public static void showIMobileFullScreenAd(AndroidJavaObject activity, int spotId)
        {
            if (!fullScreenSpots.Contains(spotId))
            {
                Console.WriteLine("[device] full screen ad refused: spot " + spotId + " not initialised");
                return;
            }
            fullScreenShows[spotId] = fullScreenShows.TryGetValue(spotId, out int n) ? n + 1 : 1;
            Console.WriteLine("[device] full screen ad spot " + spotId + " shown (" + fullScreenShows[spotId] + ")");
        }

        public static void testMethod2(AndroidJavaObject activity)
        {
            testMethod2Calls++;
            Console.WriteLine("[device] testMethod2 called (" + testMethod2Calls + ")");
        }

        // ---- analytics, metaps ----

        public static void startGoogleAnalytics(AndroidJavaObject activity, string trackingId)
        {
            DornetroUnityPlugin2Controller.trackingId = trackingId;
            Console.WriteLine("[device] analytics started for " + trackingId);
        }

        public static void sendGoogleAnalyticsEvent(AndroidJavaObject activity, string category, string action, string label)
        {
            events.Add(new[] { category, action, label });
            Console.WriteLine("[device] analytics event " + category + "/" + action + "/" + label + (trackingId == null ? " (not tracked: analytics not started)" : ""));
        }

        public static void initialize_metaps(AndroidJavaObject activity, string userId, string appId, string appKey, bool testMode)
        {
            metapsInitialized = true;
            Console.WriteLine("[device] metaps initialised for app " + appId + " user " + userId + (testMode ? " (test mode)" : ""));
        }

        public static void launchOfferWall_metaps(AndroidJavaObject activity, string userId, string scenario)
        {
            if (!metapsInitialized)
            {
                Console.WriteLine("[device] metaps offer wall refused: not initialised");
                return;
            }
            metapsLastUserId = userId;
            Console.WriteLine("[device] metaps offer wall opened for user " + userId + " (" + scenario + ")");
        }

        // ---- point server ----

        static int Balance(string user) { return balances.TryGetValue(user ?? "", out int b) ? b : initial_point; }

        public static void getCurrentPointWithServer(AndroidJavaObject activity, string appUUID)
        {
            getCurrentPointWithServer_error = false;
            getCurrentPointWithServer_successful = false;
            if (refuse)
            {
                getCurrentPointWithServer_error = true;
                Console.WriteLine("[device] point server unreachable (current point)");
                return;
            }
            point = balances[appUUID ?? ""] = Balance(appUUID);
            getCurrentPointWithServer_successful = true;
            Console.WriteLine("[device] point server: " + appUUID + " has " + point);
        }

        public static void pointUseWithServer(AndroidJavaObject activity, string appUUID, int usePoint, string value1, string value2, string value3)
        {
            pointUseWithServer_error = false;
            pointUseWithServer_successful = false;
            if (refuse)
            {
                pointUseWithServer_error = true;
                Console.WriteLine("[device] point server unreachable (use)");
                return;
            }
            int balance = Balance(appUUID);
            if (usePoint > balance)
            {
                pointUseWithServer_error = true;
                Console.WriteLine("[device] point server: " + appUUID + " cannot use " + usePoint + " of " + balance);
                return;
            }
            point = balances[appUUID ?? ""] = balance - usePoint;
            transactions.Add((appUUID, -usePoint, value1 + "|" + value2 + "|" + value3));
            pointUseWithServer_successful = true;
            Console.WriteLine("[device] point server: " + appUUID + " used " + usePoint + ", has " + point);
        }

        /// <summary>Leaves both point-up flags as they were except the one it sets; the caller clears them beforehand.</summary>
        public static void pointUpWithServer(AndroidJavaObject activity, string appUUID, int upPoint, string extra_value)
        {
            if (refuse)
            {
                pointUpWithServer_error = true;
                Console.WriteLine("[device] point server unreachable (up)");
                return;
            }
            point = balances[appUUID ?? ""] = Balance(appUUID) + upPoint;
            transactions.Add((appUUID, upPoint, extra_value));
            pointUpWithServer_successful = true;
            Console.WriteLine("[device] point server: " + appUUID + " got " + upPoint + ", has " + point);
        }

        // ---- device ----

        public static int getDIP(AndroidJavaObject activity)
        {
            return dip;
        }

        /// <summary>
        /// Gives the fixed list in installedPackages, which holds five common Android and Google
        /// packages unless a test changed it, not what is installed on a device.
        /// </summary>
        public static string[] getInstalledPackages(AndroidJavaObject activity)
        {
            return installedPackages.ToArray();
        }

        public static void toaster(AndroidJavaObject activity, string value)
        {
            lastToast = value;
            Console.WriteLine("[device] toast: " + value);
        }

        public static void sendPlaneTextIntent(AndroidJavaObject activity, string value)
        {
            lastSharedText = value;
            Console.WriteLine("[device] share sheet: " + value);
        }

        /// <summary>What a player sees now: visible web views and banners not moved off screen.</summary>
        public static IEnumerable<string> Describe()
        {
            var lines = new List<string>();
            foreach (var kv in webviews)
            {
                var w = kv.Value;
                if (w.visible && OnScreen(w.x, w.width))
                    lines.Add("web view " + kv.Key + " " + w.url + " at " + Rect(w.x, w.y, w.width, w.height));
            }
            foreach (var (table, kind) in new[] { (banners, "i-mobile banner"), (iconBanners, "i-mobile icon banner") })
            {
                foreach (var kv in table)
                {
                    var b = kv.Value;
                    if (OnScreen(b.x, b.width))
                        lines.Add(kind + " " + kv.Key + " spot " + b.spotId + " at " + Rect(b.x, b.y, b.width, b.height));
                }
            }
            return lines;
        }

        public static void Reset()
        {
            activity = null;
            webviews.Clear();
            banners.Clear();
            iconBanners.Clear();
            iconSettings.Clear();
            fullScreenSpots.Clear();
            fullScreenShows.Clear();
            testMethod2Calls = 0;
            trackingId = null;
            events.Clear();
            metapsInitialized = false;
            metapsLastUserId = null;
            initial_point = 0;
            point = 0;
            getCurrentPointWithServer_error = getCurrentPointWithServer_successful = false;
            pointUseWithServer_error = pointUseWithServer_successful = false;
            pointUpWithServer_error = pointUpWithServer_successful = false;
            refuse = EnvRefuse();
            balances.Clear();
            transactions.Clear();
            dip = EnvDip();
            installedPackages = DefaultPackages();
            lastToast = null;
            lastSharedText = null;
            webviewCallback = "";
        }
    }
}
