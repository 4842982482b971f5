/*
 * Drives the LS library through its public statics the way a game would, checking observable
 * effects on fake Unity, device and ad-plugin objects. Every test starts from the constructor,
 * which wipes the scene, the fake plugins, the ad singletons and the LS statics, then rebuilds one
 * LS layer with an atlas and an initialized AdManager. This works only because tests run one at a
 * time, which the assembly attribute in Support turns on. Helpers simulate taps, find dialog
 * children by name and register dummy ads, so each test reads as a short scripted session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Android;
using com.dornetro.unityLibraries;
using NendUnityPlugin.AD;
using NendUnityPlugin.Common;
using UnityEngine;
using Xunit;
using static com.dornetro.unityLibraries.LS;
using Device = Android.DornetroUnityPlugin2Controller;

/// <summary>The LS library: frame loop and sceneries, the LS layer, ads and AdManager, dialogs.</summary>
public class LSTests
{
    /// <summary>
    /// The LS root object built in the constructor; dialogs are looked up as its direct children.
    /// </summary>
    readonly GameObject layer;

    public LSTests()
    {
        // The order matters: every singleton is purged before RefreshAllLSStatics and the plugin
        // Initialize, and the layer must be set before the atlas is attached to it.
        GameObject.ClearScene();
        Device.Reset();
        NendPlugin.Reset();
        AdManager.Purge();
        AppFinishTimeConfirmAd.Purge();
        FullScreenRectangleAd.Purge();
        AppStartTimeRectangleAd.Purge();
        // A chained assignment that clears all four dialog visibility flags, so a dialog left open
        // by an earlier test cannot block the next one.
        AppFinishTimeConfirmAd.isVisible = FullScreenRectangleAd.isVisible = AppStartTimeRectangleAd.isVisible = FiveStarReview.displaying = false;
        Control.layouts.Clear();
        Control.scripts.Clear();
        LS.RefreshAllLSStatics();
        dornetroUnityPlugin2.Initialize();
        layer = new GameObject("LS");
        LS.Set_LS_Layout(layer);
        LS.Set_LS_AtlasFromHierarchy(new GameObject("atlas").AddComponent<UIAtlas>());
        // The 7 passed here comes back as the publisherId the device banners report, as the banner
        // test checks.
        AdManager.GetInstance().Init(7);
    }

    /// <summary>
    /// Simulates a click by sending the OnClick message that button scripts answer.
    /// </summary>
    static void Tap(GameObject go) { go.SendMessage("OnClick"); }

    /// <summary>
    /// Finding nothing makes .gameObject fail, so calling this also asserts that the child exists.
    /// </summary>
    static GameObject Child(GameObject parent, string name) { return parent.transform.Find(name).gameObject; }

    /// <summary>
    /// Adds through AdManager and reads the ad back by the same key, so the returned object is the
    /// one the manager holds.
    /// </summary>
    static DummyAd Dummy(string key)
    {
        AdManager.GetInstance().Add(new DummyAd.ParamSet { key = key });
        return (DummyAd)AdManager.GetInstance().Get(key);
    }

    /// <summary>
    /// Records each lifecycle call in a shared log, prefixed with its layout's name, so tests can
    /// check both the order and which scenery ran.
    /// </summary>
    class Scenery : SceneryBase, ISceneryBase
    {
        public readonly List<string> log;
        public Scenery(string name, List<string> log) : base(name) { this.log = log; }
        public void Initialize() { log.Add("init " + selfLayout.name); }
        /// <summary>
        /// Entering the scenery installs a back-key handler, which lets the frame-loop test tell
        /// where Escape is handled.
        /// </summary>
        public void OnChangeScenery() { log.Add("enter " + selfLayout.name); Control.SetBackKeyEvent(() => log.Add("back " + selfLayout.name)); }
        public void Loop() { log.Add("loop " + selfLayout.name); }
    }

    [Fact]
    public void TheFrameLoopRunsTheActiveSceneryAndSwitchesOnTheNextFrame()
    {
        var log = new List<string>();
        var title = new GameObject("Title");
        var game = new GameObject("Game");
        // The instances are discarded, so the test relies on construction alone to make them known
        // to GameStart.
        new Scenery("Title", log);
        new Scenery("Game", log);
        Control.gameFirstSencery = "Title";
        LS.GameStart();
        // GameStart initializes every scenery in creation order before entering only the first
        // one, and activates only its layout.
        Assert.Equal(new[] { "init Title", "init Game", "enter Title" }, log);
        Assert.True(title.activeSelf);
        Assert.False(game.activeSelf);

        log.Clear();
        // The switch is deferred: the active layout stays Title until the next Loop.
        Control.changeSencery("Game");
        Assert.Equal("Title", Control.activeLayout);
        LS.Loop();
        UnityEngine.Input.keysDown.Add(KeyCode.Escape);
        LS.Loop();
        UnityEngine.Input.keysDown.Clear();
        // The first Loop enters Game and runs it once; in the second, the Escape handler fires
        // before that frame's loop call.
        Assert.Equal(new[] { "enter Game", "loop Game", "back Game", "loop Game" }, log);
        Assert.False(title.activeSelf);

        log.Clear();
        Effect.blackOuting = true;
        // Thirty frames while blacking out run no scenery code at all.
        for (int i = 0; i < 30; i++) LS.Loop();
        Assert.Empty(log);
        Assert.True(Effect.IsBlackOut());

        // A pending scene change is handled by the next Loop, which loads the level and clears the
        // flag.
        SceneControl.changingScene = true;
        SceneControl.loadingSceneName = "Stage2";
        LS.Loop();
        Assert.Equal("Stage2", Application.loadedLevelName);
        Assert.False(SceneControl.changingScene);
    }

    [Fact]
    public void TheLayerTakesItsAtlasFromResourcesOrTheHierarchy()
    {
        // Points Resources at a throwaway folder holding an empty material and a frame-list JSON
        // with two entries.
        string folder = Path.Combine(Path.GetTempPath(), "res-" + Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(folder, "LS"));
        File.WriteAllText(Path.Combine(folder, "LS", "atlas.mat"), "");
        File.WriteAllText(Path.Combine(folder, "LS", "atlas_text.json"),
            "{\"frames\":{\"alpha_gray.png\":{\"frame\":{\"x\":0,\"y\":0,\"w\":8,\"h\":8}},\"peke.png\":{\"frame\":{\"x\":8,\"y\":0,\"w\":60,\"h\":62}}}}");
        Resources.folder = folder;
        LS.Set_LS_Atlas("LS/atlas", "LS/atlas_text");
        var atlas = layer.GetComponent<UIAtlas>();
        Assert.Equal("LS/atlas", atlas.spriteMaterial.name);
        // Sprite names drop the ".png" suffix and keep the JSON order; the second sprite's height,
        // 62, comes from its frame's h.
        Assert.Equal(new[] { "alpha_gray", "peke" }, atlas.spriteList.Select(s => s.name));
        Assert.Equal(62, atlas.spriteList[1].height);
        Assert.Equal(LS.LS_LayoutDepth, layer.GetComponent<UIPanel>().depth);

        // Clears the private LS_Layout by reflection to reach the path where no layer is set.
        typeof(LS).GetField("LS_Layout", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        string output = Support.Output(() =>
        {
            LS.Set_LS_Atlas("LS/atlas", "LS/atlas_text");
            LS.Set_LS_AtlasFromHierarchy(atlas);
        });
        // Both atlas setters must print the warning once each, and the count is the number of
        // pieces after splitting minus one.
        Assert.Equal(2, output.Split("LS_Layout is not set!").Length - 1);
    }

    [Fact]
    public void AdManagerKeepsAdsByKey()
    {
        var a = Dummy("a");
        var b = Dummy("b");
        // A duplicate key throws rather than replacing the first ad.
        Assert.Throws<UnityException>(() => AdManager.GetInstance().Add(new DummyAd.ParamSet { key = "a" }));
        Assert.Same(a, AdManager.GetInstance().GetIfExist("a"));
        // GetIfExist answers null for an unknown key, while Get throws for one.
        Assert.Null(AdManager.GetInstance().GetIfExist("c"));
        Assert.True(AdManager.GetInstance().IsExist("b"));
        Assert.Throws<UnityException>(() => AdManager.GetInstance().Get("c"));

        AdManager.GetInstance().ShowSelect("a");
        Assert.True(a.IsVisible);
        Assert.False(b.IsVisible);
        // The visible list is a snapshot, so hiding those ads and showing the same list again
        // restores exactly what was up.
        var visible = AdManager.GetInstance().GetVisibleADs();
        AdManager.GetInstance().Hide(visible);
        Assert.False(a.IsVisible);
        AdManager.GetInstance().Show(visible);
        Assert.True(a.IsVisible);
        AdManager.GetInstance().HideAll();
        Assert.Empty(AdManager.GetInstance().GetVisibleADs());

        AdManager.Purge();
        // After Purge the manager needs Init again, so even a lookup throws.
        Assert.Throws<UnityException>(() => AdManager.GetInstance().IsExist("a"));
    }

    [Fact]
    public void DummyAdMovesItsSpriteAndHidesItAboveTheStage()
    {
        var ad = Dummy("top");
        // Reads the private sprite by reflection, since only its transform shows where the dummy
        // is.
        var sprite = ((UISprite)typeof(DummyAd).GetField("uiSprite", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ad)).transform;
        Assert.Equal("top_" + ad.paramSet.pluginIndex, sprite.name);
        // A new dummy sits at y -465; hiding moves it to y 1500.
        Assert.Equal(-465f, sprite.localPosition.y);
        ad.Hide();
        // A Move while hidden is kept but not applied until Show, which then puts the sprite at
        // (10, 20).
        ad.Move(10, 20);
        Assert.Equal(1500f, sprite.localPosition.y);
        ad.Show();
        Assert.Equal((10f, 20f), (sprite.localPosition.x, sprite.localPosition.y));
    }

    [Fact]
    public void IMobileAdsReachTheDeviceAndHideOffScreen()
    {
        // The fake screen size decides where hidden device ads are parked.
        Screen.width = 1080;
        Screen.height = 1920;
        AdManager.GetInstance().Add(new IMobileBannerAd.ParamSet { key = "banner", android_mediaId = 1, android_spotId = 2 },
            new IMobileIconAd.ParamSet { key = "icons", android_spotId = 3, iconNums = 5, titleEnable = true });
        var banner = AdManager.GetInstance().Get("banner");
        int index = ((IMobileBannerAd)banner).paramSet.pluginIndex;
        Assert.Equal(7, Device.banners[index].publisherId);
        banner.Hide();
        // Hiding parks the banner at x equal to the screen width, 1080, and a Move while hidden
        // leaves it there.
        Assert.Equal(1080, Device.banners[index].x);
        banner.Move(0, 0);
        Assert.Equal(1080, Device.banners[index].x);
        banner.Show();
        // Show applies the stored move, so x becomes 0; the test expects y 885 on a
        // 1920-pixel-high screen.
        Assert.Equal((0, 885), (Device.banners[index].x, Device.banners[index].y));

        var icons = (IMobileIconAd)AdManager.GetInstance().Get("icons");
        var device = Device.iconBanners[icons.paramSet.pluginIndex];
        // Spot id, icon count and title flag from the param set reach the device icon banner
        // unchanged.
        Assert.Equal((3, 5, true), (device.spotId, device.icon.number, device.icon.titleEnable));
        icons.Hide();
        Assert.Equal(1080, device.x);
    }

    [Fact]
    public void NendBannerPlacesItselfBySizeAndGravity()
    {
        var param = new NendBannerAd.ParamSet().Key("nend").SetBannerSizeType(NendAd.BannerSize.SIZE_300x250)
            .Gravities(new[] { Gravity.TOP, Gravity.LEFT });
        // The test expects a 300x250 size to give a 600x500 param, placed at (-60, 310) for
        // top-left gravity.
        Assert.Equal((600, 500), (param.width, param.height));
        Assert.Equal((-60, 310), (param.x, param.y));
        // Setting a Unity position swaps the gravities for both centers and zeroes x and y; the
        // left margin becomes 100 × 0.75 = 75.
        param.SetByUnityPosition(100, 200);
        Assert.Equal(new[] { Gravity.CENTER_VERTICAL, Gravity.CENTER_HORIZONTAL }, param.gravities);
        Assert.Equal((0, 0), (param.x, param.y));
        Assert.Equal(100 * 0.75f, param.leftMargin);

        AdManager.GetInstance().Add(param);
        var ad = AdManager.GetInstance().Get("nend");
        // The size and gravity reach the plugin as JSON text in its parameters.
        Assert.Contains("\"size\":\"SIZE_300x250\"", NendPlugin.ads["nend"].parameters);
        Assert.Contains("\"gravity\":48", NendPlugin.ads["nend"].parameters);
        ad.Hide();
        Assert.False(NendPlugin.ads["nend"].visible);
        ad.Show();
        // A Move to y -100 gives marginTop 75, while the icon test's Move to y 100 gives -75.
        ad.Move(40, -100);
        Assert.True(NendPlugin.ads["nend"].visible);
        Assert.Contains("\"marginTop\":75", NendPlugin.ads["nend"].layout);
    }

    [Fact]
    public void NendIconsTakeAtMostSixAndLiftByTheBottomMargin()
    {
        // Seven icons throws, since six is the most allowed.
        Assert.Throws<UnityException>(() => new NendIconAd.ParamSet().IconSetting(nums: 7));
        var param = new NendIconAd.ParamSet { bottomMargin = 20 }.Key("icons").IconSetting(nums: 3).Gravities(new[] { Gravity.BOTTOM });
        // With bottom gravity the expected y is -560 + 75 + 20 = -485, the last term being the
        // bottom margin.
        Assert.Equal(-560 + 75 + 20, param.y);
        Assert.Equal(480, param.width);
        AdManager.GetInstance().Add(param);
        AdManager.GetInstance().Get("icons").Move(0, 100);
        Assert.Contains("\"titleVisible\":{\"0\":true,\"1\":true,\"2\":true}", NendPlugin.ads["icons"].layout);
        Assert.Contains("\"marginTop\":-75", NendPlugin.ads["icons"].layout);
    }

    [Fact]
    public void WebViewAdBuildsItsUrlAndReloads()
    {
        // Two web views share one call, which must still give each its own plugin index.
        AdManager.GetInstance().Add(new DornetroWebViewAd.ParamSet { key = "icons" },
            new DornetroWebViewAd.ParamSet { key = "test", testMode = true, transparent = true, iconXCount = 5 });
        var icons = (DornetroWebViewAd)AdManager.GetInstance().Get("icons");
        var test = (DornetroWebViewAd)AdManager.GetInstance().Get("test");
        Assert.Equal("http://banner-host.example/banner3/banner_icon.php?developer=YOUR_APP_CATEGORY&app_id=YOUR_APP_ID&background=ffffff&lang=ja&x=4&y=1",
            Device.webviews[icons.paramSet.pluginIndex].url);
        Assert.NotEqual(icons.paramSet.pluginIndex, test.paramSet.pluginIndex);
        var device = Device.webviews[test.paramSet.pluginIndex];
        // Test mode points at a different page, and iconXCount replaces the x value in the query.
        Assert.Contains("banner_icon_test.php", device.url);
        Assert.Contains("&x=5", device.url);
        Assert.True(device.transparent);
        test.ReloadURL("http://banner-host.example/other");
        Assert.Equal("http://banner-host.example/other", device.url);
        // The width is changed after creation, so the hidden x of 1600 shows that Hide reads the
        // screen width when it runs.
        Screen.width = 1600;
        test.Hide();
        Assert.Equal(1600, device.x);
    }

    [Fact]
    public void QuitDialogSwapsTheAdsAndNoPutsThemBack()
    {
        var banner = Dummy("banner");
        // An ad that is already hidden checks that dismissing the dialog restores only the ads
        // that were visible before it.
        Dummy("hidden").Hide();
        // Installs a known back-key handler so the test can check the dialog puts back that same
        // instance.
        Control.SetBackKeyEvent(() => { });
        var before = Control.GetBackKeyEvent();
        AppFinishTimeConfirmAd.Run();
        Assert.True(AppFinishTimeConfirmAd.isVisible);
        Assert.False(banner.IsVisible);
        Assert.True(AdManager.GetInstance().Get("GameQuitAdIcon").IsVisible);
        Assert.True(AdManager.GetInstance().Get("GameQuitAdRectangle").IsVisible);

        var window = Child(layer, "GameQuitAd");
        Tap(Child(window, "gameQuitAd_button_no"));
        Assert.False(AppFinishTimeConfirmAd.isVisible);
        Assert.True(banner.IsVisible);
        Assert.False(AdManager.GetInstance().Get("hidden").IsVisible);
        Assert.False(AdManager.GetInstance().Get("GameQuitAdIcon").IsVisible);
        // Closing removes the window from the layer, not just its visibility flag.
        Assert.Null(layer.transform.Find("GameQuitAd"));
        Assert.Same(before, Control.GetBackKeyEvent());

        int quits = 0;
        Action quit = () => quits++;
        // The handler is attached to Application.quitting and removed again, so the count covers
        // only this test's two exits.
        Application.quitting += quit;
        AppFinishTimeConfirmAd.Run();
        // During the dialog, the back key quits just as the yes button does, giving two quits in
        // all.
        Control.GetBackKeyEvent()();
        Tap(Child(Child(layer, "GameQuitAd"), "gameQuitAd_button_yes"));
        Application.quitting -= quit;
        Assert.Equal(2, quits);
    }

    [Fact]
    public void StartAdShowsOnlyANewArticleOnALaterStart()
    {
        StartAdServer.Start();
        // Stores "3" as the article already seen before any run.
        PlayerPrefs.SetString("LS_appStartRectangle", "3");
        Func<bool> run = () =>
        {
            // Purging before each Run makes every attempt start from a clean state.
            AppStartTimeRectangleAd.Purge();
            AppStartTimeRectangleAd.Run();
            return AppStartTimeRectangleAd.isVisible;
        };
        Globals.appStartCount = 1;
        StartAdServer.article = "5";
        // The first app start never shows the ad, even when a new article is offered.
        Assert.False(run());
        Globals.appStartCount = 2;
        // Binds a free loopback port and closes it again, so the proxy points at nothing and the
        // fetch fails as if offline.
        var offline = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        offline.Start();
        WebRequest.DefaultWebProxy = new WebProxy("http://" + offline.LocalEndpoint);
        offline.Stop();
        Assert.False(run());
        StartAdServer.Start();
        StartAdServer.article = "3";
        // An article equal to the stored one, or "0", shows nothing.
        Assert.False(run());
        StartAdServer.article = "0";
        Assert.False(run());

        var banner = Dummy("banner");
        StartAdServer.article = "5";
        Assert.True(run());
        Assert.False(banner.IsVisible);
        // Showing the ad records the new article, so that same article won't show again on a later
        // start.
        Assert.Equal("5", PlayerPrefs.GetString("LS_appStartRectangle", ""));
        var ad = (DornetroWebViewAd)AdManager.GetInstance().Get("LS_appStartRectangle");
        Assert.Equal("http://start-ad.example/appStartRectangle/?banner=5", Device.webviews[ad.paramSet.pluginIndex].url);
        Tap(Child(Child(layer, "appStartRectangle"), "appStartRectangle_peke"));
        Assert.False(AppStartTimeRectangleAd.isVisible);
        Assert.True(banner.IsVisible);

        AdManager.Purge();
        AdManager.GetInstance().Init(7);
        // Test mode shows the ad whatever the start count and stored article are.
        AppStartTimeRectangleAd.SetTestMode();
        Assert.True(run());
        // The constructor does not clear testMode, so it is reset here by reflection to keep it
        // out of later tests.
        typeof(AppStartTimeRectangleAd).GetField("testMode", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    [Fact]
    public void FullScreenAdAndReviewPromptCloseAndRestore()
    {
        var banner = Dummy("banner");
        FullScreenRectangleAd.Show();
        Assert.True(FullScreenRectangleAd.isVisible);
        Assert.False(banner.IsVisible);
        Assert.True(AdManager.GetInstance().Get("FullScreenAdRectangle").IsVisible);
        // The full-screen ad installs its own back-key handler, and calling it closes the ad and
        // brings the banner back.
        Control.GetBackKeyEvent()();
        Assert.False(FullScreenRectangleAd.isVisible);
        Assert.True(banner.IsVisible);

        FiveStarReview.display();
        Assert.True(FiveStarReview.displaying);
        Assert.False(banner.IsVisible);
        Tap(Child(Child(layer, "FiveStarReview"), "fiveStarReview_button_no"));
        Assert.False(FiveStarReview.displaying);
        Assert.True(banner.IsVisible);
        FiveStarReview.display();
        // Support.Output captures the store-open line the yes button prints.
        string output = Support.Output(() => Tap(Child(Child(layer, "FiveStarReview"), "fiveStarReview_button_yes")));
        Assert.Contains("[open] market://details?id=YOUR_ANDROID_PACKAGE", output);
        Assert.False(FiveStarReview.displaying);
    }

    [Fact]
    public void RefreshClearsTheLSStatics()
    {
        var button = new GameObject("button");
        int taps = 0;
        // Registered through ClickEvent, so the refresh that follows must drop it: the second tap
        // leaves the count at 1.
        ClickEvent.SetOnClickEvent(button, () => taps++);
        Tap(button);
        Control.SetBackKeyEvent(() => { });
        Control.changeSencery("Game");
        Effect.blackOuting = true;
        // Thirty frames of blacking out put the effect into its black state before the refresh.
        for (int i = 0; i < 30; i++) Effect.BlackOut();
        Sound.PlayBGM("Sound/BGM1", true);
        LS.RefreshAllLSStatics();
        Tap(button);
        Assert.Equal(1, taps);
        Assert.Null(Control.GetBackKeyEvent());
        Assert.False(Control.changingScenery);
        Assert.False(Effect.IsBlackOut());
        // After the refresh, no audio source in the whole scene may still be playing.
        Assert.DoesNotContain(GameObject.AllObjects().SelectMany(g => g.Components).OfType<AudioSource>(), a => a.isPlaying);
    }

    [Fact]
    public void BlowfishKeepsItsTokenHexAndSizeRules()
    {
        string encoded = Blowfish.GetDornetroBlowfishEncodedText("?>?", "password");
        // The token is eight alphanumeric characters followed by URL-safe base64 with up to two
        // "=" characters.
        Assert.Matches("^[0-9a-zA-Z]{8}[A-Za-z0-9_-]+={0,2}$", encoded);
        Assert.Contains("_", encoded.Substring(8));
        Assert.Equal("?>?", Blowfish.GetDornetroBlowfishDecodedText(encoded, "password"));

        var blowfish = new Blowfish("0123456789abcdef");
        blowfish.IV = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
        // The hex output starts with the IV: 16 hex characters of IV, then 16 for the single
        // 8-byte block that four bytes of text pad to.
        string cbc = blowfish.Encrypt_CBC("text");
        Assert.StartsWith("0102030405060708", cbc);
        Assert.Equal(16 + 16, cbc.Length);
        // A fresh instance with the same key decrypts this, so the IV is read from the prefix
        // rather than from the instance.
        Assert.Equal("text", new Blowfish("0123456789abcdef").Decrypt_CBC(cbc));
        Assert.Equal("text", blowfish.Decrypt_ECB(blowfish.Encrypt_ECB("text")));
        Assert.Equal(new byte[] { 0xab, 0x01 }, Blowfish.HexToByte(Blowfish.ByteToHex(new byte[] { 0xab, 0x01 })));

        // The IV must be exactly 8 bytes, and a 57-byte key is one byte over Blowfish's 56-byte
        // limit.
        Assert.Throws<Exception>(() => blowfish.IV = new byte[7]);
        Assert.Throws<Exception>(() => new Blowfish(new byte[57]));
    }
}
