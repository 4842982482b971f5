//*************************************************
//
// HintList.cs(ヒントリスト画面スクリプト)
//
//**************************************************


using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.LS;

/// <summary>
/// Drives the hint list sub-layout: Initialize binds the back, coin, page-arrow, four list-slot and
/// external-link buttons once, and DisplayHintList opens the screen. The static page field is
/// shared between the arrow handlers, PageMove and OnClick_HintList. Each slot shows hint (page -
/// 1) * 4 + slot, so page 2 slot 3 is hint 7. PageMove redraws the slot sprites from that page and
/// from the coinUse_Hint flags, and places the arrows and slots for the first, last and middle
/// pages. Picking a slot stores its number in hintNumber for the hint screens, then either asks for
/// a coin or opens the hint.
/// </summary>
public class HintList {
	
	//===============================================================================================
	/// <summary>
    /// 定数宣言
    /// </summary>
	//===============================================================================================
	public static Dictionary<string, GameObject> GO = new Dictionary<string, GameObject>();		// GameObject
	/// <summary>
	/// Holds the children under the scrollView transform; every list, arrow, coin and link control
	/// is looked up here rather than in GO.
	/// </summary>
	public static Dictionary<string, GameObject> GOScroll = new Dictionary<string, GameObject>();	// ScrollView

	/// <summary>
	/// Current list page. The left arrow is moved off stage on page 1 and the right arrow on page
	/// 4, which keeps it in 1 to 4 in normal use. It is not reset when the list is reopened.
	/// </summary>
	public static int page = 1;			// ページ番号
	/// <summary>
	/// One-based hint number set by OnClick_HintList; HintMore reads it to pick its sprite and
	/// analytics key.
	/// </summary>
	public static int hintNumber = 0;	// 選択したヒントの番号
	/// <summary>
	/// Matches the layout PageMove draws: three full pages of four plus a single slot on page 4.
	/// </summary>
	public static int hintDefault = 13;	// リストにあるヒントの総数

	/// <summary>
	/// Inserted into the utm_source, utm_medium and utm_content referrer fields of each store link
	/// below.
	/// </summary>
	public static string hintListTargetPackage_AnalyticsTag = "sunkenShip_HintList";

	//===============================================================================================
	/// <summary>
    /// ゲームオブジェクト初期化（サブレイアウトが最初に表示された時にタイトルから呼ばれる）
    /// </summary>
	//===============================================================================================
	public static void Initialize(){
		// Must run before any handler below, since every button is fetched from these dictionaries
		// by name; a name that is not found throws KeyNotFoundException.
		GO      = GameObjectUtils.FindAllChildrenGameObject( Control.subLayouts["HintList"]); // ゲームオブジェクト取得
		GOScroll= GameObjectUtils.FindAllChildrenGameObject( Control.subLayouts["HintList"].transform.Find( "scrollView")); // ScrollView画面取得

		//戻るボタン
		ClickEvent.SetOnClickEvent(GO["hint_back_arrow"], () => {
			// Restores the game screen's ad layout, then requests an interstitial ad before the
			// list closes.
			GameScript.SetAdPosition();
            dornetroUnityPlugin2.showNendInterstitialAd();

			//カウントダウン再開
			if( Globals.flags["countdownStart"]){
				Globals.flags["countdown"] = true;
			}

			Control.subLayouts["HintList"].SetActive(false);
		}, UIButtonMessage.Trigger.OnClick);

		//ヒントCOINのコンプボタン
		ClickEvent.SetOnClickEvent( GOScroll["hint_coin_conf"], () => {
			// Chooses between two HintPop popups by whether the hintCoin count equals
			// HintPop.hintCoinRest_default.
			if( Globals.coinCount["hintCoin"] == HintPop.hintCoinRest_default) {
				HintPop.DisplayCoinComp();
			} 
            else {
				HintPop.DisplayCoinRest();
			}
		}, UIButtonMessage.Trigger.OnClick);

		//ヒントコインを増やす時のボタン
		ClickEvent.SetOnClickEvent( GOScroll["hint_coin_get"], () => {
			// Switches to the coin screen and hides the list without resuming the countdown.
			Control.subLayouts["HintCoin"].SetActive(true);
			Control.subLayouts["HintList"].SetActive(false);
		}, UIButtonMessage.Trigger.OnClick);

		//右矢印ボタン
		ClickEvent.SetOnClickEvent(GOScroll["hint_page_move_arrow_right"], () => {
			// Paging relies on PageMove to redraw the slots and reposition the arrows for the new
			// page.
			page++;

			PageMove();
		}, UIButtonMessage.Trigger.OnClick);

		//左矢印ボタン
		ClickEvent.SetOnClickEvent(GOScroll["hint_page_move_arrow_left"], () => {
			page--;

			PageMove();
		}, UIButtonMessage.Trigger.OnClick);

		// Binds the four list slots; each passes its slot number 1 to 4, not the hint number,
		// which OnClick_HintList derives from page.
		for( int i = 1; i <= 4; ++i) {

			// A per-iteration copy is needed because the lambda would otherwise capture the single
			// loop variable, and every slot would report 5 once the loop ends.
			int i_copy = i;
			ClickEvent.SetOnClickEvent( GOScroll["hint_list_button" + i_copy], () => {
				OnClick_HintList( i_copy);
			}, UIButtonMessage.Trigger.OnClick);
		}

		//広告
		ClickEvent.SetOnClickEvent( GOScroll["hint_list_banner"], () => {
			Application.OpenURL( "http://moe.dornetro.com/category.html?category=escape");
		}, UIButtonMessage.Trigger.OnClick);

		//12
		ClickEvent.SetOnClickEvent( GOScroll["hint_list_game_detail12"], () => {
			// Each game-detail button opens a store page whose referrer carries the analytics tag
			// in three fields.
			Application.OpenURL( "https://play.google.com/store/apps/details?id=com.MIVATRA.escapeFromRedOrBlueCord&referrer=utm_source%3D" + hintListTargetPackage_AnalyticsTag + "%26utm_medium%3D" + hintListTargetPackage_AnalyticsTag + "%26utm_content%3D" + hintListTargetPackage_AnalyticsTag);
		}, UIButtonMessage.Trigger.OnClick);

		//13
		ClickEvent.SetOnClickEvent( GOScroll["hint_list_game_detail13"], () => {
			Application.OpenURL( "https://play.google.com/store/apps/details?id=com.MIVATRA.escapeFromSlimeToolStore&referrer=utm_source%3D" + hintListTargetPackage_AnalyticsTag + "%26utm_medium%3D" + hintListTargetPackage_AnalyticsTag + "%26utm_content%3D" + hintListTargetPackage_AnalyticsTag);
		}, UIButtonMessage.Trigger.OnClick);

		//11
		ClickEvent.SetOnClickEvent( GOScroll["hint_list_game_detail11"], () => {
			Application.OpenURL( "https://play.google.com/store/apps/details?id=com.MIVATRA.escapeFromSwordAndMagic&referrer=utm_source%3D" + hintListTargetPackage_AnalyticsTag + "%26utm_medium%3D" + hintListTargetPackage_AnalyticsTag + "%26utm_content%3D" + hintListTargetPackage_AnalyticsTag);
		}, UIButtonMessage.Trigger.OnClick);
	
		//21
		ClickEvent.SetOnClickEvent( GOScroll["hint_list_game_detail21"], () => {
			Application.OpenURL( "https://play.google.com/store/apps/details?id=com.MIVATRA.moneyPigFarm&referrer=utm_source%3D" + hintListTargetPackage_AnalyticsTag + "%26utm_medium%3D" + hintListTargetPackage_AnalyticsTag + "%26utm_content%3D" + hintListTargetPackage_AnalyticsTag);
		}, UIButtonMessage.Trigger.OnClick);
		
		//22
		ClickEvent.SetOnClickEvent( GOScroll["hint_list_game_detail22"], () => {
			Application.OpenURL( "https://play.google.com/store/apps/details?id=com.MIVATRA.moneyFarm&referrer=utm_source%3D" + hintListTargetPackage_AnalyticsTag + "%26utm_medium%3D" + hintListTargetPackage_AnalyticsTag + "%26utm_content%3D" + hintListTargetPackage_AnalyticsTag);
		}, UIButtonMessage.Trigger.OnClick);

		//23
		ClickEvent.SetOnClickEvent( GOScroll["hint_list_game_detail23"], () => {
			Application.OpenURL( "https://play.google.com/store/apps/details?id=com.MIVATRA.wadBillsWar&referrer=utm_source%3D" + hintListTargetPackage_AnalyticsTag + "%26utm_medium%3D" + hintListTargetPackage_AnalyticsTag + "%26utm_content%3D" + hintListTargetPackage_AnalyticsTag);
		}, UIButtonMessage.Trigger.OnClick);
	}
	
	//===============================================================================================
	/// <summary>
    /// ヒントリストを表示
    /// </summary>
	//===============================================================================================
	public static void DisplayHintList(){
		// Pauses the countdown while the list is open; the back button resumes it only when
		// countdownStart is set.
		Globals.flags["countdown"] = false;		// カウントダウンストップ
		// Hides both other hint screens so the list can be opened from either of them.
		Control.subLayouts["Hint"].SetActive(false);
		Control.subLayouts["HintMore"].SetActive(false);
		Control.subLayouts["HintList"].SetActive(true);
	
		// Redraws with the existing page value, so the list reopens on the last page viewed.
		PageMove();

        // Hides all ads for this screen, then refreshes the coin count display.
        SetAdPosition();

        HintPop.NowPoint();

	}

	//===============================================================================================
	/// <summary>
    /// ページ移動
    /// </summary>
	//===============================================================================================
	public static void PageMove() {
	
		for( int i = 1; i <= 4; ++i) {
			// Each slot gets the button sprite for its hint and, while that hint's coinUse flag is
			// false, a before overlay; once a coin is spent the overlay becomes the dummy sprite.
			// Example: page 3 slot 2 uses hint_list_button10 and coinUse_Hint10.
			ImageUtils.ChangeSprite( GOScroll["hint_list_button" + i], "hint_list_button" + (( ( page - 1) * 4 + i)));

			if( !Globals.coinFlags["coinUse_Hint" + (( ( page - 1) * 4 + i))]) {
				ImageUtils.ChangeSprite( GOScroll["hint_list_before" + i], "hint_list_before" + (( ( page - 1) * 4 + i)));
			} 
            else {
				ImageUtils.ChangeSprite( GOScroll["hint_list_before" + i], "dummy");
			}
		}

		// Page 1 hides the left arrow, page 4 hides the right arrow and slots 2 to 4, and every
		// other page shows both arrows and all four slots.
		switch( page) {
            
            //1ページ目
			case 1:	
				GOScroll["hint_page_move_arrow_right"].transform.localPosition = new Vector3(  300, -260, 0);
				GOScroll["hint_page_move_arrow_left"].transform.localPosition = outerOfStagePosition;
				// Slots are placed here too because page 4 moves them off stage, and going back
				// must restore them.
				GOScroll["hint_list_button1"].transform.localPosition = new Vector3(    0,  190, 0);
				GOScroll["hint_list_button2"].transform.localPosition = new Vector3(    0,   80, 0);
				GOScroll["hint_list_button3"].transform.localPosition = new Vector3(    0,  -30, 0);
				GOScroll["hint_list_button4"].transform.localPosition = new Vector3(    0, -140, 0);
				break;

			//最終ページ
			case 4:	
				// Only slot 1 (hint 13) stays; slots 2 to 4 are moved off stage and their
				// overlays, already set by the loop above, are replaced with dummy.
				GOScroll["hint_page_move_arrow_right"].transform.localPosition = outerOfStagePosition;
				GOScroll["hint_page_move_arrow_left"].transform.localPosition = new Vector3(- 300, -260, 0);
				GOScroll["hint_list_button2"].transform.localPosition = outerOfStagePosition;
				GOScroll["hint_list_button3"].transform.localPosition = outerOfStagePosition;
				GOScroll["hint_list_button4"].transform.localPosition = outerOfStagePosition;

				ImageUtils.ChangeSprite( GOScroll["hint_list_before" + 2], "dummy");
				ImageUtils.ChangeSprite( GOScroll["hint_list_before" + 3], "dummy");
				ImageUtils.ChangeSprite( GOScroll["hint_list_before" + 4], "dummy");
				break;

			//それ以外のページ
			default:	
				GOScroll["hint_page_move_arrow_right"].transform.localPosition = new Vector3(  300, -260, 0);
				GOScroll["hint_page_move_arrow_left"].transform.localPosition = new Vector3( -300, -260, 0);
				GOScroll["hint_list_button1"].transform.localPosition = new Vector3(    0,  190, 0);
				GOScroll["hint_list_button2"].transform.localPosition = new Vector3(    0,   80, 0);
				GOScroll["hint_list_button3"].transform.localPosition = new Vector3(    0,  -30, 0);
				GOScroll["hint_list_button4"].transform.localPosition = new Vector3(    0, -140, 0);
				break;
		}
	
	}

	//===============================================================================================
	/// <summary>
    /// ヒントリストボタンをクリック
    /// </summary>
	//===============================================================================================
	public static void OnClick_HintList( int listNumber) {
    
		int i;
		// Only the slot equal to listNumber is handled; a value outside 1 to 4 does nothing.
		for( i = 1; i <= 4; ++i ) {
			if( listNumber == i) {
				// Example: page 2, slot 3 gives (2 - 1) * 4 + 3 = 7.
				hintNumber = ( ( page - 1) * 4) + i;

				// A hint whose coin has not been spent opens a popup: the coin-get one when
				// HintPop.coinCount is 0, otherwise the coin-use one.
				if( !Globals.coinFlags["coinUse_Hint" + (( ( page - 1) * 4 + i))]) {
					if( HintPop.coinCount == 0) {
						HintPop.DisplayCoinGet_Hint();
					} 
                    else {
						HintPop.DisplayCoinUse_Hint();
					}
				} 
                else {
					// An already paid hint opens directly and the list is hidden.
					Hint.DisplayHint();
					Control.subLayouts["HintList"].SetActive( false);
				}
			}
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

		// The list screen shows no ads.
		adManager.HideAll();
	}
}
