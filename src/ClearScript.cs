/*
 * Wires up the clear screen's four buttons. Each time the scenery becomes active, it also clears
 * the countdown flag, resets the time limit, stops music, sends the back key to Title, places the
 * ad and sends an analytics event. Initialize registers the click handlers and OnChangeScenery
 * does the per-entry setup. SetAdPosition is static so the game-over screen can call it too.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.LS;

public class ClearScript : SceneryBase, ISceneryBase {
	/// <summary>
	/// This value is static and can be changed. It fills all three referral fields of the store
	/// link opened by the "more" button.
	/// </summary>
	public static string clearTargetPackage_AnalyticsTag = "sunkenShip_Clear";
    public ClearScript(string layoutName) : base(layoutName) {}
    
    public void Initialize() {
		
		ClickEvent.SetOnClickEvent(this.Find ("clear_button_top"), delegate(){
            Control.changeSencery("Title");
		}, UIButtonMessage.Trigger.OnClick);       
		
		ClickEvent.SetOnClickEvent(this.Find ("clear_button_review"), delegate(){
            Application.OpenURL("market://details?id=" + com.dornetro.unityLibraries.LS.Globals.androidPackage);
		}, UIButtonMessage.Trigger.OnClick);       

		ClickEvent.SetOnClickEvent(this.Find ("clear_button_more"), delegate(){
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.MIVATRA.moneyPigFarm&referrer=utm_source%3D" + clearTargetPackage_AnalyticsTag + "%26utm_medium%3D" + clearTargetPackage_AnalyticsTag + "%26utm_content%3D" + clearTargetPackage_AnalyticsTag);
		}, UIButtonMessage.Trigger.OnClick);       

		ClickEvent.SetOnClickEvent(this.Find ("clear_button_next"), delegate(){
            Application.OpenURL("http://games.example/category.html?category=escape");
		}, UIButtonMessage.Trigger.OnClick);       
    }

    public void OnChangeScenery(){
        Globals.flags["countdown"] = false;
        // Puts the limit back to 7 minutes and 0 seconds so the next play starts with the full
        // time.
        GameScript.time_limit_minute = 7;
		GameScript.default_time_limit_second = 0f;
        Sound.StopBGM();
        
        Control.SetBackKeyEvent( delegate(){
            Control.changeSencery("Title");
        });
        
        ClearScript.SetAdPosition();
        
		dornetroUnityPlugin2.sendGoogleAnalyticsEvent("director","clear","clear");
    }

    public void Loop() {}
	
	public static void SetAdPosition(){
		AdManager adManager = AdManager.GetInstance();
		adManager.ShowSelect(new string[]{"DornetroAd"});
		adManager.Get("DornetroAd").Move(0, -336);
	}

}
