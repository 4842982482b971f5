//*************************************************
//
// HintMore.cs(スクリプト)
//
//**************************************************


using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.LS;

/// <summary>
/// Controls the extra-hint screen: Initialize binds its back, back-to-list and back-to-hint
/// buttons, and DisplayMoreHint swaps in this layout for the hint in HintList.hintNumber. That
/// number must be set before display, since it picks both the text sprite and the analytics key.
/// </summary>
public class HintMore {
	
	//===============================================================================================
	/// <summary>
    /// 定数宣言
    /// </summary>
	//===============================================================================================
	
	// ゲームオブジェクト
	public static Dictionary<string, GameObject> GO = new Dictionary<string, GameObject>();

	//===============================================================================================
	/// <summary>
    /// ゲームオブジェクト初期化（サブレイアウトが最初に表示された時にタイトルから呼ばれる）
    /// </summary>
	//===============================================================================================
	public static void Initialize(){
		// Must run before DisplayMoreHint, which reads more_hint_text from this dictionary.
		GO = GameObjectUtils.FindAllChildrenGameObject( Control.subLayouts[ "HintMore"]); // ゲームオブジェクト取得

		//戻るボタン
		ClickEvent.SetOnClickEvent( GO[ "hint_back_arrow"], () => {
			GameScript.SetAdPosition();

			//カウントダウン再開
			if( Globals.flags[ "countdownStart"])
			{
				// Resumes the countdown only when countdownStart is set.
				Globals.flags[ "countdown"] = true;
			}

			Control.subLayouts[ "HintMore"].SetActive( false);
		}, UIButtonMessage.Trigger.OnClick);
		
		//一覧に戻るボタン
		ClickEvent.SetOnClickEvent( GO[ "hint_back_list"], () => {
			// Reopens the list, which itself hides this layout.
			HintList.DisplayHintList();
		}, UIButtonMessage.Trigger.OnClick);
		
		//ヒントに戻るボタン
		ClickEvent.SetOnClickEvent( GO[ "hint_back_hint"], () => {
			// Restores the hint screen's ad layout before showing it again.
			Hint.SetAdPosition();
			Hint.DisplayHint();	
		}, UIButtonMessage.Trigger.OnClick);

	}
	
	//===============================================================================================
	/// <summary>
    /// ヒント更なるを表示
    /// </summary>
	//===============================================================================================
	public static void DisplayMoreHint(){

		// Ads are arranged and the coin count refreshed before the layouts are swapped.
		SetAdPosition();

        //ヒントコインの残りを表示
		HintPop.NowPoint();
		
		Control.subLayouts[ "Hint"].SetActive( false);
		Control.subLayouts[ "HintMore"].SetActive( true);
		
		// Example: hintNumber 7 shows sprite more_hint_7.
		ImageUtils.ChangeSprite( GO[ "more_hint_text"], "more_hint_" + (HintList.hintNumber));

		// まだ送信していないトラッキングコードならば起動
		if( !Globals.analytics[ "hintMore" + HintList.hintNumber])
		{
			// Sent at most once per hint number; the flag is set right after, so later openings of
			// the same hint skip the event.
			dornetroUnityPlugin2.sendGoogleAnalyticsEvent( "director", "hintMore", "" + HintList.hintNumber);
			Globals.analytics[ "hintMore" + HintList.hintNumber] = true;
		}
	}

	//*******************************************************************************************
	//*******************************************************************************************
	// 広告設定を変更
	//*******************************************************************************************
	//*******************************************************************************************
	public static void SetAdPosition()
	{
		// 広告の取得
		AdManager	adManager = AdManager.GetInstance();

		adManager.HideAll();
		// Only the bottom icon ad and the banner ad are shown, placed at fixed y offsets of -362
		// and -504.
		adManager.ShowSelect( new string[] { "NendIconAd_bottom", "DornetroBannerAd"});
		adManager.Get( "NendIconAd_bottom").Move( 0, -362);
		adManager.Get( "DornetroBannerAd").Move( 0, -504);
	}
}
