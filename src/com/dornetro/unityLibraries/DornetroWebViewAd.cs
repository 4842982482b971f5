/*
 * Shows ads in native web views positioned from Unity coordinates, three NGUI modal windows built
 * around such web views, and a Blowfish cipher with string helpers. DornetroWebViewAd turns its
 * ParamSet into a screen rectangle and a URL, and drives the web view through dornetroUnityPlugin2
 * by its plugin index; hiding moves the view off screen. Each window class keeps a static
 * singleton and an isVisible flag. Opening a window snapshots the ads AdManager reports visible,
 * hides them and swaps the back-key handler; its finishAction destroys the window, restores the
 * handler and shows the snapshot again. Blowfish derives its P and S tables from the key in the
 * constructor, then encrypts or decrypts in ECB or CBC mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Runtime.InteropServices;

namespace com.dornetro.unityLibraries
{
    public partial class LS
    {
        /// <summary>
        /// WEBView広告
        /// </summary>
        public class DornetroWebViewAd : AdBase
        {
            /// <summary>
            /// 各パラメータを格納したクラスのインスタンスが格納されます
            /// </summary>
            public ParamSet _paramSet;

            /// <summary>
            /// パラメータオブジェクトに依存した初期設定を行います。ILSAdオブジェクトのコンストラクタから呼び出すようにしてください。
            /// </summary>
            protected DornetroWebViewAd(ParamSet newParamSet)
            {
                // The parameter set is stored before anything else because every later step,
                // including the rectangle computation, reads it through paramSet.
                paramSet = newParamSet;

                // A new web view counts as visible from creation, so Show does nothing until Hide
                // has run once.
                _isVisible = true;
                // The plugin index is fetched before any plugin call because every later set, move
                // and reload call addresses the web view by this index; it overwrites the -1
                // default in ParamSet.
                paramSet.pluginIndex = WebViewManager.GetPluginIndex();
                // rect has to be computed here because the web view is created at rect just below.
                setSelfRectSub();

                string targetURL = string.Empty;
                // "NOTSET" is the ParamSet default, so an ad without an explicit url gets a
                // generated icon-grid URL built from the app globals and the background, language
                // and icon counts; any other value is used verbatim.
                if (paramSet.url == "NOTSET")
                {
                    // testMode only changes which endpoint is used; the query string is identical
                    // in both branches.
                    if (paramSet.testMode)
                    {
                        targetURL = "http://banner-host.example/banner3/banner_icon_test.php?developer=" + Globals.dornetroAppCategory + "&app_id=" + Globals.dornetroAppId
                        + "&background=" + paramSet.background + "&lang=" + paramSet.targetLang + "&x=" + paramSet.iconXCount + "&y=" + paramSet.iconYCount;
                    }
                    else
                    {
                        targetURL = "http://banner-host.example/banner3/banner_icon.php?developer=" + Globals.dornetroAppCategory + "&app_id=" + Globals.dornetroAppId
                        + "&background=" + paramSet.background + "&lang=" + paramSet.targetLang + "&x=" + paramSet.iconXCount + "&y=" + paramSet.iconYCount;
                    }
                }
                else
                {
                    targetURL = paramSet.url;
                }

                // transparent selects which plugin call creates the view; both get the same index,
                // URL and rectangle, each value truncated to int.
                if (!paramSet.transparent)
                {
                    dornetroUnityPlugin2.setWebview(paramSet.pluginIndex, targetURL, (int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);
                }
                else 
                {
                    dornetroUnityPlugin2.setWebviewTransparent(paramSet.pluginIndex, targetURL, (int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);
                }
            }

            /// <summary>
            /// 登録したWEBView広告のURLを再び読み込ませます
            /// </summary>
            public void ReloadURL(string targetURL)
            {
                // Loads the given URL into the existing web view at paramSet.pluginIndex; the URL
                // computed in the constructor is not stored, so the caller must pass it in again.
                dornetroUnityPlugin2.reloadWebview(paramSet.pluginIndex, targetURL);
            }

            public ParamSet paramSet
            {
                get { return _paramSet; }
                set { _paramSet = value; }
            }

            /// <summary>
            /// WebView広告を大きさ・サイズを保ったまま表示させます。
            /// </summary>
            public override void Show()
            {
                // Show is a no-op when already visible; otherwise it moves the view from the
                // off-screen spot used by Hide back to rect, which Move keeps current even while
                // hidden.
                if (_isVisible) { return; }
                UpdatePosSub();
                _isVisible = true;
            }

            /// <summary>
            /// Webview広告を消します。表示に戻す場合は、必ずShow関数を呼んでください。
            /// </summary>
            public override void Hide()
            {
                if (!_isVisible) { return; }
                // Hiding works by moving the webview past the screen's right edge instead of
                // destroying it, so it keeps its size and loaded page.
                dornetroUnityPlugin2.moveWebview(paramSet.pluginIndex, dornetroUnityPlugin2.getScreenWidth(), 0, (int)rect.width, (int)rect.height);
                _isVisible = false;
            }

            /// <summary>
            /// Unity座標で指定した位置に移動させます。
            /// </summary>
            public override void Move(int newX, int newY)
            {
                // The new Unity position is stored first so setSelfRectSub converts it. rect is
                // updated even while hidden, but the plugin is only told to move when visible, so
                // a hidden view stays off screen until Show places it at the new spot.
                paramSet.x = newX;
                paramSet.y = newY;
                setSelfRectSub();
                if (!_isVisible) { return; }
                UpdatePosSub();
            }

            /// <summary>
            /// Converts the Unity position, measured from the screen centre with y upward and
            /// marking the ad's centre, into a top-left screen rectangle with y downward, scaling
            /// each length through getRatioCalculatedSize. For example, if that call returned its
            /// input unchanged on a 640×1136 screen, x=0, y=0, width=640, height=177 give left
            /// 320+0-320=0, top 568-0-88=480 (177/2 is 88 in integer division) and a 640×177 size.
            /// </summary>
            void setSelfRectSub()
            {
                rect = new Rect(
                    dornetroUnityPlugin2.getScreenWidth() / 2 + dornetroUnityPlugin2.getRatioCalculatedSize(paramSet.x) - dornetroUnityPlugin2.getRatioCalculatedSize(paramSet.width / 2),
                    dornetroUnityPlugin2.getScreenHeight() / 2 - dornetroUnityPlugin2.getRatioCalculatedSize(paramSet.y) - dornetroUnityPlugin2.getRatioCalculatedSize(paramSet.height / 2),
                    dornetroUnityPlugin2.getRatioCalculatedSize(paramSet.width),
                    dornetroUnityPlugin2.getRatioCalculatedSize(paramSet.height));
            }

            /// <summary>
            /// Moves the plugin view to rect's current values truncated to int; rect is not
            /// recomputed here, so callers that change the position run setSelfRectSub first.
            /// </summary>
            void UpdatePosSub()
            {
                dornetroUnityPlugin2.moveWebview(paramSet.pluginIndex, (int)rect.x, (int)rect.y,(int)rect.width, (int)rect.height);
            }

            /// <summary>
            /// パラメータセットを格納するクラス
            /// </summary>
            public class ParamSet : IAdParamSet
            {
                /// <summary>
                /// Picks the test endpoint, and only has an effect while url is left at its
                /// default.
                /// </summary>
                public bool testMode = false;
                /// <summary>
                /// "NOTSET" is a sentinel checked by the constructor; any other string is loaded as
                /// is.
                /// </summary>
                public string url = "NOTSET";
                /// <summary>
                /// Centre of the ad in Unity units relative to the screen centre, with y pointing
                /// up.
                /// </summary>
                public int x,y;
                /// <summary>
                /// Stays -1 until the constructor replaces it with the index from WebViewManager.
                /// </summary>
                public int pluginIndex = -1;
                public string background = "ffffff";
                public string targetLang = "ja";
                /// <summary>
                /// Column and row counts of the icon grid, sent as the x and y query parameters of
                /// the generated URL.
                /// </summary>
                public int iconXCount = 4;
                public int iconYCount = 1;

                /// <summary>
                /// -1 means unset; the width getter replaces it with
                /// dornetroUnityPlugin2.BASE_WIDTH on first read and keeps that value afterwards.
                /// </summary>
                public int _width = -1;
                /// <summary>
                /// LSの横幅。
                /// </summary>
                public int width
                {
                    set { _width = value; }
                    get
                    {
                        if (_width == -1) { _width = (int)dornetroUnityPlugin2.BASE_WIDTH; } 
                        return _width;
                    }
                }

                /// <summary>
                /// Height in Unity units, scaled like width by the rectangle conversion.
                /// </summary>
                public int height = 177;

                /// <summary>
                /// Chooses setWebviewTransparent over setWebview at creation time only; changing it
                /// later does not affect a view that already exists.
                /// </summary>
                public bool transparent = false;

                /// <summary>
                /// Being nested inside DornetroWebViewAd, this factory can reach the protected
                /// constructor; each call runs that constructor again, fetching a plugin index and
                /// calling setWebview or setWebviewTransparent.
                /// </summary>
                public AdBase GenerateAd()
                {
                    return new DornetroWebViewAd(this);
                }

                /// <summary>
                /// Name under which the window classes below look the ad up with AdManager.Get.
                /// </summary>
                public string key
                {
                    get;
                    set;
                }
            }
        }

        /// <summary>
        /// ゲーム終了時に表示される確認ダイアログです。アイコン広告とレクタングル広告が表示されます。
        /// </summary>
        public class AppFinishTimeConfirmAd
        {
            /// <summary>
            /// Registers an icon ad with the generated URL (url left at NOTSET) and a rectangle ad
            /// with an explicit URL, then hides both at once because each web view starts visible;
            /// _Run shows them only while the quit dialog is open.
            /// </summary>
            private AppFinishTimeConfirmAd()
            {
                AdManager adManager = AdManager.GetInstance();
                adManager.Add(
                    new IAdParamSet[] { 
                        new DornetroWebViewAd.ParamSet() {
                            key = "GameQuitAdIcon",
                            y = -176,
                            width = 680,
                            height = 170
                        },
                        new DornetroWebViewAd.ParamSet() {
                            key = "GameQuitAdRectangle",
                            url = "http://banner-host.example/banner3/banner_rectangle.php?developer=" + Globals.dornetroAppCategory + "&app_id=" + Globals.dornetroAppId + "&lang=ja",
                            y = 168,
                            width = 600,
                            height = 500
                        }
                     }
                    );

                adManager.Get("GameQuitAdIcon").Hide();
                adManager.Get("GameQuitAdRectangle").Hide();

            }

            /// <summary>
            /// Set by Init and replaced by every further Init call; Run creates it on first use.
            /// </summary>
            private static AppFinishTimeConfirmAd singleton = null;

            /// <summary>
            /// True while the dialog is open; _Run and FullScreenRectangleAd.StartAd check it so a
            /// second overlay does not open on top.
            /// </summary>
            public static bool isVisible = false;

            /// <summary>
            /// いわゆるコンストラクタ。最初に一回だけ呼ばれます。幾度呼んでも問題ありません。
            /// </summary>
            public static void Init()
            {
                // Every call builds a new instance, so the constructor's AdManager.Add runs again
                // with the same keys.
                AppFinishTimeConfirmAd.singleton = new AppFinishTimeConfirmAd();
            }

            /// <summary>
            /// いわゆるデストラクタ。
            /// </summary>
            public static void Purge()
            {
                // Only drops the reference; the registered ads and any open window are left as
                // they are.
                AppFinishTimeConfirmAd.singleton = null;
            }

            /// <summary>
            /// 当クラスが保持するウインドウ表示・広告更新処理を行います。
            /// </summary>
            public static void Run()
            {
                if (singleton == null) { Init(); }
                // Each Run tries to open the dialog; the guards in _Run make repeat calls while it
                // is open do nothing.
                singleton._Run();
            }

            /// <summary>
            /// Root of the dialog's NGUI hierarchy, destroyed by finishAction.
            /// </summary>
            public GameObject window;
            /// <summary>
            /// Back-key handler that was active before the dialog opened, restored on close.
            /// </summary>
            public Action backKeyEventBackUp;
            /// <summary>
            /// Close routine used by the No button; rebuilt on every open so it captures that
            /// open's list of ads to restore.
            /// </summary>
            public Action finishAction;

            void _Run()
            {
                // The dialog does not open over the review prompt, the start-up rectangle window,
                // or itself.
                if (FiveStarReview.displaying) { return; }
                if (AppStartTimeRectangleAd.isVisible) { return; }
                if (AppFinishTimeConfirmAd.isVisible) { return; }

                AdManager adManager = AdManager.GetInstance();
                // Snapshot of the currently visible ads, hidden while the dialog is open and shown
                // again by finishAction.
                List<AdBase> restoreTargetADs = adManager.GetVisibleADs();
                adManager.Hide(restoreTargetADs);
                adManager.Get("GameQuitAdIcon").Show();
                adManager.Get("GameQuitAdRectangle").Show();

                isVisible = true;

                // Close order: destroy the window, restore the old back key, hide the dialog's two
                // ads, show the snapshot again, then clear isVisible. Clearing the flag last keeps
                // a new _Run from starting before everything is restored.
                finishAction = delegate()
                {
                    UnityEngine.Object.Destroy(window);
                    Control.SetBackKeyEvent(backKeyEventBackUp);
                    adManager.Get("GameQuitAdIcon").Hide();
                    adManager.Get("GameQuitAdRectangle").Hide();
                    adManager.Show(restoreTargetADs);
                    isVisible = false;
                };

                // The current handler is saved before it is replaced; while the dialog is open the
                // back key quits the application instead of closing the dialog.
                backKeyEventBackUp = Control.GetBackKeyEvent();
                Control.SetBackKeyEvent(delegate()
                {
                    Application.Quit();
                });


                //ここからLCリソース利用


                window = new GameObject("GameQuitAd");
                // Parented under LS.LS_Layout with unit scale, so the sprite positions below are
                // in the layout's units.
                window.transform.parent = LS.LS_Layout.transform;
                window.transform.localScale = new Vector3(1, 1, 1);

                //タッチイベント吸収用 + alpha_gray背景
                UISprite back_alpha = NGUITools.AddSprite(window, LS.LS_Atlas, "alpha_gray");
                UIPanel panel = window.AddComponent<UIPanel>();
                panel.depth = LS.mostFrontPositionDepth - 30;
                NGUITools.CreateUI(window.transform,false,0);
                // The gray backdrop is 4 units larger than the base resolution in each direction,
                // and its collider catches touches so nothing behind the dialog reacts.
                back_alpha.width = (int)dornetroUnityPlugin2.BASE_WIDTH + 4;
                back_alpha.height = (int)(dornetroUnityPlugin2.BASE_HEIGHT) + 4;
                NGUITools.AddWidgetCollider(back_alpha.gameObject);

                // Adds a sprite at its native pixel size, places it at (x, y) relative to the
                // window centre and returns it, so the buttons can get click handlers.
                Func<int, int, string, UISprite> AddObject = delegate(int x, int y, string spriteName)
                {
                    UISprite sprite = NGUITools.AddSprite(window, LS.LS_Atlas, spriteName);
                    sprite.MakePixelPerfect();
                    sprite.transform.localPosition = new Vector3(x,y,0);
                    return sprite;
                };

                UISprite back_normal = NGUITools.AddSprite(window, LS.LS_Atlas, "appStartRectangle_back");
                back_normal.MakePixelPerfect();
                // The frame background keeps its native width but is stretched to 890 units high;
                // the top and bottom cap pieces sit at y ±430.
                back_normal.height = 890;

                AddObject(1, 430, "appStartRectangle_back_top");
                AddObject(1, -430, "appStartRectangle_back_bottom");
                AddObject(0, -285, "gameQuitAd_text");

                // Yes and No sit on the same row, mirrored at x ±167.
                UISprite button_yes = AddObject(-167, -376, "gameQuitAd_button_yes");
                UISprite button_no = AddObject(167, -376, "gameQuitAd_button_no");

                // Yes quits at once without running finishAction.
                ClickEvent.SetOnClickEvent(button_yes.gameObject, delegate()
                {
                    UnityEngine.Application.Quit();
                });

                // No closes the dialog through finishAction, restoring the earlier ads and back
                // key.
                ClickEvent.SetOnClickEvent(button_no.gameObject, finishAction);

            }

        }

        /// <summary>
        /// ゲーム起動時にウインドウ型のDorneTro広告を表示するクラスです
        /// </summary>
        public class AppStartTimeRectangleAd
        {
            /// <summary>
            /// When true, the constructor shows the window even if the server returned 0 or the
            /// same value as last time, and it logs the result.
            /// </summary>
            private static bool testMode = false;
            /// <summary>
            /// Does all the work at construction: it asks the server for a banner number, decides
            /// whether to show, and if so builds the window and registers its web view ad. Any
            /// early return still leaves a constructed instance, and Run constructs only while
            /// singleton is null, so each start tries at most once.
            /// </summary>
            private AppStartTimeRectangleAd() 
            {
                // 初回起動では表示させない
                if (Globals.appStartCount == 1) { return; }
                // waitingFirstLoop is cleared only after the first-launch check, so on the first
                // launch it keeps whatever value it had.
                waitingFirstLoop = false;


                //まずは、前回の背景か確認
                String preResult = PlayerPrefs.GetString("LS_appStartRectangle", "0");

                // Stays "0" if the response contains no characters.
                string result = "0";
                try
                {
                    // サーバーから背景URLを取得
                    System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create("http://start-ad.example/appStartRectangle/get_new_article_api.php?app_id=" + Globals.dornetroAppId);
                    // Both connecting and reading are limited to 3000 ms.
                    req.Timeout = req.ReadWriteTimeout = 3000;
                    // This is a synchronous HTTP request, so the constructor blocks until the server
                    // responds or the timeout passes. A network failure means no ad this start.
                    System.Net.HttpWebResponse res = (System.Net.HttpWebResponse)req.GetResponse();
                    System.IO.Stream resStrm = res.GetResponseStream();
                    System.Text.Encoding enc = System.Text.Encoding.GetEncoding("utf-8");
                    System.IO.StreamReader sr = new System.IO.StreamReader(resStrm, enc);
                    //読み込む文字数
                    char[] cs = new char[256];

                    // Reads up to 256 characters at a time, and each non-empty chunk replaces
                    // result, so only the last chunk read is kept. A short reply such as "12"
                    // becomes "12", while a reply longer than one chunk is not kept whole.
                    int len = sr.Read(cs, 0, 256);
                    while (len > 0)
                    {
                        string str = new string(cs, 0, len);
                        if (str != string.Empty)
                            result = str;
                        len = sr.Read(cs, 0, 256);
                    }

                    sr.Close();

                    res.Close();
                }
                catch (System.Net.WebException) { return; }
                catch (System.IO.IOException) { return; }

                int test;

                // A reply that is not an integer is replaced by "0", which the normal mode then
                // treats as nothing to show.
                if (!int.TryParse(result, out test))
                {
                    result = "0";
                }

                if (debugMode && result == "0")
                {
                    Debug.LogWarning("LS.AppStartTimeRectangleAd : サーバーからのレスポンスが0でした。設定が間違っている可能性があります。" + Globals.dornetroAppId);
                }

                // Outside test mode the window appears only when the server's number is not 0 and
                // differs from the one stored in PlayerPrefs last time. With the default "0"
                // stored, a reply of 0 is dropped by both checks.
                if (!AppStartTimeRectangleAd.testMode)
                {
                    // 画像が更新されていなければ、表示しない
                    if (result == preResult) { return; }
                    if (result == "0") { return; }
                }
                else
                {
                    UnityEngine.Debug.Log("testmode - result=" + result + "/appID=" + Globals.dornetroAppId);
                }


                //ここからLC関係のリソース
                AdManager adManager = AdManager.GetInstance();
                // From here the flow matches the quit dialog: snapshot and hide the visible ads,
                // save the back key, and build a finishAction that undoes it all.
                List<AdBase> restoreTargetADs = adManager.GetVisibleADs();
                adManager.Hide(restoreTargetADs);

                backKeyEventBackUp = Control.GetBackKeyEvent();
                finishAction = delegate()
                {
                    UnityEngine.Object.Destroy(window);
                    Control.SetBackKeyEvent(backKeyEventBackUp);
                    adManager.Get("LS_appStartRectangle").Hide();
                    adManager.Show(restoreTargetADs);
                    isVisible = false;
                };

                // Unlike the quit dialog, the back key here closes the window.
                Control.SetBackKeyEvent(finishAction);

                // Set before the window is built, so the other windows' guards already see it.
                isVisible = true;

                window = new GameObject("appStartRectangle");
                UIPanel panel = window.AddComponent<UIPanel>();
                panel.depth = LS.mostFrontPositionDepth - 30;
                window.transform.parent = LS.LS_Layout.transform;
                window.layer = window.transform.parent.gameObject.layer;
                window.transform.localScale = new Vector3(1, 1, 1);

                //タッチイベント吸収用 + alpha_gray背景
                UISprite back_alpha = NGUITools.AddSprite(window, LS.LS_Atlas, "alpha_gray");
                back_alpha.width = (int)dornetroUnityPlugin2.BASE_WIDTH + 4;
                back_alpha.height = (int)dornetroUnityPlugin2.BASE_HEIGHT + 4;
                NGUITools.AddWidgetCollider(back_alpha.gameObject);

                Func<int, int, string, UISprite> AddObject = delegate(int x, int y, string spriteName)
                {
                    UISprite sprite = NGUITools.AddSprite(window, LS.LS_Atlas, spriteName);
                    sprite.MakePixelPerfect();
                    sprite.transform.localPosition = new Vector3(x, y, 0);
                    return sprite;
                };


                UISprite back_normal = AddObject(0, 0, "appStartRectangle_back");
                back_normal.MakePixelPerfect();
                // The frame background is stretched to 665 units high; the cap pieces sit at y
                // ±325 and the close button at (309, 343).
                back_normal.height = 665;

                AddObject(1, 325, "appStartRectangle_back_top");
                AddObject(1, -325, "appStartRectangle_back_bottom");
                UISprite _peke = AddObject(309, 343, "appStartRectangle_peke");


                //広告を登録
                {
                    // The ad's URL carries the server's number as the banner parameter, and its
                    // key is the one finishAction hides. It is not hidden after Add, so it appears
                    // as soon as it is created.
                    IAdParamSet[] paramSet = new IAdParamSet[] { new DornetroWebViewAd.ParamSet() { key = "LS_appStartRectangle", url = "http://start-ad.example/appStartRectangle/?banner=" + result, y = -14, width = 640, height = 622 } };
                    adManager.Add(paramSet);
                }

                //重複回避
                PlayerPrefs.SetString("LS_appStartRectangle", result);

                // The close button and the back key share the same finishAction.
                ClickEvent.SetOnClickEvent(_peke.gameObject, finishAction);
            }

            /// <summary>
            /// Cleared by the constructor on any start other than the first; nothing in this class
            /// sets it to true.
            /// </summary>
            public static bool waitingFirstLoop = false;

            /// <summary>
            /// Non-null after the first Run, even when nothing was shown.
            /// </summary>
            private static AppStartTimeRectangleAd singleton;

            /// <summary>
            /// True from just before the window is built until finishAction runs; the other two
            /// windows will not open while it is set.
            /// </summary>
            public static bool isVisible = false;

            /// <summary>
            /// いわゆるコンストラクタ。最初に一回だけ呼ばれます。幾度呼んでも問題ありません。
            /// </summary>
            public static void Init()
            {
                // Construction carries every effect here, from the network request to the window
                // and the ad registration, so a second Init repeats all of them.
                AppStartTimeRectangleAd.singleton = new AppStartTimeRectangleAd();
            }

            /// <summary>
            /// いわゆるデストラクタ。
            /// </summary>
            public static void Purge()
            {
                // Lets the next Run try the start-up window again; a window that is open stays
                // open.
                AppStartTimeRectangleAd.singleton = null;
            }

            /// <summary>
            /// 当クラスを起動します。
            /// </summary>
            public static void Run()
            {
                // Run constructs only when there is no instance, so repeated calls within one
                // lifetime do nothing.
                if (singleton == null) { Init(); }
            }

            /// <summary>
            /// テストモード（サーバーのレスポンスが0であろうとも、広告が表示される機能）をONにします。
            /// </summary>
            public static void SetTestMode()
            {
                // Has to be called before Run to affect the decision, and nothing here turns it
                // off again.
                AppStartTimeRectangleAd.testMode = true;
            }

            public UnityEngine.GameObject window;
            public System.Action backKeyEventBackUp;
            public System.Action finishAction;
        }

        /// <summary>
        /// 全画面のウインドウ型広告を表示するクラスです
        /// </summary>
        public class FullScreenRectangleAd
        {
            /// <summary>
            /// Registers the icon and rectangle web views under their keys and hides them at once;
            /// StartAd shows them together with the window.
            /// </summary>
            private FullScreenRectangleAd()
            {
                AdManager adManager = AdManager.GetInstance();
                adManager.Add(
                    new IAdParamSet[] { 
                        new DornetroWebViewAd.ParamSet() 
                        {
                            key = "FullScreenAdIcon",
                            y = -260,
                            width = 676,
                            height = 170
                        },
                        new DornetroWebViewAd.ParamSet() {
                            key = "FullScreenAdRectangle",
                            url = "http://banner-host.example/banner3/banner_rectangle.php?developer=" + Globals.dornetroAppCategory + "&app_id=" + Globals.dornetroAppId + "&lang=ja",
                            y = 100,
                            width = 600,
                            height = 500
                        }
                     }
                    );

                adManager.Get("FullScreenAdIcon").Hide();
                adManager.Get("FullScreenAdRectangle").Hide();

            }

            /// <summary>
            /// Created on the first Show and kept until Purge.
            /// </summary>
            private static FullScreenRectangleAd singleton = null;

            /// <summary>
            /// Checked by StartAd, so a second Show while the window is open does nothing.
            /// </summary>
            public static bool isVisible = false;

            /// <summary>
            /// いわゆるコンストラクタ。最初に一回だけ呼ばれます。幾度呼んでも問題ありません。
            /// </summary>
            public static void Init()
            {
                // Each call constructs again, adding both ads once more under the same keys.
                FullScreenRectangleAd.singleton = new FullScreenRectangleAd();
            }

            /// <summary>
            /// いわゆるデストラクタ。
            /// </summary>
            public static void Purge()
            {
                FullScreenRectangleAd.singleton = null;
            }

            /// <summary>
            /// 当クラスが保持するウインドウ表示・広告更新処理を行います。
            /// </summary>
            public static void Show()
            {
                // The entry point of this class is named Show; it creates the instance on first
                // use and then opens the window.
                if (singleton == null) { Init(); }
                singleton.StartAd();
            }

            void StartAd()
            {
                // Besides the review prompt and the other two windows, this window also refuses to
                // open over itself.
                if (FiveStarReview.displaying) { return; }
                if (AppStartTimeRectangleAd.isVisible) { return; }
                if (AppFinishTimeConfirmAd.isVisible) { return; }
                if (isVisible) { return; }

                AdManager adManager = AdManager.GetInstance();
                List<AdBase> restoreTargetADs = adManager.GetVisibleADs();
                adManager.Hide(restoreTargetADs);
                adManager.Get("FullScreenAdIcon").Show();
                adManager.Get("FullScreenAdRectangle").Show();

                isVisible = true;

                // Same close sequence as the quit dialog: destroy the window, restore the back
                // key, hide both ads, show the snapshot again, clear isVisible.
                finishAction = delegate()
                {
                    UnityEngine.Object.Destroy(window);
                    Control.SetBackKeyEvent(backKeyEventBackUp);
                    adManager.Get("FullScreenAdIcon").Hide();
                    adManager.Get("FullScreenAdRectangle").Hide();
                    adManager.Show(restoreTargetADs);
                    isVisible = false;
                };

                backKeyEventBackUp = Control.GetBackKeyEvent();
                // The back key closes the window through finishAction, like the close button; the
                // wrapper reads the field when pressed, so it runs the latest finishAction.
                Control.SetBackKeyEvent(delegate()
                {
                    finishAction();
                });

                window = new GameObject("FullScreenAd");
                window.transform.parent = LS.LS_Layout.transform;
                window.layer = window.transform.parent.gameObject.layer;
                window.transform.localScale = new Vector3(1, 1, 1);

                //タッチイベント吸収用 + alpha_gray背景
                UISprite back_alpha = NGUITools.AddSprite(window, LS.LS_Atlas, "alpha_gray");
                UIPanel panel = window.AddComponent<UIPanel>();
                panel.depth = LS.mostFrontPositionDepth - 30;
                back_alpha.width = (int)dornetroUnityPlugin2.BASE_WIDTH + 4;
                back_alpha.height = (int)(dornetroUnityPlugin2.BASE_HEIGHT) + 4;
                NGUITools.AddWidgetCollider(back_alpha.gameObject);

                Func<int, int, string, UISprite> AddObject = delegate(int x, int y, string spriteName)
                {
                    UISprite sprite = NGUITools.AddSprite(window, LS.LS_Atlas, spriteName);
                    sprite.MakePixelPerfect();
                    sprite.transform.localPosition = new Vector3(x, y, 0);
                    return sprite;
                };

                UISprite back_normal = NGUITools.AddSprite(window, LS.LS_Atlas, "appStartRectangle_back");
                back_normal.MakePixelPerfect();
                // 380 * 2 + 20 = 780 units high, around the cap pieces at y ±380.
                back_normal.height = 380 * 2 + 20;

                AddObject(1, 380, "appStartRectangle_back_top");
                AddObject(1, -380, "appStartRectangle_back_bottom");
                // The close button sits above and to the right of the centre, next to the top cap.
                UISprite _peke = AddObject(307, 394, "appStartRectangle_peke");

                ClickEvent.SetOnClickEvent(_peke.gameObject, finishAction);
            }

            public GameObject window;
            public Action backKeyEventBackUp;
            public Action finishAction;
        }
    }

    #region Blowfish
    public partial class LS
    {
        public partial class Blowfish
        {
            /// <summary>
            /// Per-instance generator used only for random IVs in SetRandomIV.
            /// </summary>
            private System.Security.Cryptography.RNGCryptoServiceProvider randomSource;

            /// <summary>
            /// Four 256-entry S-boxes and the 18-entry P-array, all rewritten from the key by
            /// SetupKey.
            /// </summary>
            private uint[] bf_s0;
            private uint[] bf_s1;
            private uint[] bf_s2;
            private uint[] bf_s3;
            private uint[] bf_P;

            /// <summary>
            /// Copy of the caller's key, so changing the caller's array afterwards does not affect
            /// this instance.
            /// </summary>
            private byte[] key;
            /// <summary>
            /// Left and right 32-bit halves of the block that encipher works on; SetupKey starts
            /// them at zero and reads them after each call.
            /// </summary>
            private uint xl_par;
            private uint xr_par;

            /// <summary>
            /// 8-byte IV for CBC mode; IVSet tells Encrypt_CBC(string) whether it must generate one
            /// first.
            /// </summary>
            private byte[] InitVector;
            private bool IVSet;

            /// <summary>
            /// Only stored and returned through NonStandard in this code.
            /// </summary>
            private bool nonStandardMethod;


            /// <summary>
            /// バイナリ形式の暗号化キーを使って、暗号化クラスを初期化します。
            /// </summary>
            /// <param name="cipherKey">鍵（暗号化キー）</param>
            public Blowfish(byte[] cipherKey)
            {
                randomSource = new System.Security.Cryptography.RNGCryptoServiceProvider();

                // The tables are built once here, and every later encrypt or decrypt reuses them.
                SetupKey(cipherKey);
            }


            /// <summary>
            /// 16進数形式の暗号化キーを使って、暗号化クラスを初期化します。
            /// </summary>
            /// <param name="hexKey">暗号化キー（16進数形式）</param>
            public Blowfish(string hexKey)
            {
                randomSource = new System.Security.Cryptography.RNGCryptoServiceProvider();

                // The key arrives as hex text and is converted by HexToByte before the schedule is
                // built.
                SetupKey(HexToByte(hexKey));
            }


            public static System.Random rand = new System.Random();

            /// <summary>
            /// Shared generator for GetRandomAlphanumeric, separate from each instance's
            /// randomSource.
            /// </summary>
            private static System.Security.Cryptography.RNGCryptoServiceProvider secureRandom = new System.Security.Cryptography.RNGCryptoServiceProvider();

            /// <summary>
            /// DORNETRO Webオプション専用のBlowfish暗号化を行います
            /// </summary>
            public static string GetDornetroBlowfishEncodedText(string sourceText, string passwordText)
            {
                // An 8-character token from a 62-character alphabet becomes the IV; each character
                // is one UTF-8 byte, so the IV has exactly the 8 bytes the IV setter requires.
                string token = GetRandomAlphanumeric(8);
                // The password's UTF-8 bytes are the key, so the password may be at most 56 bytes
                // long.
                Blowfish blowfish = new Blowfish(System.Text.Encoding.UTF8.GetBytes(passwordText));
                blowfish.IV = System.Text.Encoding.UTF8.GetBytes(token);
                byte[] bytes = blowfish.Encrypt_CBC(System.Text.Encoding.UTF8.GetBytes(sourceText));

                string ret = System.Convert.ToBase64String(bytes);
                // Base64 is made URL-safe by turning '+' into '-' and '/' into '_', and the token
                // goes in front in clear, so the output is 8 token characters followed by the
                // encoded ciphertext.
                ret = token + ret.Replace('+', '-').Replace('/', '_').PadRight(ret.Length + (4 - ret.Length % 4) % 4, '=');

                return ret;
            }

            public static string GetDornetroBlowfishDecodedText(string cipherText, string passwordText)
            {
                // Reverses GetDornetroBlowfishEncodedText: the first 8 characters are the IV
                // token, and the rest is URL-safe Base64 mapped back to standard Base64 before
                // decoding. Input shorter than 8 characters makes Substring throw.
                string token = cipherText.Substring(0, 8);
                cipherText = cipherText.Substring(8);
                cipherText = cipherText.Replace('-', '+').Replace('_', '/');
                byte[] bytes = System.Convert.FromBase64String(cipherText);

                Blowfish blowfish = new Blowfish(System.Text.Encoding.UTF8.GetBytes(passwordText));
                blowfish.IV = System.Text.Encoding.UTF8.GetBytes(token);
                cipherText = System.Text.Encoding.UTF8.GetString(blowfish.Decrypt_CBC(bytes));
                // Only trailing NUL characters are trimmed here, while Decrypt_CBC(string) removes
                // every NUL.
                return cipherText.TrimEnd(new char[1]);
            }

            public static string GetRandomAlphanumeric(int length)
            {
                // 62 symbols: 10 digits, then 26 lowercase and 26 uppercase letters.
                string characters = @"0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                System.Text.StringBuilder sb = new System.Text.StringBuilder(length);
                byte[] randomBytes = new byte[4];

                for (int i = 0; i < length; i++)
                {
                    secureRandom.GetBytes(randomBytes);
                    // Each character takes a fresh 32-bit value from the shared generator, reduced
                    // modulo 62. For example, a value of 100 gives index 38, which is 'C', since
                    // digits fill 0-9, lowercase 10-35 and uppercase 36-61.
                    int p = (int)(BitConverter.ToUInt32(randomBytes, 0) % (uint)characters.Length);
                    Char ch = characters[p];
                    sb.Append(ch);
                }

                return sb.ToString();
            }





            /// <summary>
            /// 暗号化します。
            /// </summary>
            /// <param name="pt">平文</param>
            /// <returns>暗号文</returns>
            public string Encrypt_CBC(string pt)
            {
                // A random IV is generated only when none was set, so an instance used again keeps
                // the earlier IV for every later message.
                if (!IVSet)
                {
                    SetRandomIV();
                }
                // The hex IV, 16 characters long, is placed in front of the hex ciphertext.
                return ByteToHex(InitVector) + ByteToHex(Encrypt_CBC(System.Text.Encoding.UTF8.GetBytes(pt)));
            }


            /// <summary>
            /// 復号化します。
            /// </summary>
            /// <param name="ct">暗号文</param>
            /// <returns>平文</returns>
            public string Decrypt_CBC(string ct)
            {
                // The first 16 hex characters are the 8-byte IV written by Encrypt_CBC(string);
                // assigning them replaces any IV set before.
                IV = HexToByte(ct.Substring(0, 16));
                // Every NUL character is removed from the decoded text, not only trailing ones.
                return System.Text.Encoding.UTF8.GetString(Decrypt_CBC(HexToByte(ct.Substring(16)))).Replace("\0", string.Empty);
            }

            /// <summary>
            /// 復号化します。
            /// </summary>
            /// <param name="ct">暗号文（バイト列）</param>
            /// <returns>平文（バイト列）</returns>
            public byte[] Decrypt_CBC(byte[] ct)
            {
                return Crypt_CBC(ct, true);
            }

            /// <summary>
            /// 暗号化します。
            /// </summary>
            /// <param name="pt">平文（バイト列）</param>
            /// <returns>暗号文（バイト列）</returns>
            public byte[] Encrypt_CBC(byte[] pt)
            {
                return Crypt_CBC(pt, false);
            }

            /// <summary>
            /// 暗号化します。
            /// </summary>
            /// <param name="pt">平文</param>
            /// <returns>暗号文</returns>
            public string Encrypt_ECB(string pt)
            {
                // 文字列をバイト列に変換
                return ByteToHex(Encrypt_ECB(System.Text.Encoding.UTF8.GetBytes(pt)));

            }


            /// <summary>
            /// 復号化します。
            /// </summary>
            /// <param name="ct">暗号文</param>
            /// <returns>平文</returns>
            public string Decrypt_ECB(string ct)
            {
                // 16進数の文字列を数字のバイト列に変換

                // 文字列をバイト列に変換
                return System.Text.Encoding.UTF8.GetString(Decrypt_ECB(HexToByte(ct))).Replace("\0", string.Empty);
            }

            /// <summary>
            /// 暗号化します。
            /// </summary>
            /// <param name="pt">平文（バイト列）</param>
            /// <returns>暗号文（バイト列）</returns>
            public byte[] Encrypt_ECB(byte[] pt)
            {
                return Crypt_ECB(pt, false);

            }


            /// <summary>
            /// 復号化します。
            /// </summary>
            /// <param name="ct">暗号文（バイト列）</param>
            /// <returns>平文（バイト列）</returns>
            public byte[] Decrypt_ECB(byte[] ct)
            {
                return Crypt_ECB(ct, true);

            }


            /// <summary>
            /// 初期化ベクトル（IV）
            /// CBCモードに使用する、8byteのバイト列。もし設定しない場合、ランダムで初期化ベクトルを設定します。
            /// 必ず復号化するまで、初期化ベクトルを保持してください。
            /// </summary>
            public byte[] IV
            {
                get
                {
                    return InitVector;
                }
                set
                {
                    // Blowfish works on 8-byte blocks, so only an 8-byte IV is accepted; any other
                    // length throws and leaves the current IV unchanged.
                    if (value.Length == 8)
                    {
                        InitVector = value;
                        IVSet = true;
                    }
                    else
                    {
                        throw new Exception("Invalid IV size.");
                    }
                }
            }


            /// <summary>
            /// 擬似乱数（疑似乱数）を使っても、非規格の暗号方式の利用可否フラグ
            /// </summary>
            public bool NonStandard
            {
                get
                {
                    return nonStandardMethod;
                }
                set
                {
                    nonStandardMethod = value;
                }
            }


            public byte[] SetRandomIV()
            {
                // Replaces the IV with 8 bytes from this instance's cryptographic generator and
                // marks it set; the bytes are returned so the caller can keep them for decryption.
                InitVector = new byte[8];
                randomSource.GetBytes(InitVector);
                IVSet = true;
                return InitVector;
            }


            #region 内部関数


            /// <summary>
            /// 暗号化キーから、P-ボックスとS-ボックスを設定する
            /// </summary>
            /// <param name="cipherKey"></param>
            private void SetupKey(byte[] cipherKey)
            {
                //リテラル値をメソッドで生成
                bf_P = SetupP();
                bf_s0 = SetupS0();
                bf_s1 = SetupS1();
                bf_s2 = SetupS2();
                bf_s3 = SetupS3();


                // A key longer than 56 bytes throws here, after the tables were reset but before
                // any of them is keyed.
                key = new byte[cipherKey.Length];

                if (cipherKey.Length > 56)
                {
                    throw new Exception("Key too long. 56 bytes required.");
                }

                Buffer.BlockCopy(cipherKey, 0, key, 0, cipherKey.Length);

                // num walks through the key four bytes at a time, wrapping modulo its length, so a
                // short key repeats. With key bytes 01 02 03 the first word is 0x01020301 and num
                // becomes 1, so the second word is 0x02030102. An empty key makes the modulo
                // divide by zero.
                int num = 0;
                uint temp;
                for (int i = 0; i < 18; i++)
                {
                    temp = (((uint)key[num % cipherKey.Length] * 256 + key[(num + 1) % cipherKey.Length]) * 256 + key[(num + 2) % cipherKey.Length]) * 256 + key[(num + 3) % cipherKey.Length];
                    bf_P[i] = bf_P[i] ^ temp;
                    num = (num + 4) % cipherKey.Length;
                }

                // The schedule starts from an all-zero block; each encipher call works on xl_par
                // and xr_par in place, so every output becomes the input of the next call.
                xl_par = 0x00000000;
                xr_par = 0x00000000;

                // Nine encryptions replace the 18 P entries in pairs, then 128 per S-box replace
                // their 256 entries, 521 in all. The order matters because each step uses the
                // tables as they were already updated.
                for (int i = 0; i < 18; i += 2)
                {
                    encipher();
                    bf_P[i] = xl_par;
                    bf_P[i + 1] = xr_par;
                }

                for (int i = 0; i < 256; i += 2)
                {
                    encipher();
                    bf_s0[i] = xl_par;
                    bf_s0[i + 1] = xr_par;
                }

                for (int i = 0; i < 256; i += 2)
                {
                    encipher();
                    bf_s1[i] = xl_par;
                    bf_s1[i + 1] = xr_par;
                }

                for (int i = 0; i < 256; i += 2)
                {
                    encipher();
                    bf_s2[i] = xl_par;
                    bf_s2[i + 1] = xr_par;
                }

                for (int i = 0; i < 256; i += 2)
                {
                    encipher();
                    bf_s3[i] = xl_par;
                    bf_s3[i + 1] = xr_par;
                }

            }

            #endregion
        }

    }
    #endregion

}
