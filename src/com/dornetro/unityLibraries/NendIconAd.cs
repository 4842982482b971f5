/*
 * Places a grid of icon ads from the NendUnityPlugin library, described by a ParamSet. ParamSet
 * holds account IDs, the icon list, margins and a Unity-space position; its builder methods return
 * the same instance so calls can be chained, and Gravities recomputes x and y from the current
 * size and margins. NendAdIconDornetroBridge copies a ParamSet into the library's NendAdIcon
 * fields when paramSet is assigned, and ForceCreate then calls Create. Move converts Unity
 * coordinates to device scale and sends a new layout to the icon view.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using NendUnityPlugin.AD;

namespace com.dornetro.unityLibraries
{
    public partial class LS
    {
        public partial class NendIconAd : AdBase
        {
            /// <summary>
            /// Unity座標で指定した位置に移動させます。
            /// </summary>
            public override void Move(int newX, int newY)
            {
                // Unity coordinates are converted with the banner ad's helper, so icon and banner
                // placement use the same scale.
                Vector2 currentPos = NendBannerAd.ParamSet.UnityMetricsToDeviceScale(newX, newY);

                NendUnityPlugin.Layout.NendAdIconLayoutBuilder layoutBuilder = new NendUnityPlugin.Layout.NendAdIconLayoutBuilder();
                // Title visibility and colour are set for each icon index from the ParamSet, one
                // entry per item in icons.
                for (int i = 0; i < _paramSet.icons.Count; i++)
                {
                    layoutBuilder.TitleVisible(i, _paramSet.titleVisible);
                    layoutBuilder.TitleColor(i, _paramSet.titleColor);
                }

                // Gravity is passed as the raw value 48, and the converted position becomes the
                // left margin and, negated, the top margin; _paramSet's own x and y are not
                // updated.
                layoutBuilder
                     .Gravity(48)
                     .MarginLeft(currentPos.x)
                     .MarginTop(- currentPos.y);
                nendAdIcon.Layout(layoutBuilder);
            }

            /// <summary>
            /// DORNETRO特案内で利用するNENDアイコン広告
            /// </summary>
            class NendAdIconDornetroBridge : NendUnityPlugin.AD.NendAdIcon
            {
                ParamSet _paramSet;
                public NendAdIconDornetroBridge() { }
                /// <summary>
                /// Assigning paramSet copies its values into the base icon ad's account, log,
                /// orientation, gravity, margin and icon fields; later changes to the ParamSet are
                /// not picked up until it is assigned again.
                /// </summary>
                public ParamSet paramSet
                {
                    get { return _paramSet; }
                    set
                    {
                        _paramSet = value;

                        //値の入れ替え
                        var pSet = _paramSet;
                        // Each platform gets its own key and spot ID; left unset, they are an
                        // empty key and spot -1.
                        account = new NendAd.Account();
                        account.android = new NendAd.NendID();
                        account.android.apiKey = pSet.android_APIKey;
                        account.android.spotID = pSet.android_spotId;
                        account.iOS = new NendAd.NendID();
                        account.iOS.apiKey = pSet.iOS_APIKey;
                        account.iOS.spotID = pSet.iOS_spotId;
                        this.outputLog = pSet.logEnable;
                        this.orientation = pSet.orientation;
                        this.gravity = pSet.gravities;
                        this.margin = new NendAd.Margin();
                        this.margin.left = pSet.leftMargin;
                        this.margin.right = pSet.rightMargin;
                        this.margin.top = pSet.topMargin;
                        this.margin.bottom = pSet.bottomMargin;
                        // ToArray takes a snapshot of the list, so icons added to it afterwards
                        // are not included.
                        this.icon = pSet.icons.ToArray();
                    }
                }

                /// <summary>
                /// 何も処理をせず生成する
                /// </summary>
                public void ForceCreate()
                {
                    // Calls the base Create with none of the other set-up steps.
                    Create();
                }
            }

            /// <summary>
            /// パラメータセットを格納するクラス
            /// </summary>
            public class ParamSet : IAdParamSet
            {
                public NendUnityPlugin.Common.Orientation orientation;
                public bool logEnable = false;
                // 広告枠のパラメータ

                #region マージン
                public float leftMargin = 0;
                public float rightMargin = 0;
                public float topMargin = 0;
                public float bottomMargin = 0;
                #endregion

                /// <summary>
                /// Null until IconSetting fills it; the width getter and Move both read its Count.
                /// </summary>
                public List<NendUnityPlugin.AD.NendAd.Icon> icons;

                public string android_APIKey = string.Empty;
                public int android_spotId = -1;
                public string iOS_APIKey = string.Empty;
                public int iOS_spotId = -1;

                /// <summary>
                /// Defaults to horizontal centring only; Gravities and SetByUnityPosition replace
                /// it.
                /// </summary>
                public NendUnityPlugin.Common.Gravity[] gravities = new NendUnityPlugin.Common.Gravity[] { NendUnityPlugin.Common.Gravity.CENTER_HORIZONTAL };
                
                public int pluginIndex = 0;

                public bool titleVisible = true;
                public string titleColor = "#000000";

                public int x = 0;
                /// <summary>
                /// -1 means unset; the y getter then stores a default 350 units above the bottom
                /// edge, for example -1136/2 + 50 + 300 = -218 if BASE_HEIGHT were 1136.
                /// </summary>
                public int _y = -1;
                /// <summary>
                /// LSのy座標。
                /// </summary>
                public int y
                {
                    set { _y = value; }
                    get
                    {
                        if (_y == -1) { _y = 0 - (int)dornetroUnityPlugin2.BASE_HEIGHT / 2 + (50) + (300); }
                        return _y;
                    }
                }

                /// <summary>
                /// -1 means unset; the getter then caches 160 per icon, capped at 640, so 3 icons
                /// give 480 and 4 or more give 640. Once cached, the value is not recomputed when
                /// icons changes.
                /// </summary>
                public int _width = -1;
                /// <summary>
                /// LSの横幅
                /// </summary>
                public int width
                {
                    set { _width = value; }
                    get
                    {
                        if (_width == -1) {              
                            _width = (icons.Count * 160);
                            if (_width > 640)
                            {
                                _width = 640;
                            }
                        }
                        return _width;
                    }
                }

                public int _height = -1;
                /// <summary>
                /// LSの縦幅
                /// </summary>
                public int height
                {
                    set { _height = value; }
                    get
                    {
                        // The default of 150 is stored through the setter, so later reads return
                        // it directly.
                        if (_height == -1) { height = 150; }
                        return _height;
                    }
                }

                public AdBase GenerateAd()
                {
                    return new NendIconAd(this);
                }

                public string key
                {
                    get;
                    set;
                }

                /// <summary>
                /// Each builder method sets its fields and returns this, so calls can be chained.
                /// </summary>
                public ParamSet Key(string key)
                {
                    this.key = key;
                    return this;
                }
                public ParamSet APIKey(string android, string iOS)
                {
                    android_APIKey = android;
                    iOS_APIKey = iOS;
                    return this;
                }
                public ParamSet SpotID(int android, int iOS)
                {
                    android_spotId = android;
                    iOS_spotId = iOS;
                    return this;
                }
                public ParamSet LogEnabled(bool logEnable)
                {
                    this.logEnable = logEnable;
                    return this;
                }
                /// <summary>
                /// Positions are computed right away from the current width, height and margins, so
                /// those, and icons for the default width, must be set before this call.
                /// </summary>
                public ParamSet Gravities(NendUnityPlugin.Common.Gravity[] gravities)
                {
                    this.gravities = gravities;
                    UpdatePositionByGravities();
                    return this;
                }
                void UpdatePositionByGravities()
                {
                    // Gravities apply in array order, each setting x or y, and a later entry for
                    // the same axis overrides an earlier one. If BASE_WIDTH were 640, a width of
                    // 480 and leftMargin 10 would give LEFT x = -320 + 240 + 10 = -70.
                    foreach(var grav in gravities)
                    {
                        switch(grav)
                        {
                            case NendUnityPlugin.Common.Gravity.LEFT:
                                this.x = (int)(-dornetroUnityPlugin2.BASE_WIDTH/2 + this.width/2 + this.leftMargin);
                                break;
                            case NendUnityPlugin.Common.Gravity.RIGHT:
                                this.x = (int)(dornetroUnityPlugin2.BASE_WIDTH/2 - this.width/2 - this.rightMargin);
                                break;
                            case NendUnityPlugin.Common.Gravity.TOP:
                                this.y = (int)(dornetroUnityPlugin2.BASE_HEIGHT/2 - this.height/2 - this.topMargin);
                                break;
                            case NendUnityPlugin.Common.Gravity.BOTTOM:
                                this.y = (int)(-dornetroUnityPlugin2.BASE_HEIGHT/2 + this.height/2 + this.bottomMargin);
                                break;
                            case NendUnityPlugin.Common.Gravity.CENTER_VERTICAL:
                                this.y = 0;
                                break;
                            case NendUnityPlugin.Common.Gravity.CENTER_HORIZONTAL:
                                this.x = 0;
                                break;
                        }
                    }
                }

                /// <summary>
                /// アイコン設定
                /// </summary>
                /// <param name="size">アイコンサイズ</param>
                /// <param name="spaceEnabled">アイコン間のスペースを表示するか</param>
                /// <param name="titleVisible">アイコンテキスト表示</param>
                /// <param name="titleColor">アイコンテキストカラー</param>
                /// <param name="gravities">配置設定</param>
                public ParamSet IconSetting(int size = 75, bool spaceEnabled = true, bool titleVisible = true, string titleColor = "#000000", NendUnityPlugin.Common.Gravity[] gravities = null, 
                    float leftMargin = 0, float rightMargin = 0, float topMargin = 0, float bottomMargin = 0, int nums = 4)
                { 
                    // More than six icons throws before anything is changed; zero or a negative
                    // nums gives an empty list.
                    if(nums >6){
                        throw new UnityEngine.UnityException("NENDアイコン広告の最大数は6です（マニュアル24ページ参照）。nums=" + nums);
                    }
                    this.titleVisible = titleVisible;
                    this.titleColor = titleColor;
                    // The icon list is replaced, not appended to, and every icon gets the same
                    // size, spacing, title and margin settings; the gravities argument goes to
                    // each icon, not to ParamSet.gravities.
                    icons = new List<NendUnityPlugin.AD.NendAd.Icon>();
                    for (int i = 0; i < nums; i++)
                    {
                        NendUnityPlugin.AD.NendAd.Icon icon = new NendUnityPlugin.AD.NendAd.Icon();
                        icon.size = size;
                        icon.spaceEnabled = spaceEnabled;
                        icon.titleVisible = titleVisible;
                        icon.titleColor = titleColor;
                        icon.gravity = gravities;

                        icon.margin = new NendUnityPlugin.AD.NendAd.Margin();
                        icon.margin.left = leftMargin;
                        icon.margin.right = rightMargin;
                        icon.margin.top = topMargin;
                        icon.margin.bottom = bottomMargin;
                        icons.Add(icon);
                    }
                    return this; 
                }

                /// <summary>
                /// Unity上での、位置を指定します。
                /// </summary>
                public ParamSet SetByUnityPosition(int x, int y)
                {
                    // The position is held in leftMargin and bottomMargin after conversion, while
                    // x and y are zeroed and gravities centre on both axes; setting y to 0 also
                    // replaces the -1 default.
                    this.gravities = new NendUnityPlugin.Common.Gravity[] { NendUnityPlugin.Common.Gravity.CENTER_VERTICAL, NendUnityPlugin.Common.Gravity.CENTER_HORIZONTAL };
                    this.x = 0;
                    this.y = 0;
                    Vector2 pos = com.dornetro.unityLibraries.LS.NendBannerAd.ParamSet.UnityMetricsToDeviceScale(x, y);
                    this.leftMargin = pos.x;
                    this.bottomMargin = pos.y;
                    return this; 
                }
                

            }
        }
        

    }
}
