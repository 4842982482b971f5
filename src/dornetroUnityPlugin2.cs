/*
 * Static bridge from Unity C# to an Android Java controller class and to the Tapjoy and nend
 * plugins, covering webviews, i-mobile banners, icons and full-screen ads, analytics, offer walls
 * and point requests sent to a server. Initialize must run first, because it fills the shared
 * plugin and activity handles that most other methods pass to CallStatic. The screen helpers
 * derive one cached scale from a 720x1120 base size. Server point requests are asynchronous: each
 * start method sets a local flag, and the native side later sets success or error fields, which
 * the matching CallbackEvent method polls and turns into a single EventHandler call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NendUnityPlugin.AD;

#pragma warning disable CS0618
/// <summary>
/// All members are static and shared for the whole process, so none of them needs an instance of
/// this component.
/// </summary>
public class dornetroUnityPlugin2 : MonoBehaviour {

/******************
 * android holder  *
 *****************/
	public static AndroidJavaClass plugin;
	/// <summary>
	/// plugin, unityPlayer and activity are filled by Initialize; until it runs they are null, and
	/// any method that calls into plugin or activity throws.
	/// </summary>
	public static AndroidJavaClass unityPlayer;
	public static AndroidJavaObject activity;

/******************
 * screen util *
 *****************/
	private static float screenScale = -1;//f for Float
	/// <summary>
	/// Reference layout size that the screen scale fits into; changing either value after the scale
	/// is first computed has no effect, because the scale is cached.
	/// </summary>
	public static float BASE_WIDTH = 720f;//Standard in Unity for modification on all devices
	public static float BASE_HEIGHT = 1120f;//Standard in Unity for modification on all devices
	/// <summary>
	/// Copy of screenScale taken by the first getRatioCalculatedSize call; -1 means it has not been
	/// taken yet.
	/// </summary>
	public static float latestRatioCalculatedSize = -1;//holder for cache


/******************
 * imobile banner *
 *****************/
 	private static int iMobilePublisherId = -1;//i-mobile publisher id. IOS and Android use same id.

/******************
 * imobile full *
 *****************/
 	private static Dictionary<int, bool> imobileFullScreenSpotIdInited = new Dictionary<int, bool>();//for prevent multi

/******************
 * Tapjoy API *
 *****************/

	// Internal delegates to hook onto native events
	private static System.Action tapjoyConnectSuccess = null;
	private static System.Action tapjoyConnectFailed = null;
	private static System.Action<int> tapjoyGetTapPointsSucceeded = null;
	private static System.Action tapjoyGetTapPointsFailed = null;
	private static System.Action<int> tapjoySpendTapPointsSucceeded = null;
	private static System.Action tapjoySpendTapPointsFailed = null;
	private static System.Action tapjoyAwardTapPointsSucceeded = null;
	private static System.Action tapjoyAwardTapPointsFailed = null;
	private static System.Action<int> tapjoyTapPointsEarned = null;
	private static System.Action tapjoyShowOffersFailed = null;

/******************
 * dornetro server api *
 *****************/

//dornetro API 4.2 にある.
//several api method holding.③CurrentPoint.php　④PointUse.php　⑦PointUp.php

//③CurrentPoint.php getting proof for user purchase. set flag to true if you are watching the user
	public static bool callingCurrentPointWithServerFlag = false;
		//client setting
		public static System.EventHandler currentPointWithServerSuccessfulEvent = delegate {
			// The default handler only logs; assigning with = replaces it, while += keeps this log
			// running alongside the new handler, and the same holds for the other five handlers
			// below.
			Debug.Log("dornetroUnityPlugin currentPointWithServerSuccessfulEvent is not set!");
		};
		public static System.EventHandler currentPointWithServerErrorEvent = delegate {
			Debug.Log("dornetroUnityPlugin currentPointWithServerErrorEvent is not set!");
		};
//④PointUse.php for pointuse with special message.
	public static bool callingPointUseWithServerFlag = false;
		//client setting
		public static System.EventHandler pointUseWithServerSuccessfulEvent = delegate {
			Debug.Log("dornetroUnityPlugin currentPointUseWithServerSuccessfulEvent is not set!");
		};
		public static System.EventHandler pointUseWithServerErrorEvent = delegate {
			Debug.Log("dornetroUnityPlugin currentPointUseWithServerErrorEvent is not set!");
		};

//⑦PointUp.php for preciser pointup API
	public static bool callingPointUpWithServerFlag = false;
		//client setting
		public static System.EventHandler pointUpWithServerSuccessfulEvent = delegate {
			Debug.Log("dornetroUnityPlugin pointUpWithServerSuccessfulEvent is not set!");
		};
		public static System.EventHandler pointUpWithServerErrorEvent = delegate {
			Debug.Log("dornetroUnityPlugin pointUpWithServerErrorEvent is not set!");
		};


/******************
 * platform API
 *****************/
	public static void Initialize()
	{
		// Loads the Java controller by its full class name, which must match the class shipped in
		// the Android plugin.
		plugin = new AndroidJavaClass("com.dornetro.unity.dornetroUnityPlugin2.dornetroUnityPlugin2Controller");
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// The current activity is fetched once here and reused by later native calls, so those
		// calls always receive the activity that was current when Initialize ran.
		activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		plugin.CallStatic("init", activity);
	}

	//this function return to resize
	public static void setStageSizeFitBaseSize(GameObject GO){
		// Scales the object uniformly on all three axes by the cached fit scale, so a layout
		// authored at the base size fits the screen without distortion.
		setScreenScaleToFitBaseSize();
		GO.transform.localScale = new Vector3(screenScale,screenScale,screenScale);
	}

	/* @private */
	private static void setScreenScaleToFitBaseSize(){
		// -1 marks the scale as not yet computed; once it is set, it is reused for the rest of the
		// process even if the screen size changes.
		if(screenScale == -1){
			// Screen.width and Screen.height are ints divided by float bases, so the ratios keep
			// their fractions.
			float screenScale_X = Screen.width / BASE_WIDTH;
			float screenScale_Y = Screen.height / BASE_HEIGHT;

			// Takes the smaller ratio so the base area fits inside the screen on both axes.
			// Example: a 1080x1920 screen gives X 1.5 and Y about 1.714, so the scale becomes 1.5;
			// when the ratios are equal, X is taken, which is the same value.
			if(screenScale_X > screenScale_Y){
				screenScale = screenScale_Y;
			}else{
				screenScale = screenScale_X;
			}
		}
	}

	public static float getIOSScreenScale(){
		// Fixed value that does not consult the screen.
		return 1;
	}


		//this function return to value which match screen scale ratio.
	public static int getRatioCalculatedSize(int i){

		//set cache static member.
		if(latestRatioCalculatedSize == -1){
			// Ensures screenScale is computed before it is copied into the cache.
			setScreenScaleToFitBaseSize();
			latestRatioCalculatedSize = screenScale;
		}

		int calculatedSize;
		// The cast truncates toward zero: with a scale of 1.5, an input of 25 gives 37.5 and
		// returns 37, and -25 returns -37.
		calculatedSize = (int)(i * latestRatioCalculatedSize);

		return calculatedSize;
	}

	public static int getScreenHeight(){
		return Screen.height;
	}

	public static int getScreenWidth(){
		return Screen.width;
	}
	//webview holder
	public static void setWebview(int webView_number,string url,int x,int y, int width, int height){
		// webView_number is the key the native side uses to find this webview in later hide, show,
		// move, reload and remove calls; position and size are passed through unchanged.
		plugin.CallStatic("addWebview",activity,webView_number,url,x,y,width,height);
	}
	public static void setWebviewTransparent(int webView_number,string url,int x, int y, int width, int height){
		// Takes the same arguments as setWebview but calls the native transparent variant.
		plugin.CallStatic("addWebviewTransparent",activity,webView_number,url,x,y,width,height);
	}
	public static void hideWebview(int webView_number){
		plugin.CallStatic("hideWebview",activity,webView_number);
	}
	public static void showWebview(int webView_number){
		plugin.CallStatic("showWebview",activity,webView_number);
	}
	public static void removeWebview(int webView_number){
		plugin.CallStatic("removeWebview",activity,webView_number);
	}
	public static void moveWebview(int webView_number,int x,int y, int width, int height){
		plugin.CallStatic("moveWebview",activity,webView_number,x,y,width,height);
	}
	public static string getWebviewCallbackString(){
		// Reads a string kept by the native controller, without passing the activity.
		return plugin.CallStatic<string>("getWebviewCallback");
	}
	public static void reloadWebview(int webView_number,string url){
		plugin.CallStatic("reloadWebview",activity,webView_number,url);
	}



/******************
 *
 * imobile banner utility
 * 
 *****************/

	public static void setIMobilePublisherId(int _iMobilePublisherId){
		// The stored id is sent when adding i-mobile banners and icon banners, so it must be set
		// before those calls; until then they send -1.
		iMobilePublisherId = _iMobilePublisherId;
	}

	//this method perspect importance
	public static int setIMobileBanner(int number,int android_mediaId,int android_spotId,int iOS_mediaId,int iOS_spotId,int x,int y, int width, int height){
		// Sends the stored publisher id with the Android media and spot ids, and returns -1
		// whatever the native call does.
		plugin.CallStatic("addIMobile",activity,number,iMobilePublisherId,android_mediaId,android_spotId,x,y,width,height);
		return -1;
	}
	public static void moveIMobileBanner(int number,int x,int y, int width, int height){
		// Addresses the banner by the same number that was given to setIMobileBanner.
		plugin.CallStatic("moveIMobile",activity,number,x,y,width,height);
	}

/******************
 *
 * imobile icon banner utility
 * 
 *****************/

	//this method perspect importance
	public static int setIMobileIconBanner(int number,int android_mediaId,int android_spotId,int iOS_mediaId,int iOS_spotId,int x,int y, int width, int height){
		// Like setIMobileBanner, it sends the stored publisher id with the Android ids and returns
		// -1.
		plugin.CallStatic("addIMobileIcon",activity,number,iMobilePublisherId,android_mediaId,android_spotId,x,y,width,height);
		return -1;
	}
	public static void moveIMobileIconBanner(int number,int x,int y, int width, int height){
		plugin.CallStatic("moveIMobileIcon",activity,number,x,y,width,height);
	}
	public static void setIMobileIconBanner_Number(int number,int value){
		// The icon banner setters pass only the banner number and the value, with no activity.
		plugin.CallStatic("set_iMobileIconBanner_Number",number,value);
	}
	public static void setIMobileIconBanner_Size(int number,int value){
		plugin.CallStatic("set_iMobileIconBanner_Size",number,value);
	}
	public static void setIMobileIconBanner_TitleEnable(int number,bool value){
		plugin.CallStatic("set_iMobileIconBanner_TitleEnable",number,value);
	}
	public static void setIMobileIconBanner_TitleFontColor(int number,string value){//limit 7 count
		plugin.CallStatic("set_iMobileIconBanner_TitleFontColor",number,value);
	}
	public static void setIMobileIconBanner_TitleShadowColor(int number,string value){//limit 7 count
		plugin.CallStatic("set_iMobileIconBanner_TitleShadowColor",number,value);
	}

/******************
 *
 * imobile full banner utility
 * 
 *****************/

	//this method perspect importance
	/* common properties of initialize */
	public static void initIMobileFullScreenAd(int publisherId, int android_mediaId, int android_spotId, int iOS_mediaId, int iOS_spotId){
		//checking initialized or not
		if(!imobileFullScreenSpotIdInited.ContainsKey(android_spotId) || imobileFullScreenSpotIdInited[android_spotId] == false){
			// Native init runs only for a spot that is not yet marked; the dictionary is keyed by
			// the Android spot id, so a repeat call with the same id does nothing, even with a
			// different publisher or media id.
			plugin.CallStatic("initIMobileFullScreenAd",activity,publisherId,android_mediaId,android_spotId);
			// The spot is marked after the native call, so if that call throws, the spot stays
			// unmarked and a later call retries.
			imobileFullScreenSpotIdInited[android_spotId] = true;
		}
	}
/* this method let you know iMobile full screen done */
	public static void showIMobileFullScreenAd(int android_spotId, int iOS_spotId){
		int spotId = -1;
		spotId = android_spotId;

		/* this is realproof for non initialized advertise.application need to not change anything even if you forgot using InitializeIMobileFullScreen. */
		if(!imobileFullScreenSpotIdInited.ContainsKey(spotId) || imobileFullScreenSpotIdInited[spotId] == false){
			// Throws a UnityException naming the spot when initIMobileFullScreenAd has not been
			// called for this Android spot id, so the native show is never reached.
			throw new UnityException("dornetroUnityPlugin2 - i-mobile全画面広告ID「" + spotId + "」は初期化されていません！");
		}
		plugin.CallStatic("showIMobileFullScreenAd",activity,spotId);
	}

/*****************************************
 * testing
 ****************************************/
 	public static void CallThetestMethod2(){
		plugin.CallStatic("testMethod2",activity);
	}


/******************
 *
* nend banner utility
 * 
 *****************/
	public static void initNendInterstitialAd(string iOS_apiKey,string iOS_spotId,string android_apiKey,string android_spotId){
		// Loads through the shared NendAdInterstitial instance with the Android key and spot id;
		// showNendInterstitialAd and setNendFinishInterstitialAd act on that same instance.
		NendAdInterstitial.Instance.Load(android_apiKey,android_spotId);
	}
	public static void showNendInterstitialAd(){
		NendAdInterstitial.Instance.Show();
	}
	public static void setNendFinishInterstitialAd(){
		NendAdInterstitial.Instance.Finish();
	}

	/******************
 * Google Analytics API
 * 
 *****************/
	//android only
	public static void startGoogleAnalytics(string trackingId) {
		plugin.CallStatic("startGoogleAnalytics",activity,trackingId);
	}
	public static void startGoogleAnalyticsCombo(string androidTrackingId,string pcAndIOS_webTrackingId) {
		// Starts the same native tracker as startGoogleAnalytics, passing only the Android
		// tracking id.
		plugin.CallStatic("startGoogleAnalytics",activity,androidTrackingId);
	}
	public static void sendGoogleAnalyticsEvent(string value1, string value2, string value3) {
		// Forwards the three strings, in order, to the native event call.
		plugin.CallStatic("sendGoogleAnalyticsEvent",activity, value1, value2, value3);
	}

	/******************
 * Metaps API
 * 
 *****************/
	public static void initialize_metaps(string userId, string appId, string appKey, bool test_mode) {
		// Forwards the ids, key and test flag to the native controller; launchOfferWall_metaps
		// later passes the user id again along with a scenario.
		plugin.CallStatic("initialize_metaps",activity,userId,appId,appKey,test_mode);
	}
	public static void launchOfferWall_metaps(string userId, string scenario) {
		plugin.CallStatic("launchOfferWall_metaps",activity,userId,scenario);
	}


	/******************
 * Tapjoy API
 * 
 *****************/
	public static void initialize_tapjoy(string android_tapjoy_app_id, string android_tapjoy_secret_key, string appUUID, bool logEnable = false, System.Action connectSuccess = null, System.Action connectFailed = null, System.Action<int> getTapPointsSucceeded = null, System.Action getTapPointsFailed = null, System.Action<int> spendTapPointsSucceeded = null, System.Action spendTapPointsFailed = null, System.Action awardTapPointsSucceeded = null, System.Action awardTapPointsFailed = null, System.Action<int> tapPointsEarned = null, System.Action showOffersFailed = null){

//有効なスレッドで使われるようにする。以下のエラーがunity上で出た
//            Unable to find current Java thread.  If you are calling back into Unity from native code, the thread you are ", "using must be started with AndroidJNI.AttachCurrentThread().", ""]
		if (Application.platform == RuntimePlatform.Android) {
			// Attaches the calling thread to the Java VM before any Tapjoy call, and only on
			// Android.
			AndroidJNI.AttachCurrentThread();
		}
		
		// Empty flags mean default connect options; logging is requested only when logEnable is
		// true.
		Dictionary<string, object> connectFlags = new Dictionary<string,object>();
		if(logEnable){
			connectFlags.Add("enable_logging", true);
		}
		/* native listeners */
		if(connectSuccess != null){
			// Wraps the success callback so the user id is set to appUUID before the caller's
			// handler runs. Each call to this method subscribes again, so calling it twice makes
			// every supplied handler run twice.
			TapjoyPlugin.connectCallSucceeded += ()=>{
				TapjoyPlugin.SetUserID(appUUID);
				connectSuccess();
			};
		}
		if(connectFailed != null){
			// Null callbacks are skipped, so only the supplied handlers subscribe to the static
			// TapjoyPlugin events.
			TapjoyPlugin.connectCallFailed += connectFailed;
		}
		if(getTapPointsSucceeded != null){
			TapjoyPlugin.getTapPointsSucceeded += getTapPointsSucceeded;
		}
		if(getTapPointsFailed != null){
			TapjoyPlugin.getTapPointsFailed += getTapPointsFailed;
		}
		if(spendTapPointsSucceeded != null){
			TapjoyPlugin.spendTapPointsSucceeded += spendTapPointsSucceeded;
		}
		if(spendTapPointsFailed != null){
			TapjoyPlugin.spendTapPointsFailed += spendTapPointsFailed;
		}
		if(awardTapPointsSucceeded != null){
			TapjoyPlugin.awardTapPointsSucceeded += awardTapPointsSucceeded;
		}
		if(awardTapPointsFailed != null){
			TapjoyPlugin.awardTapPointsFailed += awardTapPointsFailed;
		}
		if(tapPointsEarned != null){
			TapjoyPlugin.tapPointsEarned += tapPointsEarned;
		}
		if(showOffersFailed != null){
			TapjoyPlugin.showOffersFailed += showOffersFailed;
		}

		// Initialize Tapjoy Connect
		TapjoyPlugin.RequestTapjoyConnect(android_tapjoy_app_id, android_tapjoy_secret_key, connectFlags);

	}

	public static void launchOfferWall_tapjoy() {
		TapjoyPlugin.ShowOffers();
	}

/******************
 * dornetro API
 * 
 *****************/

	/** ③CurrentPoint.php **/

	public static void getCurrentPointWithServer(string appUUID){
		// The flag is set before the native request, so that CurrentPointWithServerCallbackEvent
		// starts polling for this request.
		callingCurrentPointWithServerFlag = true;
		plugin.CallStatic("getCurrentPointWithServer",activity,appUUID);
	}
	public static void setInitial_point(int initial_point){
		// Writes the native static field initial_point directly.
		plugin.SetStatic<int>("initial_point",initial_point);
	}

	public static int getServeredPoint(){
		// Reads the point value last stored by the native side.
		return plugin.GetStatic<int>("point");
	}

	public static bool isCurrentPointWithServer_error(){
		return plugin.GetStatic<bool>("getCurrentPointWithServer_error");
	}
	public static bool isCurrentPointWithServer_successful(){
		return plugin.GetStatic<bool>("getCurrentPointWithServer_successful");
	}


	//flag管理から、EventHandlerに橋渡し
	public static void CurrentPointWithServerCallbackEvent(){
		//waiting flag for true.
		if(!callingCurrentPointWithServerFlag) return;
		// Both native result fields are read on each poll; the caller must keep calling this
		// method until one of them turns true.
		bool isSuccessful= isCurrentPointWithServer_successful();
		bool isError= isCurrentPointWithServer_error();

		//colud not get callback...so return else, it would be good function?
		if(!isSuccessful && !isError) return;

		//reset holder
		callingCurrentPointWithServerFlag = false;
		// The flag is cleared before the handlers run, so a handler may start a new request
		// without its flag being overwritten; if both fields are true, only the success handler
		// runs.
		if(isSuccessful){
			// Since every handler starts as a logging delegate, this call does not meet null
			// unless a handler was set to null.
			currentPointWithServerSuccessfulEvent(null, EventArgs.Empty);
		}else if(isError){
			currentPointWithServerErrorEvent(null, EventArgs.Empty);
		}
	}


	/** ④PointUse.php **/

	public static void pointUseWithServer(string appUUID, int usePoint, string value1, string value2, string value3){
		callingPointUseWithServerFlag = true;
		// usePoint and the three value strings go to the native request in order, and the flag
		// arms PointUseWithServerCallbackEvent.
		plugin.CallStatic("pointUseWithServer",activity,appUUID,usePoint, value1, value2, value3);
	}

	public static bool isPointUseWithServer_error(){
		return plugin.GetStatic<bool>("pointUseWithServer_error");
	}
	public static bool isPointUseWithServer_successful(){
		return plugin.GetStatic<bool>("pointUseWithServer_successful");
	}
	public static void PointUseWithServerCallbackEvent(){
		//waiting flag for true.
		if(!callingPointUseWithServerFlag) return;
		// Polls like CurrentPointWithServerCallbackEvent: nothing happens until a native result
		// field is true, and success wins when both are true.
		bool isSuccessful= isPointUseWithServer_successful();
		bool isError= isPointUseWithServer_error();
		//colud not get callback...so return else, it would be good function?
		if(!isSuccessful && !isError) return;
		//reset holder
		callingPointUseWithServerFlag = false;
		if(isSuccessful){
			pointUseWithServerSuccessfulEvent(null, EventArgs.Empty);
		}else if(isError){
			pointUseWithServerErrorEvent(null, EventArgs.Empty);
		}
	}


	
	/** ⑦PointUp.php **/

	public static void pointUpWithServer(string appUUID,  int upPoint,  string extra_value){
		callingPointUpWithServerFlag = true;
		// The flag arms PointUpWithServerCallbackEvent for this request.
		plugin.CallStatic("pointUpWithServer",activity,appUUID, upPoint, extra_value);
	}
	public static void setPointUpCheckFlagToFalse(){
		// Resets both native point-up result fields to false; PointUpWithServerCallbackEvent
		// clears only the local flag, so these fields keep their last value until this method
		// runs.
		plugin.SetStatic<bool>("pointUpWithServer_error",false);
		plugin.SetStatic<bool>("pointUpWithServer_successful",false);
	}

	public static bool isPointUpWithServer_error(){
		return plugin.GetStatic<bool>("pointUpWithServer_error");
	}
	public static bool isPointUpWithServer_successful(){
		return plugin.GetStatic<bool>("pointUpWithServer_successful");
	}

	public static void PointUpWithServerCallbackEvent(){
		//waiting flag for true.
		if(!callingPointUpWithServerFlag) return;
		// Polls like the other two callback methods: it returns early while the local flag is
		// false or neither native field is set.
		bool isSuccessful= isPointUpWithServer_successful();
		bool isError= isPointUpWithServer_error();
		//colud not get callback...so return else, it would be good function?
		if(!isSuccessful && !isError) return;
		//reset holder
		callingPointUpWithServerFlag = false;

		// The local flag is already cleared here, so a handler that calls pointUpWithServer
		// re-arms polling for its own request.
		if(isSuccessful){
			pointUpWithServerSuccessfulEvent(null, EventArgs.Empty);
		}else if(isError){
			pointUpWithServerErrorEvent(null, EventArgs.Empty);
		}
	}



/******************
 * android this._plugin API
 *****************/

	/*
	 * DIP取得処理
	 * 
	 * this._plugin->DIPのサイズを取得
	 */
	public static int getDIP(){
		// Returns an int that the native controller computes from the activity.
		return plugin.CallStatic<int>("getDIP",activity);
	}

	/*
	 * Packageリスト取得処理
	 */
	public static string[] GetInstalledPackages() { 
		// Returns the native string array as it comes, obtained through the activity.
		return plugin.CallStatic<string[]>("getInstalledPackages",activity); 
	}

	public static void toaster(string value){
		// Passes the text, together with the activity, to the native controller.
		plugin.CallStatic("toaster",activity,value);
	}
	public static void sendPlaneTextIntent(string value){
		plugin.CallStatic("sendPlaneTextIntent",activity,value);
	}

}
#pragma warning restore CS0618
