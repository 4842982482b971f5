/*
 * Runs the hint panel. Initialize caches the children of the "Hint" sub-layout in GO by name and
 * wires four buttons, so it must run before DisplayHint reads GO. DisplayHint shows the hint for
 * HintList.hintNumber and hides the list and more-hint panels. Its close button restores the ad
 * layout, resumes the countdown and hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.LS;

public class Hint {

	//オブジェクト格納用
	public static Dictionary<string, GameObject> GO = new Dictionary<string, GameObject>();

	//初期化処理
	public static void Initialize(){

		//検索したオブジェクトを全て格納
		GO = GameObjectUtils.FindAllChildrenGameObject(Control.subLayouts["Hint"]);

		//ヒントを閉じるボタン
		ClickEvent.SetOnClickEvent(
			GO["hint_back_arrow"],
			() => {
				GameScript.SetAdPosition();
				// Turns the countdown back on only if one had already started, so closing a hint
				// early never starts one.
				if(Globals.flags["countdownStart"]){
					Globals.flags["countdown"] = true;
				}
				Control.subLayouts["Hint"].SetActive(false);
			},
			UIButtonMessage.Trigger.OnClick
			);

		//ヒントリストを開くボタン
		ClickEvent.SetOnClickEvent(
			GO["hint_back_list"],
			() => {
				HintList.DisplayHintList();
			},
			UIButtonMessage.Trigger.OnClick
			);

		//1つ目のヒントボタン
		ClickEvent.SetOnClickEvent(
			GO["hint_more_hint_before"],
			() => {
				// Two coins or fewer opens the coin-get popup, three or more the coin-use popup;
				// for example, coinCount 2 takes the first branch.
				if (HintPop.coinCount <= 2) {
					HintPop.DisplayCoinGet_HintMore();
				} else {
					HintPop.DisplayCoinUse_HintMore();
				}
				HintPop.SetAdPosition();
			},
			UIButtonMessage.Trigger.OnClick
			);

		//2つ目のヒントボタン
		ClickEvent.SetOnClickEvent(
			GO["hint_more_hint_after"],
			() => {
				HintMore.SetAdPosition();
				HintMore.DisplayMoreHint();
			},
			UIButtonMessage.Trigger.OnClick
			);

	}

	//ヒントを表示
	public static void DisplayHint(){
		SetAdPosition();
		HintPop.NowPoint();
		Control.subLayouts["HintList"].SetActive(false);
		Control.subLayouts["HintMore"].SetActive(false);
		Control.subLayouts["Hint"].SetActive(true);
		ImageUtils.ChangeSprite(GO["hint_text"], "hint_" + HintList.hintNumber);

		// The flag key is per hint, so hint 3 reads "coinUse_HintMore3". When it is unset the
		// before button slides in and the after button slides out, otherwise the reverse.
		if(!Globals.coinFlags["coinUse_HintMore" + HintList.hintNumber]){
			GameScript.ObjectMoveIn(GO["hint_more_hint_before"]);
			GameScript.ObjectMoveOut(GO["hint_more_hint_after"]);
		}else{
			GameScript.ObjectMoveOut(GO["hint_more_hint_before"]);
			GameScript.ObjectMoveIn(GO["hint_more_hint_after"]);
		}
		// The analytics flag makes the hint event go out once per hint number.
		if (!Globals.analytics["hint" + HintList.hintNumber]) {
			dornetroUnityPlugin2.sendGoogleAnalyticsEvent("director", "hint", "" + HintList.hintNumber);
			Globals.analytics["hint" + HintList.hintNumber] = true;
		}
	}
		
	public static void SetAdPosition(){
		var adManager = AdManager.GetInstance();
		adManager.HideAll();
		// After HideAll only these two ads are visible, placed at fixed offsets below the panel.
		adManager.ShowSelect(new string[]{"NendIconAd_bottom", "DornetroBannerAd"});
		adManager.Get("NendIconAd_bottom").Move(0, -362);
		adManager.Get("DornetroBannerAd").Move(0, -504);
	}
}
