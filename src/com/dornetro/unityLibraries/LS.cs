/*
 * Runs a per-frame update that advances easing, handles black-out, pending scene loads, layout
 * switches and the back key, performs one-time first-frame prompts, and then runs the active
 * layout's own Loop. It also keeps the root layout object and the NGUI atlas that dummy ad sprites
 * draw from, so Set_LS_Layout has to come before Set_LS_Atlas and before the first dummy ad. Ads
 * are created from IAdParamSet objects through GenerateAd and stored by string key in AdManager,
 * whose lookups and bulk operations throw until Init(int) has been called on the instance. Each ad
 * kind keeps its own visible flag, and hiding moves or hides the ad instead of destroying it, so
 * Show can put it back where it was.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace com.dornetro.unityLibraries
{
	public partial class LS {
		
		/// <summary>
		/// Root object for LS-owned UI; Set_LS_Atlas, Set_LS_AtlasFromHierarchy and the first
		/// DummyAd all read it, so it must be set through Set_LS_Layout first.
		/// </summary>
		static GameObject LS_Layout;
		/// <summary>
		/// Only applied when Set_LS_Layout has to add a new UIPanel, so changing it after that call
		/// leaves the existing panel's depth alone.
		/// </summary>
		static public int	LS_LayoutDepth 				= 1000;
		static bool debugMode_private 			= false;
		public static bool debugMode{
			get{return false;}
			set{debugMode_private = value;}
		}
		/// <summary>
		/// Atlas that DummyAd sprites are taken from, set either by loading resources or by handing
		/// over a UIAtlas already in the scene.
		/// </summary>
		static UIAtlas LS_Atlas;
		/// <summary>
		/// The dummy ad panel is given this depth minus 10, read once when the first dummy ad is
		/// created; with the default of 100 that panel gets depth 90.
		/// </summary>
		public static int mostFrontPositionDepth = 100;
		/// <summary>
		/// Becomes true after the first-frame block in Loop has run, so that block runs only once.
		/// </summary>
		public static bool fisrtLoopProcess_MostFrontContents = false;

		//カメラの中心位置
		public static Vector3 centerOfStagePosition = new Vector3(0,0,0);
		//カメラ外の位置
		public static Vector3 outerOfStagePosition  = new Vector3(1500,0,0);//カメラの外に飛ばしたい時に
		
		
		/// <summary>
		/// Meant to be called once per frame; the order of steps decides what still runs during a
		/// black-out.
		/// </summary>
		static public void Loop(){
			
			// Easing advances before any early return, so eased values keep moving even while a
			// black-out is in progress.
			Easing.Loop();
			
			// While the black-out step runs, scene loads, layout switches, the back key and the
			// layout's Loop all wait for a later frame.
			if(Effect.blackOuting)
			{
				//ブラックアウト
				Effect.BlackOut();
				return;
			}
			
			if(SceneControl.changingScene)
			{
				// The flag is cleared before LoadLevel, so the load is requested once even though
				// Loop runs every frame.
				SceneControl.changingScene = false;
				Application.LoadLevel(SceneControl.loadingSceneName);
			}
			// The switch happens before the back key and the layout loop, so unless the screen is
			// blacked out the newly active layout's Loop runs in this same frame.
			if(Control.changingScenery)
			{
				//シーン転送
				Control.SetActiveLayout(Control.changingSceneryName);
			}
			Control.BackKey();
			// This runs on the first frame that gets past the black-out check above, which need
			// not be the first call; each prompt runs only if its own waiting flag is set.
			if( ! fisrtLoopProcess_MostFrontContents ){
				if( AppStartTimeRectangleAd.waitingFirstLoop ){
					AppStartTimeRectangleAd.Run();
				}
				if( FiveStarReview.waitingFirstLoop ){
					FiveStarReview.display();
				}
				fisrtLoopProcess_MostFrontContents = true;
			}
			
			// A second check: even when no black-out step ran above, the layout's Loop is skipped
			// while IsBlackOut reports true, though scene handling and the back key already ran
			// this frame.
			if(Effect.IsBlackOut())
			{
				return;
			}
			//表示中のシーン構成のループを行う
			Control.scripts[Control.activeLayout].Loop();
		}
		//ゲーム開始直前に１度だけ呼ぶ
		static public void GameStart(){
			if(debugMode){
				Debug.LogWarning("LSはデバッグモードで動作中！\nデバッグモードは、通常LS.GameStart();の直前で設定されています。");
				if( LS.Globals.androidPackage == string.Empty ){
					Debug.LogWarning( "Androidパッケージ名が未設定です" );
				}
				if( LS.Globals.dornetroAppId_iOS == string.Empty ){
					Debug.LogWarning( "iOS社内アプリIDが未設定です" );
				}
				if( LS.Globals.dornetroAppId_android == string.Empty ){
					Debug.LogWarning( "Android社内アプリIDが未設定です" );
				}
				if( LS.Globals.appAppleId == string.Empty ){
					Debug.LogWarning( "appAppleIdが未設定です" );
				}
				//テクスチャフォーマットチェック
				float mega = 0;
				// Each atlas in the scene is checked; any texture not in RGBA4444 gets a warning,
				// and its size is added to the running total below.
				for(int i = 0; i < GameObject.FindObjectsOfType(typeof(UIAtlas)).Length;i++){
					Texture2D tex = (Texture2D)(((UIAtlas)GameObject.FindObjectsOfType(typeof(UIAtlas))[i]).spriteMaterial.mainTexture);
					if(tex.format != TextureFormat.RGBA4444){
						Debug.LogWarning("テクスチャ '" + tex.name + "' のフォーマットが間違っている可能性があります\n規定のフォーマットは以下の通りです\nTexture Type : Advanced\nGenerate Mip Maps : false\nFormat : Automatic 16 bits\n");
					}
					// Adds the texture area in units of one 1024x1024 texture, so a 2048x1024
					// texture adds 2.0 and a 512x512 one adds 0.25.
					mega += tex.width * tex.height / (1024.0f * 1024.0f);
				}
				Debug.LogWarning("現在、1024ピクセル換算で" + mega + "枚のテクスチャが使用されています\n38.5枚までは正常動作することが確認されています" );
			}
			// Every layout is initialized before the first one is made active, so the first
			// SetActiveLayout works on initialized layouts.
			Control.CallAllSceneryInitialize();
			//一番最初に読み込まれる画面を指定
			Control.SetActiveLayout(Control.gameFirstSencery);	//SceneEndDialog SceneGame SceneIntro SceneMainMenu SceneMoreGameList SceneOption SceneStart
		}
		/// <summary>
		/// Stores the layout and adds a UIPanel only if it has none; a panel that is already
		/// present keeps its own depth.
		/// </summary>
		static public void Set_LS_Layout(GameObject layout){
			LS_Layout = layout;//タグで探しても良い
			if( LS_Layout.GetComponent<UIPanel>() == null){
				LS_Layout.AddComponent<UIPanel>().depth = LS_LayoutDepth;;
			}
		}
		/// <summary>
		/// Adds a new UIAtlas component to LS_Layout on every call and loads its material and
		/// sprite data from Resources by name; without a layout it logs an error and leaves
		/// LS_Atlas unchanged.
		/// </summary>
		static public void Set_LS_Atlas(string atlasResouce, string textResouce){
			//アトラスリソース、テキストリソース名
			//固まっていると、大きすぎる、無駄が合って最適化しにくい。共用部分はまとめたい
			if(LS_Layout == null){
				Debug.LogError("LS :  LS_Layout is not set!");
				return;
			}
			LS_Atlas = LS_Layout.AddComponent<UIAtlas>();
			LS_Atlas.spriteMaterial 	= Resources.Load(atlasResouce) as Material;
			// Both loads use "as", so a resource that is missing or of the wrong type reaches the
			// atlas as null.
			NGUIJson.LoadSpriteData(LS_Atlas, Resources.Load(textResouce) as TextAsset);
		}
		/// <summary>
		/// Uses an atlas already present in the scene instead of loading one, but still refuses to
		/// run until LS_Layout has been set.
		/// </summary>
		static public void Set_LS_AtlasFromHierarchy(UIAtlas UA){
			if(LS_Layout == null){
				Debug.LogError("LS :  LS_Layout is not set!");
				return;
			}
			LS_Atlas = UA;
		}
		
		//クリアボタンなどを押されたとき、staticメソッド + staticメンバのRefreshを呼ぶ
		static public void RefreshAllLSStatics(){
			// Resets the settings of these four helper classes only; LS's own statics, such as the
			// layout, the atlas and the registered ads, are not touched here.
			Effect.RefreshAllSetting();
			ClickEvent.RefreshAllSetting();
			Control.RefreshAllSetting();
			Sound.RefreshAllSetting();
		}

		/// <summary>
		/// Shared visibility flag and screen rect for every ad kind; ads start visible, and
		/// subclasses override Show, Hide and Move to do the real work and flip _isVisible.
		/// </summary>
		public abstract class AdBase{
			protected bool	_isVisible = true;
			public bool IsVisible{
				get{
					return _isVisible;
				}
			}
			/// <summary>
			/// Screen-space rect that the i-mobile ads compute and pass to the native plugin; the
			/// other ad kinds leave it at zero.
			/// </summary>
			protected Rect	_rect = new Rect(0,0,0,0);
			protected Rect	rect{
                get{
                    return _rect;
                }
                set{
                    _rect = value;
                }
            }
			/// <summary>
			/// The base versions only return early, so a subclass that does not override Show, Hide
			/// or Move gets a method that does nothing.
			/// </summary>
			public virtual void Show(){
				if(_isVisible){
					return;
				}
			}
			public virtual void Hide(){
				if(!_isVisible){
					return;
				}
			}
			/// <summary>
			/// Routes to the overridden Show or Hide, so each subclass's own guard applies and
			/// asking for the current state does nothing.
			/// </summary>
			public virtual void SetVisibility(bool IsVisible){
				if(IsVisible){
					Show();
				}else{
					Hide();
				}
			}
			public virtual void Move(int x, int y){
			}
		}
		/// <summary>
		/// The ad dictionary is static while the inited flag belongs to the instance, so Init()
		/// gives a fresh instance that is not inited yet but still holds every registered ad; Purge
		/// clears both.
		/// </summary>
		public class AdManager
		{
			private static AdManager singleton;
			private AdManager(){}
			
			private static Dictionary<string, AdBase> ads = new Dictionary<string, AdBase>();
				
			/// <summary>
			/// Replaces the instance, which resets inited to false until Init(int) is called again;
			/// the registered ads stay in the static dictionary.
			/// </summary>
			public static void Init(){
				singleton = new AdManager();
			}
			/// <summary>
			/// Drops the instance and every ad reference; the ads' game objects and native banners
			/// are not hidden or destroyed here.
			/// </summary>
			public static void Purge(){
				singleton = null;
				ads = new Dictionary<string, AdBase>();
			}
			/// <summary>
			/// Creates the instance on first use, but the instance still needs Init(int) before the
			/// other methods will work.
			/// </summary>
			public static AdManager GetInstance(){
				if (singleton == null){
					Init();
				}
				return singleton;
			}
			//inited management
			private bool inited = false;
			private int iMobilePublisherId = -1;
			/// <summary>
			/// Stores the publisher id, passes it to the native plugin and marks the instance
			/// ready; every other instance method checks this flag.
			/// </summary>
			public void Init(int iMobilePublisherId){
				this.iMobilePublisherId = iMobilePublisherId;
				dornetroUnityPlugin2.setIMobilePublisherId( this.iMobilePublisherId);
				inited = true;
			}
			
			/// <summary>
			/// Registers each param set in order, and GenerateAd creates the ad, along with any
			/// native banner, at this point. For Add(a, b, a), a and b are added and the third set
			/// throws, leaving the first two registered.
			/// </summary>
			public void Add(params IAdParamSet[] paramSets){
				InitErrorCheckSub("Add()");
				foreach(var paramSet in paramSets){
					// The key is checked before GenerateAd, so a duplicate key never creates a
					// second native ad.
					if(ads.ContainsKey(paramSet.key)){
						throw new UnityException("Add() : conflict ad key. key=" + paramSet.key);
					}
					ads[paramSet.key] = paramSet.GenerateAd();
				}
			}
			
			

			/// <summary>
			/// Throws for an unknown key; GetIfExist returns null instead, and both check init
			/// first.
			/// </summary>
			public AdBase Get(string key){
				InitErrorCheckSub("Get()");
				if(!ads.ContainsKey(key)){
					throw new UnityException("Get() : key not found.. key=" + key);
				}
				return ads[key];
			}
			/// <summary>
			/// Init failures here are reported with the same "Get()" tag as Get.
			/// </summary>
			public AdBase GetIfExist(string key){
				InitErrorCheckSub("Get()");
				if(!ads.ContainsKey(key)){
					return null;
				}
				return ads[key];
			}
			public bool IsExist(string key){
				InitErrorCheckSub("IsExist");
				return ads.ContainsKey(key);
			}
			public void HideAll(){
				InitErrorCheckSub("HideAll()");
				foreach(KeyValuePair<string, AdBase> pair in ads){
					pair.Value.Hide();
				}
			}
			/// <summary>
			/// Keys named in target are shown and every other registered ad is hidden. Target names
			/// that aren't registered are ignored, and an empty target hides everything. With ads
			/// a, b and c, ShowSelect("a", "x") shows a and hides b and c.
			/// </summary>
			public void ShowSelect(params string[] target){
				InitErrorCheckSub("HideAll()");
				foreach(KeyValuePair<string, AdBase> pair in ads){
					if(Array.IndexOf(target, pair.Key) == -1){
						pair.Value.Hide();
					}else{
						pair.Value.Show();
					}
				}
			}

			/// <summary>
			/// Pairs with Show(list): taking this list before HideAll and passing it to Show later
			/// shows again only the ads that were visible.
			/// </summary>
			public List<AdBase> GetVisibleADs(){
				InitErrorCheckSub("GetVisibleADs()");
				List<AdBase> retval = new List<AdBase>();
				foreach(KeyValuePair<string, AdBase> pair in ads){
					if(pair.Value.IsVisible){
						retval.Add(pair.Value);
					}
				}
				return retval;
			}
			public void Show(List<AdBase> list){
				InitErrorCheckSub("Show()");
				foreach(var item in list){
					item.Show();
				}
			}
			public void Hide(List<AdBase> list){
				InitErrorCheckSub("Hide()");
				foreach(var item in list){
					item.Hide();
				}
			}

			/// <summary>
			/// Shared guard that throws with the caller's tag until Init(int) has run on this
			/// instance.
			/// </summary>
			private void InitErrorCheckSub(string tag){
				if(!inited){
					throw new UnityException("[" + tag + "] not inited AdManager require Init() first.");
				}
			}
		}
		//ダミー広告
		public class DummyAd : AdBase{
			/// <summary>
			/// Settings for one dummy ad. The value -1 in _y and _width means "use the default",
			/// which is filled in on the first read, so a value set to -1 on purpose is replaced as
			/// well.
			/// </summary>
			public class ParamSet : IAdParamSet{
				/// <summary>
				/// Filled in by the DummyAd constructor from the class-wide counter.
				/// </summary>
				public int pluginIndex;//ユーザが決める必要はありません
				public int x;
				public int _y = -1;
				public int y{	
					get{
						if(_y == -1){
							// Center-origin coordinates with y pointing up; with a base height of
							// 960 this gives -480 + 95 = -385, which is 95 units above the bottom
							// edge.
							_y = 0 - (int)dornetroUnityPlugin2.BASE_HEIGHT/2 + 95;
						}
						return _y;
					}
					set{
						_y = value;
					}
				}
				public int _width = -1;
				public int width{	
					get{
						if(_width == -1){//左右中央
							_width = (int)dornetroUnityPlugin2.BASE_WIDTH;
						}
						return _width;
					}
					set{
						_width = value;
					}
				}
				public int height = 190;//iMobileの320*50(高解像度:320*50 4.0:640*100)の2倍サイズで1280x190
				public AdBase GenerateAd(){
					return new DummyAd(this);
				}
				public string key{
					get; set;
				}
			}
			/// <summary>
			/// Shared parent for all dummy sprites, holding their UIPanel; it is created with the
			/// first DummyAd and kept across scene loads.
			/// </summary>
			static GameObject 	AdDummys;
			/// <summary>
			/// Next index handed to a dummy ad; it is reset to 0 when the shared parent is created.
			/// </summary>
			public static int latestPluginIndex = 0;
			public ParamSet _paramSet;
			private UISprite	uiSprite;
			private static bool	dummyAdManagerInited = false;
			/// <summary>
			/// Throws if run twice. It builds the parent under LS_Layout's transform, which fails
			/// if Set_LS_Layout hasn't been called, and sets its panel depth 10 below
			/// mostFrontPositionDepth.
			/// </summary>
			private static void InitDummyAdManagement(){
				if(dummyAdManagerInited){
					throw new UnityException("Illegal state. cannot double initializing...");
				}
				AdDummys = new GameObject("AdDummys");
				UnityEngine.Object.DontDestroyOnLoad (AdDummys);
				AdDummys.AddComponent<UIPanel>();
				AdDummys.GetComponent<UIPanel>().depth = mostFrontPositionDepth - 10;
				AdDummys.transform.parent = LS_Layout.transform;
				AdDummys.transform.localScale = new Vector3(1,1,1);
				NGUITools.CreateUI(AdDummys.transform, false, 0);
				dummyAdManagerInited = true;
				latestPluginIndex = 0;
			}
			/// <summary>
			/// Sets up the shared parent on first use, takes the next index and adds a sprite sized
			/// and placed from the param set; the first ad with key "top" gets a sprite named
			/// "top_0".
			/// </summary>
			public DummyAd(ParamSet newParamSet){
				if(!dummyAdManagerInited){
					InitDummyAdManagement();
				}
				paramSet = newParamSet;
				_isVisible = true;
				paramSet.pluginIndex = latestPluginIndex;
				latestPluginIndex++;
				
				// The sprite is taken from LS_Atlas by name, so whichever atlas was set through
				// Set_LS_Atlas or Set_LS_AtlasFromHierarchy is the one it draws from.
				uiSprite = NGUITools.AddSprite( AdDummys, LS_Atlas, "alpha_gray" );	
				uiSprite.name = paramSet.key + "_" + paramSet.pluginIndex;
				uiSprite.width = paramSet.width;
				uiSprite.height = paramSet.height;
				uiSprite.gameObject.transform.localPosition = new Vector3(paramSet.x, paramSet.y, 0);
				UnityEngine.Object.DontDestroyOnLoad (uiSprite);
				// Remembers the on-screen spot that Show moves the sprite back to after a Hide.
				originalX = paramSet.x;
				originalY = paramSet.y;
			}
			public ParamSet paramSet{
				get{
					return _paramSet;
				}
				set{
					_paramSet = value;
				}
			}
			private int	originalX = -1;
			private int	originalY = -1;
			/// <summary>
			/// Returns the sprite to the remembered position; does nothing if it is already
			/// visible.
			/// </summary>
			public override void Show(){
				if(_isVisible){
					return;
				}
				uiSprite.gameObject.transform.localPosition = new Vector3(originalX, originalY, 0);
				_isVisible = true;
			}
			public override void Hide(){
				if(!_isVisible){
					return;
				}
				// The current position is stored before the sprite is moved off, so Show brings it
				// back to where it was.
				originalX = paramSet.x;
				originalY = paramSet.y;
				//大きく外に持っていく
				uiSprite.gameObject.transform.localPosition = new Vector3(0, 1500, 0);
				_isVisible = false;
			}
			/// <summary>
			/// The param set and remembered position always change, but the sprite moves only if
			/// visible. When hidden, Move(10, 20) followed by Show puts the sprite at (10, 20).
			/// </summary>
			public override void Move(int newX, int newY){
				paramSet.x = newX;
				paramSet.y = newY;
				originalX = paramSet.x;
				originalY = paramSet.y;
				if(!_isVisible){
					return;
				}
				uiSprite.gameObject.transform.localPosition = new Vector3(paramSet.x, paramSet.y, 0);
			}
		}
		
		
		//iMobile広告
		public class IMobileBannerAd : AdBase{
			/// <summary>
			/// Settings for one i-mobile banner; the media and spot ids default to -1, while y and
			/// width use the same read-once -1 defaults as the dummy ad, here 50 units above the
			/// bottom edge.
			/// </summary>
			public class ParamSet : IAdParamSet{
				public int pluginIndex;//ユーザが決める必要はありません
				public int android_mediaId = -1;
				public int android_spotId = -1;
				public int iOS_mediaId = -1;
				public int iOS_spotId = -1;
				public int x;
				public int _y = -1;
				public int y{	
					get{
						if(_y == -1){
							_y = 0 - (int)dornetroUnityPlugin2.BASE_HEIGHT/2 + 50;
						}
						return _y;
					}
					set{
						_y = value;
					}
				}
				public int _width = -1;
				public int width{	
					get{
						if(_width == -1){//左右中央
							_width = (int)dornetroUnityPlugin2.BASE_WIDTH;
						}
						return _width;
					}
					set{
						_width = value;
					}
				}
				public int height = 100;
				public AdBase GenerateAd(){
					return new IMobileBannerAd(this);
				}
				public string key{
					get; set;
				}
			}
			/// <summary>
			/// Counter for this class alone, so its indices don't collide with each other but may
			/// equal those of other ad kinds, which go through different plugin calls.
			/// </summary>
			public static int latestPluginIndex = 0;
			public ParamSet _paramSet;

			/// <summary>
			/// Protected, so ads are made through ParamSet.GenerateAd, which as a nested class can
			/// reach it. The rect is computed first because the native call needs its pixel values.
			/// </summary>
			protected IMobileBannerAd(ParamSet newParamSet){
				paramSet = newParamSet;
				_isVisible = true;
				paramSet.pluginIndex = latestPluginIndex;
				latestPluginIndex++;
				setSelfRectSub();
				
				int result = dornetroUnityPlugin2.setIMobileBanner(
					paramSet.pluginIndex, 
					paramSet.android_mediaId, paramSet.android_spotId, 
					paramSet.iOS_mediaId, paramSet.iOS_spotId, 
					(int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);
			}
			public ParamSet paramSet{
				get{
					return _paramSet;
				}
				set{
					_paramSet = value;
				}
			}
			/// <summary>
			/// Moves the banner back to the rect stored by the last setSelfRectSub; does nothing if
			/// already visible.
			/// </summary>
			public override void Show(){
				if(_isVisible){
					return;
				}
				UpdatePosSub();
				_isVisible = true;
			}
			public override void Hide(){
				if(!_isVisible){
					return;
				}
				// The banner is moved past the screen's right edge instead of being removed. The
				// rect is kept, so Show can restore it by calling UpdatePosSub.
				dornetroUnityPlugin2.moveIMobileBanner(paramSet.pluginIndex, dornetroUnityPlugin2.getScreenWidth(), 0, (int)rect.width, (int)rect.height);
				_isVisible = false;
			}
			/// <summary>
			/// The rect is recomputed even while hidden, so a later Show moves the banner to the
			/// new position.
			/// </summary>
			public override void Move(int newX, int newY){
				paramSet.x = newX;
				paramSet.y = newY;
				setSelfRectSub();
				
				if(!_isVisible){
					return;
				}
				UpdatePosSub();
			}
			//アクセス
			private void setSelfRectSub(){
				// Converts center-origin base units (y up) into a top-left screen rect (y down),
				// scaling each length with getRatioCalculatedSize. On a 1080x1920 screen with a
				// one-to-one scale, x=0, y=0, width=640, height=100 gives (220, 910, 640, 100).
				// Width and height are halved by integer division before scaling.
				rect = new Rect(
						dornetroUnityPlugin2.getScreenWidth()/2 + dornetroUnityPlugin2.getRatioCalculatedSize(paramSet.x) - dornetroUnityPlugin2.getRatioCalculatedSize(paramSet.width/2),
						dornetroUnityPlugin2.getScreenHeight()/2 - dornetroUnityPlugin2.getRatioCalculatedSize(paramSet.y) - dornetroUnityPlugin2.getRatioCalculatedSize(paramSet.height/2),
						dornetroUnityPlugin2.getRatioCalculatedSize(paramSet.width),
						dornetroUnityPlugin2.getRatioCalculatedSize(paramSet.height)
						);
			}
			
			/// <summary>
			/// Sends the stored rect to the plugin under this ad's index.
			/// </summary>
			private void UpdatePosSub(){
				dornetroUnityPlugin2.moveIMobileBanner(paramSet.pluginIndex, (int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);
			}
		}

        //iMobileアイコン広告
        public class IMobileIconAd : AdBase
        {
            /// <summary>
            /// Same positioning scheme as the i-mobile banner, plus icon count, icon size and title
            /// settings that the constructor sends to the plugin.
            /// </summary>
            public class ParamSet : IAdParamSet
            {
                public int pluginIndex;//ユーザが決める必要はありません
                public int android_mediaId = -1;
                public int android_spotId = -1;
                public int iOS_mediaId = -1;
                public int iOS_spotId = -1;
                public int x;
                public int _y = -1;
                public int y
                {
                    get
                    {
                        if(_y == -1){
                            _y = 0 - (int)dornetroUnityPlugin2.BASE_HEIGHT/2 + 95;
                        }
                        return _y;
                    }
                    set
                    {
                        _y = value;
                    }
                }
                public int _width = -1;
                public int width
                {
                    get
                    {
                        if(_width == -1){//左右中央
                            _width = (int)dornetroUnityPlugin2.BASE_WIDTH;
                        }
                        return _width;
                    }
                    set
                    {
                        _width = value;
                    }
                }
                public int iconNums = 4;//アイコンの個数
                public int height = 190;
                public int size = 70;
                public bool titleEnable = false;
                /// <summary>
                /// Color strings are passed to the plugin exactly as given.
                /// </summary>
                public string titleFontColor = "#ffffff";
                public string titleShadowColor = "#000000";
                public AdBase GenerateAd()
                {
                    return new IMobileIconAd(this);
                }
                public string key
                {
                    get; set;
                }
            }
            /// <summary>
            /// Separate from the banner counter, so a banner and an icon ad can both have index 0.
            /// </summary>
            public static int latestPluginIndex = 0;
            public ParamSet _paramSet;

            /// <summary>
            /// Every appearance setting is sent under this ad's pluginIndex before the icon banner
            /// itself is registered with the plugin.
            /// </summary>
            protected IMobileIconAd(ParamSet newParamSet)
            {
                paramSet = newParamSet;
                _isVisible = true;
                paramSet.pluginIndex = latestPluginIndex;
                latestPluginIndex++;

                // 表示枠数
                dornetroUnityPlugin2.setIMobileIconBanner_Number(paramSet.pluginIndex, paramSet.iconNums);
                // アイコンサイズ
                dornetroUnityPlugin2.setIMobileIconBanner_Size(paramSet.pluginIndex, paramSet.size);
                // タイトル表示の有無
                dornetroUnityPlugin2.setIMobileIconBanner_TitleEnable(paramSet.pluginIndex, paramSet.titleEnable);
                // タイトルの色
                dornetroUnityPlugin2.setIMobileIconBanner_TitleFontColor(paramSet.pluginIndex, paramSet.titleFontColor);
                // タイトルの影の色
                dornetroUnityPlugin2.setIMobileIconBanner_TitleShadowColor(paramSet.pluginIndex, paramSet.titleShadowColor);

                setSelfRectSub();
                int result = dornetroUnityPlugin2.setIMobileIconBanner(
                    paramSet.pluginIndex,
                    paramSet.android_mediaId, paramSet.android_spotId,
                    paramSet.iOS_mediaId, paramSet.iOS_spotId,
                    (int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);
            }
            public ParamSet paramSet
            {
                get
                {
                    return _paramSet;
                }
                set
                {
                    _paramSet = value;
                }
            }
            public override void Show()
            {
                if(_isVisible){
                    return;
                }
                UpdatePosSub();
                _isVisible = true;
            }
            public override void Hide()
            {
                if(!_isVisible){
                    return;
                }
                // Moved past the screen's right edge, the same way as the i-mobile banner, and
                // restored from rect by Show.
                dornetroUnityPlugin2.moveIMobileIconBanner(paramSet.pluginIndex, dornetroUnityPlugin2.getScreenWidth(), 0, (int)rect.width, (int)rect.height);
                _isVisible = false;
            }
            /// <summary>
            /// As with the banner, the rect is updated even when hidden so Show uses the new
            /// position.
            /// </summary>
            public override void Move(int newX, int newY)
            {
                paramSet.x = newX;
                paramSet.y = newY;
                setSelfRectSub();

                if(!_isVisible){
                    return;
                }
                UpdatePosSub();
            }
            //アクセス
            private void setSelfRectSub()
            {
                // Same conversion as the banner: center-origin base units with y up become a
                // top-left screen rect.
                rect = new Rect(
                        dornetroUnityPlugin2.getScreenWidth()/2 + dornetroUnityPlugin2.getRatioCalculatedSize(paramSet.x) - dornetroUnityPlugin2.getRatioCalculatedSize(paramSet.width/2),
                        dornetroUnityPlugin2.getScreenHeight()/2 - dornetroUnityPlugin2.getRatioCalculatedSize(paramSet.y) - dornetroUnityPlugin2.getRatioCalculatedSize(paramSet.height/2),
                        dornetroUnityPlugin2.getRatioCalculatedSize(paramSet.width),
                        dornetroUnityPlugin2.getRatioCalculatedSize(paramSet.height)
                        );
            }

            private void UpdatePosSub()
            {
                dornetroUnityPlugin2.moveIMobileIconBanner(paramSet.pluginIndex, (int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);
            }
        }

        //nend広告
		public class NendBannerAd : AdBase{
			/// <summary>
			/// Object named after the ad key that carries the nend bridge component.
			/// </summary>
			public GameObject gameObject;
			private NendAdBannerDornetroBridge nendAdBanner;
			protected static AndroidJavaClass _plugin;
			/// <summary>
			/// nend banner component whose paramSet setter copies the ids, log flag, size, gravity
			/// and margins into the fields it inherits. paramSet must be set before ForceCreate so
			/// the banner is created with them.
			/// </summary>
			public class NendAdBannerDornetroBridge : NendUnityPlugin.AD.NendAdBanner{
				ParamSet _paramSet;
				public ParamSet paramSet{
					get{
						return _paramSet;
					}
					set{
						_paramSet = value;
						ParamSet param = _paramSet;
						account = new NendUnityPlugin.AD.NendAd.Account();
						//android Configuration								
						account.android = new NendUnityPlugin.AD.NendAd.NendID();
						account.android.apiKey = param.android_APIKey;
						account.android.spotID = param.android_spotId;
						//iOS Configuration
						account.iOS = new NendUnityPlugin.AD.NendAd.NendID();
						account.iOS.apiKey = param.iOS_APIKey;
						account.iOS.spotID = param.iOS_spotId;							
						//logging Configuration
						outputLog = param.logEnable;
						size = param.bannerSizeType;
						//Position Configuration
						gravity = param.gravities;
						margin = new NendUnityPlugin.AD.NendAd.Margin();	
						margin.left = param.leftMargin;
						margin.right = param.rightMargin;
						margin.top = param.topMargin;
						margin.bottom = param.bottomMargin;
					}
				}
				/// <summary>
				/// Lets the owning ad call Create right after paramSet has filled in the
				/// configuration.
				/// </summary>
				public void ForceCreate(){
					Create();
				}
			};
			public static int latestPluginIndex = 0;
			public ParamSet _paramSet;
			/// <summary>
			/// Order matters: the component is added, then configured through paramSet, then
			/// created. The constructor parameter hides the property, hence this.paramSet.
			/// </summary>
			protected NendBannerAd(ParamSet paramSet){
				this.paramSet = paramSet;
				_isVisible = true;
				paramSet.pluginIndex = latestPluginIndex;
				latestPluginIndex++;
				gameObject = new GameObject(paramSet.key);
				gameObject.AddComponent<NendAdBannerDornetroBridge>();
				nendAdBanner = gameObject.GetComponent<NendAdBannerDornetroBridge>();
				nendAdBanner.paramSet = paramSet;
				nendAdBanner.ForceCreate();
			}
			public ParamSet paramSet{
				get{
					return _paramSet;
				}
				set{
					_paramSet = value;
				}
			}
			public override void Show(){
				if(_isVisible){
					return;
				}
				nendAdBanner.Show();
				_isVisible = true;
			}
			public override void Hide(){
				if(!_isVisible){
					return;
				}
				nendAdBanner.Hide();
				_isVisible = false;
			}
			/// <summary>
			/// Converts the base-unit offset to device scale and lays the banner out from the
			/// screen center; y is negated because base y points up while the top margin grows
			/// downward. With a scale of 0.5, Move(100, 50) gives a left margin of 50 and a top
			/// margin of -25. Unlike the i-mobile ads, paramSet is not updated and the layout is
			/// applied even while hidden.
			/// </summary>
			public override void Move(int newX, int newY){
				Vector2 deviceMetrics = ParamSet.UnityMetricsToDeviceScale(newX, newY);
				nendAdBanner.Layout(new NendUnityPlugin.Layout.NendAdDefaultLayoutBuilder()
					.Gravity((int)(NendUnityPlugin.Common.Gravity.CENTER_VERTICAL | NendUnityPlugin.Common.Gravity.CENTER_HORIZONTAL))
					.MarginLeft(deviceMetrics.x)
					.MarginTop(-deviceMetrics.y));
			}
			/// <summary>
			/// Builder-style settings: Key, APIKey, SpotID, SetBannerSizeType, LogEnabled,
			/// Gravities and SetByUnityPosition each return this, so calls can be chained.
			/// </summary>
			public class ParamSet : IAdParamSet{
				public int pluginIndex;//ユーザが決める必要はありません
				public string android_APIKey = string.Empty;
				public int android_spotId = -1;
				public string iOS_APIKey = string.Empty;
				public int iOS_spotId = -1;
				public bool logEnable = false;
				/// <summary>
				/// With this default size, width and height resolve lazily to 640 and 100.
				/// </summary>
				public NendUnityPlugin.AD.NendAd.BannerSize bannerSizeType = NendUnityPlugin.AD.NendAd.BannerSize.SIZE_320x50;
				public float leftMargin = 0;
				public float rightMargin = 0; 
				public float topMargin = 0; 
				public float bottomMargin = 0; 
				public NendUnityPlugin.Common.Gravity[] gravities = new NendUnityPlugin.Common.Gravity[]{NendUnityPlugin.Common.Gravity.CENTER_HORIZONTAL};
				public int x;
				/// <summary>
				/// Same read-once -1 default as the other ads, set 350 units above the bottom edge.
				/// </summary>
				public int _y = -1;
				public int y{	
					get{
						if(_y == -1){//下寄り
							_y = 0 - (int)dornetroUnityPlugin2.BASE_HEIGHT/2 + 50 + 300;
						}
						return _y;
					}
					set{
						_y = value;
					}
				}
				/// <summary>
				/// While still -1, width and height are derived from bannerSizeType on first read.
				/// </summary>
				public int _width = -1;
				public int width{	
					get{
						if(_width == -1){
							UpdateWidthAndHeightByBannerSize();
						}
						return _width;
					}
					set{
						_width = value;
					}
				}
				public int _height = -1;
				public int height{	
					get{
						if(_height == -1){
							UpdateWidthAndHeightByBannerSize();
						}
						return _height;
					}
					set{
						_height = value;
					}
				}
				public AdBase GenerateAd(){
					return new NendBannerAd(this);
				}
				public string key{
					get; set;
				}
			
				public ParamSet Key(string key){
					this.key = key; return this;
				}
				public ParamSet APIKey(string android, string iOS){
					android_APIKey = android;
					iOS_APIKey = iOS;
					return this;
				}
				public ParamSet SpotID(int android, int iOS){
					android_spotId = android; iOS_spotId = iOS; return this;
				}
				/// <summary>
				/// Recomputes width and height at once, overwriting any values set before.
				/// </summary>
				public ParamSet SetBannerSizeType(NendUnityPlugin.AD.NendAd.BannerSize bannerSizeType){
					this.bannerSizeType = bannerSizeType;
					UpdateWidthAndHeightByBannerSize();
					return this;
				}
				/// <summary>
				/// Base units are twice the banner's nominal size, so SIZE_300x250 becomes 600x500;
				/// a size not listed throws.
				/// </summary>
				private void UpdateWidthAndHeightByBannerSize(){ 
					int w = 0;
					int h = 0;
					switch (bannerSizeType) {
						case NendUnityPlugin.AD.NendAd.BannerSize.SIZE_320x50:	w = 320; h = 50 ; break;
						case NendUnityPlugin.AD.NendAd.BannerSize.SIZE_320x100:	w = 320; h = 100; break;
						case NendUnityPlugin.AD.NendAd.BannerSize.SIZE_300x100:	w = 300; h = 100; break;
						case NendUnityPlugin.AD.NendAd.BannerSize.SIZE_300x250: w = 300; h = 250; break;
						case NendUnityPlugin.AD.NendAd.BannerSize.SIZE_728x90:	w = 728; h = 90 ; break;
						default:throw new UnityException("未定義のBannerSizeが渡されました。" + bannerSizeType.ToString());
					}
					width = w * 2;
					height = h * 2;
				}
				public ParamSet LogEnabled(bool logEnable){
					this.logEnable = logEnable;  return this;
				}
				/// <summary>
				/// Stores the gravities and recomputes x and y from them. Width and height are
				/// read, so setting the size before this call makes the position match it.
				/// </summary>
				public ParamSet Gravities(NendUnityPlugin.Common.Gravity[] gravities){
					this.gravities = gravities;
					UpdatePositionByGravities();
					return this;
				}
				private void UpdatePositionByGravities(){
					// Entries are applied in order, so a later entry for the same axis overwrites
					// an earlier one; values not listed leave x and y unchanged. With a base width
					// of 1280, width 640 and no margin, LEFT gives x = -640 + 320 = -320.
					foreach(NendUnityPlugin.Common.Gravity gravity in gravities){
						switch(gravity){
						case NendUnityPlugin.Common.Gravity.LEFT:x = (int)(-dornetroUnityPlugin2.BASE_WIDTH/2f + width/2 + leftMargin); break;
						case NendUnityPlugin.Common.Gravity.RIGHT:x = (int)(dornetroUnityPlugin2.BASE_WIDTH/2f - width/2 - rightMargin); break;
						case NendUnityPlugin.Common.Gravity.TOP:y = (int)(dornetroUnityPlugin2.BASE_HEIGHT/2f - height/2 - topMargin); break;
						case NendUnityPlugin.Common.Gravity.BOTTOM:y = (int)(-dornetroUnityPlugin2.BASE_HEIGHT/2f + height/2 + bottomMargin); break;
						case NendUnityPlugin.Common.Gravity.CENTER_VERTICAL: y = 0; break;
						case NendUnityPlugin.Common.Gravity.CENTER_HORIZONTAL: x = 0; break;
						}
					}
				}
				//Unity側で指定した位置に持ってくる
				//（左が-dornetroUnityPlugin2.BASE_WIDTH/2、右が+、上が+dornetroUnityPlugin2.BASE_HEIGHT/2、下が-）
				public ParamSet SetByUnityPosition(int x, int y){
					// Switches to centered gravity on both axes, zeroes x and y, and stores the
					// requested position as left and bottom margins in device scale;
					// UpdatePositionByGravities is not called.
					gravities = new NendUnityPlugin.Common.Gravity[]{NendUnityPlugin.Common.Gravity.CENTER_VERTICAL, NendUnityPlugin.Common.Gravity.CENTER_HORIZONTAL};
					this.x = 0;
					this.y = 0;
					//左が-dornetroUnityPlugin2.BASE_WIDTH/2 + width/2、下が+-dornetroUnityPlugin2.BASE_HEIGHT/2 + height/2を基準に良い感じに位置を合わせる
					Vector2 deviceMetrics = UnityMetricsToDeviceScale((float)x, (float)y);
					leftMargin = deviceMetrics.x;
					bottomMargin = deviceMetrics.y;
					return this;
				}
				//Unity側で指定した位置をデバイススクリーン座標系に変換する
				public static Vector2 UnityMetricsToDeviceScale(float x, float y){
					//スクリーン幅(dp)を取得する
					float screenWidth	 = dornetroUnityPlugin2.getScreenWidth();
					//スクリーン高(dp)を取得する
					float screenHeight	= dornetroUnityPlugin2.getScreenHeight();
					//基準幅高の比率、基準比率(width/height = ratio)
					float baseratio		= dornetroUnityPlugin2.BASE_WIDTH/dornetroUnityPlugin2.BASE_HEIGHT;
					//スクリーン幅高の比率、デバイス比率(w/h=r)
					float deviceratio	= screenWidth/screenHeight;
					
					//トリムが発生し幅が削られること(基準幅が狭いこと)を意味します。
					bool widthTrim		= (baseratio > deviceratio);
					
					//基準幅にディスプレイサイズをフィットさせるための倍率(w * magni = 物理w)
					float magni = 0;
					// The scale follows the side that limits the fit. For a 640x960 base (ratio
					// 0.667) on a 1080x1920 screen (0.5625) the width limits, so magni = 1080 /
					// 640 = 1.6875.
					if(widthTrim){
						magni = screenWidth/dornetroUnityPlugin2.BASE_WIDTH;	
					 }else{
						 magni = screenHeight/dornetroUnityPlugin2.BASE_HEIGHT;
					 }
					 
					int dip = dornetroUnityPlugin2.getDIP();
					// Rescales against 160 dpi, the usual density-independent reference; at 480
					// dpi the factor is 1/3, turning 1.6875 into 0.5625, so (100, 50) becomes
					// (56.25, 28.125).
					float delta = 160.0f/dip;
					magni *= delta;
					
					// Finall, position is converted the base multiple.
					return new Vector2(x * magni, y * magni);
				}
			}
		}	
		/// <summary>
		/// nendアイコン広告
		/// </summary>
        public partial class NendIconAd : AdBase
        {
            public GameObject gameObject;
            private NendAdIconDornetroBridge nendAdIcon;
            /// <summary>
            /// Created on the first NendIconAd and then shared by all later ones.
            /// </summary>
            protected static AndroidJavaClass _plugin;

            public static int latestPluginIndex = 0;
            public ParamSet _paramSet;

            /// <summary>
            /// Stores the settings, makes sure the Android plugin class exists, then adds the
            /// bridge, assigns the index, configures the bridge and creates the icon in that order.
            /// </summary>
            protected NendIconAd(ParamSet paramSet)
            {
                this.paramSet = paramSet;
                if(_plugin == null)
                {
                    _plugin = new AndroidJavaClass("net.nend.unity.plugin.NendPlugin");
                }
                gameObject = new GameObject(paramSet.key);
                gameObject.AddComponent<NendAdIconDornetroBridge>();
                _isVisible = true;
                paramSet.pluginIndex = latestPluginIndex;
                latestPluginIndex++;
                nendAdIcon = gameObject.GetComponent<NendAdIconDornetroBridge>();
                nendAdIcon.paramSet = paramSet;
                nendAdIcon.ForceCreate();
            }
            public ParamSet paramSet
            {
                get
                {
                    return _paramSet;
                }
                set
                {
                    _paramSet = value;
                }
            }
            /// <summary>
            /// Delegates to the bridge component; the _isVisible guard stops repeated calls from
            /// reaching the plugin.
            /// </summary>
            public override void Show()
            {
                if(_isVisible){
                    return;
                }
                nendAdIcon.Show();
                _isVisible = true;
            }
            public override void Hide()
            {
                if(!_isVisible){
                    return;
                }
                nendAdIcon.Hide();
                _isVisible = false;
            }
        }
	}
}
