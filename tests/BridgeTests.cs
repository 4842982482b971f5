using System;
using System.Collections.Generic;
using System.Reflection;
using Android;
using NendUnityPlugin.AD;
using UnityEngine;
using Xunit;
using Device = Android.DornetroUnityPlugin2Controller;

/// <summary>The Android bridge (dornetroUnityPlugin2) against the device stand-ins.</summary>
public class BridgeTests
{
    public BridgeTests()
    {
        Device.Reset();
        NendPlugin.Reset();
        TapjoyPlugin.Reset();
        dornetroUnityPlugin2.Initialize();
    }

    /// <summary>
    /// Clears the cached scale by writing -1 into the private static screenScale field and into
    /// latestRatioCalculatedSize. The next call then works the scale out again from the new Screen
    /// size; without this, the value from an earlier test would stay.
    /// </summary>
    static void ResetScreenScale(int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
        typeof(dornetroUnityPlugin2).GetField("screenScale", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1f);
        dornetroUnityPlugin2.latestRatioCalculatedSize = -1;
    }

    [Fact]
    public void ScreenFitScalesTheBaseStageToTheNarrowerSideAndCachesIt()
    {
        // At 1080 by 1920 the stage is scaled by 1.5, so 33 becomes 49.5 and comes back as 49.
        ResetScreenScale(1080, 1920);
        var stage = new GameObject("stage");
        dornetroUnityPlugin2.setStageSizeFitBaseSize(stage);
        Assert.Equal(1.5f, stage.transform.localScale.x);
        Assert.Equal(49, dornetroUnityPlugin2.getRatioCalculatedSize(33));
        Assert.Equal(1080, dornetroUnityPlugin2.getScreenWidth());
        Assert.Equal(1920, dornetroUnityPlugin2.getScreenHeight());

        // The scale is worked out once: a later screen size is not picked up.
        Screen.width = 720;
        // Screen.width is now 720, but the cached 1.5 still applies: 100 gives 150.
        Assert.Equal(150, dornetroUnityPlugin2.getRatioCalculatedSize(100));
        // Only after the cache is cleared does 720 by 2240 give a factor of 1, so 100 stays 100.
        ResetScreenScale(720, 2240);
        Assert.Equal(100, dornetroUnityPlugin2.getRatioCalculatedSize(100));
        // Puts the 1080 by 1920 scale back, because the cache is static and outlives this test.
        ResetScreenScale(1080, 1920);
    }

    [Fact]
    public void WebViewsAreKeptByNumber()
    {
        // Views are keyed by the first argument, and the last four numbers become x, y, width and
        // height, as the move of view 3 shows.
        dornetroUnityPlugin2.setWebview(3, "http://a.example/", 0, 10, 300, 100);
        dornetroUnityPlugin2.setWebviewTransparent(4, "http://b.example/", 0, 0, 10, 10);
        dornetroUnityPlugin2.moveWebview(3, 5, 6, 7, 8);
        // Hiding and showing only flip visible; the reload replaces the URL and keeps the moved
        // frame.
        dornetroUnityPlugin2.hideWebview(3);
        Assert.False(Device.webviews[3].visible);
        dornetroUnityPlugin2.showWebview(3);
        dornetroUnityPlugin2.reloadWebview(3, "http://c.example/");
        var view = Device.webviews[3];
        Assert.Equal((5, 6, 7, 8, "http://c.example/", true), (view.x, view.y, view.width, view.height, view.url, view.visible));
        Assert.True(Device.webviews[4].transparent);
        // Removing drops the key altogether rather than just hiding the view.
        dornetroUnityPlugin2.removeWebview(4);
        Assert.False(Device.webviews.ContainsKey(4));
        // A page callback raised on the device is read back as the latest callback string.
        Device.PageCallback("closed");
        Assert.Equal("closed", dornetroUnityPlugin2.getWebviewCallbackString());
    }

    [Fact]
    public void IMobileBannersCarryThePublisherIdAndIconSettings()
    {
        // The publisher id is set first and is carried by the banner made afterwards, here 77 on
        // banner 0.
        dornetroUnityPlugin2.setIMobilePublisherId(77);
        dornetroUnityPlugin2.setIMobileBanner(0, 11, 12, 21, 22, 1, 2, 3, 4);
        // The move changes only the position: mediaId 11 and spotId 12 from the first call stay,
        // and x becomes 9.
        dornetroUnityPlugin2.moveIMobileBanner(0, 9, 9, 3, 4);
        // Icon settings for spot 1 are stored before that icon banner exists, and they are applied
        // when setIMobileIconBanner creates it.
        dornetroUnityPlugin2.setIMobileIconBanner_Number(1, 4);
        dornetroUnityPlugin2.setIMobileIconBanner_Size(1, 70);
        dornetroUnityPlugin2.setIMobileIconBanner_TitleEnable(1, true);
        dornetroUnityPlugin2.setIMobileIconBanner_TitleFontColor(1, "#ffffff");
        dornetroUnityPlugin2.setIMobileIconBanner_TitleShadowColor(1, "#000000");
        dornetroUnityPlugin2.setIMobileIconBanner(1, 13, 14, 23, 24, 0, 0, 5, 5);
        var banner = Device.banners[0];
        Assert.Equal((77, 11, 12, 9), (banner.publisherId, banner.mediaId, banner.spotId, banner.x));
        var icon = Device.iconBanners[1].icon;
        Assert.Equal((4, 70, true, "#ffffff", "#000000"), (icon.number, icon.size, icon.titleEnable, icon.titleFontColor, icon.titleShadowColor));
        Assert.Equal((13, 14), (Device.iconBanners[1].mediaId, Device.iconBanners[1].spotId));
    }

    [Fact]
    public void FullScreenSpotsAreInitialisedOnceAndMustBeBeforeShowing()
    {
        // Showing a spot that was never initialised throws UnityException.
        Assert.Throws<UnityException>(() => dornetroUnityPlugin2.showIMobileFullScreenAd(40, 41));
        // Initialising the same pair twice writes a single line of output for both calls.
        string output = Support.Output(() =>
        {
            dornetroUnityPlugin2.initIMobileFullScreenAd(1, 2, 40, 3, 41);
            dornetroUnityPlugin2.initIMobileFullScreenAd(1, 2, 40, 3, 41);
        });
        Assert.Single(output.Split('\n', StringSplitOptions.RemoveEmptyEntries));
        // One show of spot 40 is counted.
        dornetroUnityPlugin2.showIMobileFullScreenAd(40, 41);
        Assert.Equal(1, Device.fullScreenShows[40]);
    }

    [Fact]
    public void NendInterstitialShowsTheSpotItLoaded()
    {
        // Before any init, Show records no spot.
        NendAdInterstitial.Instance.Show();
        Assert.Null(NendPlugin.shownInterstitial);
        // The last two arguments are the ones used here: the shown spot is "spot", not "ios-spot".
        dornetroUnityPlugin2.initNendInterstitialAd("ios-key", "ios-spot", "key", "spot");
        dornetroUnityPlugin2.showNendInterstitialAd();
        Assert.Equal("spot", NendPlugin.shownInterstitial);
        // After dismissal, setNendFinishInterstitialAd leaves the record of the shown spot as it
        // was.
        NendPlugin.DismissInterstitialAd();
        dornetroUnityPlugin2.setNendFinishInterstitialAd();
        Assert.Equal("spot", NendPlugin.shownInterstitial);
    }

    [Fact]
    public void AnalyticsAndMetapsReachTheDevice()
    {
        // Of the two ids, the first becomes the device's tracking id, and each event is appended
        // to the end of Device.events.
        dornetroUnityPlugin2.startGoogleAnalyticsCombo("UA-android", "UA-web");
        dornetroUnityPlugin2.sendGoogleAnalyticsEvent("director", "clear", "1");
        Assert.Equal("UA-android", Device.trackingId);
        Assert.Equal(new[] { "director", "clear", "1" }, Device.events[^1]);
        // An offer wall launched before initialize_metaps reaches no user id.
        dornetroUnityPlugin2.launchOfferWall_metaps("early", "s");
        Assert.Null(Device.metapsLastUserId);
        dornetroUnityPlugin2.initialize_metaps("user", "app", "key", true);
        dornetroUnityPlugin2.launchOfferWall_metaps("user", "s");
        Assert.Equal("user", Device.metapsLastUserId);
    }

    [Fact]
    public void TapjoyHandlersFireFromTheConnection()
    {
        var seen = new List<string>();
        // Handlers are passed with each call. The first init has credentials and true, and the
        // launch after it adds nothing beyond "connected".
        dornetroUnityPlugin2.initialize_tapjoy("app", "secret", "uuid", true, () => seen.Add("connected"), () => seen.Add("failed"), showOffersFailed: () => seen.Add("no offers"));
        dornetroUnityPlugin2.launchOfferWall_tapjoy();
        Assert.Equal(new[] { "connected" }, seen);
        TapjoyPlugin.Reset();
        dornetroUnityPlugin2.initialize_tapjoy("", "", "uuid", false, () => seen.Add("connected"), () => seen.Add("failed"), showOffersFailed: () => seen.Add("no offers"));
        dornetroUnityPlugin2.launchOfferWall_tapjoy();
        Assert.Equal(new[] { "connected", "failed", "no offers" }, seen);
    }

    /// <summary>
    /// Installs a success handler and an error handler through the given setter, makes the request,
    /// then runs the callback event once. It returns the word of whichever handler fired last, or
    /// "none" if neither did.
    /// </summary>
    static string Answer(Action request, Action callback, Action<EventHandler, EventHandler> handlers)
    {
        string answer = "none";
        handlers((s, e) => answer = "success", (s, e) => answer = "error");
        request();
        callback();
        return answer;
    }

    [Fact]
    public void PointServerAnswersThroughTheCallbackEvents()
    {
        // Starting from 5 points: using 6 is refused, using 3 succeeds and leaves 2, and adding 10
        // gives 12.
        dornetroUnityPlugin2.setInitial_point(5);
        Assert.Equal("success", Answer(() => dornetroUnityPlugin2.getCurrentPointWithServer("u"), dornetroUnityPlugin2.CurrentPointWithServerCallbackEvent,
            (ok, ng) => { dornetroUnityPlugin2.currentPointWithServerSuccessfulEvent = ok; dornetroUnityPlugin2.currentPointWithServerErrorEvent = ng; }));
        Assert.Equal(5, dornetroUnityPlugin2.getServeredPoint());

        Action<EventHandler, EventHandler> use = (ok, ng) => { dornetroUnityPlugin2.pointUseWithServerSuccessfulEvent = ok; dornetroUnityPlugin2.pointUseWithServerErrorEvent = ng; };
        Assert.Equal("error", Answer(() => dornetroUnityPlugin2.pointUseWithServer("u", 6, "hint", "t1", ""), dornetroUnityPlugin2.PointUseWithServerCallbackEvent, use));
        Assert.Equal("success", Answer(() => dornetroUnityPlugin2.pointUseWithServer("u", 3, "hint", "t2", ""), dornetroUnityPlugin2.PointUseWithServerCallbackEvent, use));
        Assert.Equal(2, dornetroUnityPlugin2.getServeredPoint());

        Action<EventHandler, EventHandler> up = (ok, ng) => { dornetroUnityPlugin2.pointUpWithServerSuccessfulEvent = ok; dornetroUnityPlugin2.pointUpWithServerErrorEvent = ng; };
        // The check flag is cleared before each point-up so that the callback waits for that
        // request's own result.
        dornetroUnityPlugin2.setPointUpCheckFlagToFalse();
        Assert.Equal("success", Answer(() => dornetroUnityPlugin2.pointUpWithServer("u", 10, "x"), dornetroUnityPlugin2.PointUpWithServerCallbackEvent, up));
        Assert.Equal(12, dornetroUnityPlugin2.getServeredPoint());
        // With the device refusing, the same point-up reaches the error handler.
        Device.refuse = true;
        dornetroUnityPlugin2.setPointUpCheckFlagToFalse();
        Assert.Equal("error", Answer(() => dornetroUnityPlugin2.pointUpWithServer("u", 10, "x"), dornetroUnityPlugin2.PointUpWithServerCallbackEvent, up));
    }

    [Fact]
    public void CallbackEventsWaitForTheirRequestAndItsResult()
    {
        // A callback with no request in flight fires neither handler.
        string answer = "none";
        dornetroUnityPlugin2.pointUpWithServerSuccessfulEvent = (s, e) => answer = "success";
        dornetroUnityPlugin2.pointUpWithServerErrorEvent = (s, e) => answer = "error";
        dornetroUnityPlugin2.PointUpWithServerCallbackEvent();
        Assert.Equal("none", answer);

        // A result not yet in keeps the request pending.
        dornetroUnityPlugin2.setPointUpCheckFlagToFalse();
        // The request is marked as in flight while the result flag is still false, so the callback
        // leaves it pending and keeps the flag set.
        dornetroUnityPlugin2.callingPointUpWithServerFlag = true;
        dornetroUnityPlugin2.PointUpWithServerCallbackEvent();
        Assert.Equal("none", answer);
        Assert.True(dornetroUnityPlugin2.callingPointUpWithServerFlag);

        // Without clearing, an earlier success is reported for a refused point-up.
        dornetroUnityPlugin2.pointUpWithServer("u", 1, "");
        dornetroUnityPlugin2.PointUpWithServerCallbackEvent();
        // answer is reset between the two requests, so the success seen afterwards comes from the
        // refused call's callback.
        answer = "none";
        Device.refuse = true;
        dornetroUnityPlugin2.pointUpWithServer("u", 1, "");
        dornetroUnityPlugin2.PointUpWithServerCallbackEvent();
        Assert.Equal("success", answer);
        Assert.False(dornetroUnityPlugin2.callingPointUpWithServerFlag);
    }

    [Fact]
    public void DeviceCallsReachTheDevice()
    {
        Assert.Equal(Device.dip, dornetroUnityPlugin2.getDIP());
        Assert.Contains("com.android.chrome", dornetroUnityPlugin2.GetInstalledPackages());
        dornetroUnityPlugin2.toaster("hello");
        dornetroUnityPlugin2.sendPlaneTextIntent("share me");
        dornetroUnityPlugin2.CallThetestMethod2();
        Assert.Equal(("hello", "share me", 1), (Device.lastToast, Device.lastSharedText, Device.testMethod2Calls));
    }
}
