/*
 * Runs the coin popup of a hint system: it switches between eight sub-panels under one popup
 * layout, wires their buttons, and keeps a coin balance synced with a point server. Initialize
 * must run first. It fixes the app id that every server call sends, caches the popup's children
 * and attaches all click handlers. Spending, adding and reading coins go through LoadFromServer,
 * which refreshes the balance and then calls a success or failure action. Most exits from the
 * popup end with an ad layout reset, and most server failures show the "TitlePop" layout.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.LS;

public class HintPop {
	/// <summary>
	/// One shared server helper; every balance read, add and spend below goes through it with
	/// appUUID.
	/// </summary>
	private static LinkBlastPointServerUtils pointUtils = LinkBlastPointServerUtils.GetInstance();
	public static Dictionary<string, GameObject> GO = new Dictionary<string, GameObject>() { };

	/// <summary>
	/// Only LoadFromServer writes this field: the server balance on success, 0 on failure.
	/// </summary>
	private static int coinCount_private = 0;
	public static int coinCount {get{return coinCount_private;}set{}}
	public static int coinGet = 1;
	/// <summary>
	/// Coins spent by the "hintCoinUse" confirm button; coinUseHintMore is the cost for the
	/// "hintMoreCoinUse" panel.
	/// </summary>
	public static int coinUseHint = 1;
	public static int coinUseHintMore = 3;
	/// <summary>
	/// Recomputed by CoinRest as hintCoinRest_default minus Globals.coinCount["hintCoin"]; for
	/// example 8 - 3 gives 5.
	/// </summary>
	public static int hintCoinRest = 0;
	public static int hintCoinRest_default = 8;


	/// <summary>
	/// Set once by Initialize; server calls made before that send this initial value as the id.
	/// </summary>
	private static string appUUID = string.Empty;

	public static void Initialize () {
		// The guard keeps the first id for the life of the class, while the local uuid below is
		// rebuilt on every call.
		if (appUUID == string.Empty) {
			appUUID = com.dornetro.unityLibraries.LS.Globals.UUID + "_" + com.dornetro.unityLibraries.LS.Globals.dornetroAppId;
		}

		string uuid = com.dornetro.unityLibraries.LS.Globals.UUID + '_' + com.dornetro.unityLibraries.LS.Globals.dornetroAppId;
		string aeskey = "YOUR_AES_KEY";
		// Key 100 in these tables matches the 100 passed to Buy by the charge button.
		Dictionary<int, String> idics = new Dictionary<int, string>{
			{100, "hint_coin_100" }
		};
		Dictionary<int, String> edics = new Dictionary<int, string>();
		Dictionary<int, String> ndics = new Dictionary<int, string>{
			{100, "hint_coin_100en" }
		};
		Action confirmAction = () => {
		};
		// Local helper captured only by the charge button's closure, so each Initialize call
		// builds a new one for the new handler.
		PayPointUtils4LinkBlast payPointUtils = new PayPointUtils4LinkBlast (uuid, aeskey, idics, edics, ndics, confirmAction, () => {
			Debug.Log("なんかエラーです");
		});
		// Replaces the whole cache with the children of the popup layout, which must already exist
		// in Control.subLayouts.
		GO = GameObjectUtils.FindAllChildrenGameObject (Control.subLayouts ["HintPop"]);
		// The two "Get" panels open the offer wall on yes and only close the popup on no.
		ClickEvent.SetOnClickEvent (Control.subLayouts ["HintPop"].transform.Find ("hintCoinGet/hint_popup_yes"), () => {
			MainScript.launchOfferWall_metaps();
		});
		ClickEvent.SetOnClickEvent (Control.subLayouts ["HintPop"].transform.Find ("hintCoinGet/hint_popup_no"), () => {
			HintList.SetAdPosition();
			Control.subLayouts ["HintPop"].SetActive (false);
		});
		ClickEvent.SetOnClickEvent (Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinGet/hint_popup_yes"), () => {
			MainScript.launchOfferWall_metaps();
		});
		ClickEvent.SetOnClickEvent (Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinGet/hint_popup_no"), () => {
			// The "hintMore" panels restore ads through Hint rather than HintList, matching the
			// screen that opened them.
			Hint.SetAdPosition();
			Control.subLayouts ["HintPop"].SetActive (false);
		});
		ClickEvent.SetOnClickEvent (Control.subLayouts ["HintPop"].transform.Find ("hintCoinUse/hint_popup_yes"), () => {
			// On a successful spend, the flag key is built from the hint number; for example,
			// hintNumber 4 gives "coinUse_Hint4". Any failure closes this popup and shows TitlePop
			// instead.
			UseCoin(coinUseHint, "hint", ()=>{
				Globals.coinFlags["coinUse_Hint"+HintList.hintNumber] = true;
				HintList.DisplayHintList();
				Control.subLayouts ["HintPop"].SetActive (false);
			}, ()=>{
				Control.subLayouts ["HintPop"].SetActive (false);
				Control.subLayouts ["TitlePop"].SetActive (true);
			});
		});
		ClickEvent.SetOnClickEvent (Control.subLayouts ["HintPop"].transform.Find ("hintCoinUse/hint_popup_no"), () => {
			HintList.SetAdPosition();
			Control.subLayouts ["HintPop"].SetActive (false);
		});
		ClickEvent.SetOnClickEvent (Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinUse/hint_popup_yes"), () => {
			UseCoin(coinUseHintMore, "hintMore", ()=>{
				// This key also uses HintList.hintNumber, so that index must be set before this
				// panel is shown.
				Globals.coinFlags["coinUse_HintMore"+HintList.hintNumber] = true;
				Hint.DisplayHint();
				Control.subLayouts ["HintPop"].SetActive (false);
			}, ()=>{
				Control.subLayouts ["HintPop"].SetActive (false);
				Control.subLayouts ["TitlePop"].SetActive (true);
			});
		});
		ClickEvent.SetOnClickEvent (Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinUse/hint_popup_no"), () => {
			Hint.SetAdPosition();
			Control.subLayouts ["HintPop"].SetActive (false);
		});
		// The rest, complete and none panels each have only a close button, which restores ads and
		// hides the popup.
		ClickEvent.SetOnClickEvent (Control.subLayouts ["HintPop"].transform.Find ("hintCoinRest/hint_popup_batsu"), () => {
			HintList.SetAdPosition();
			Control.subLayouts ["HintPop"].SetActive (false);
		});
		ClickEvent.SetOnClickEvent (Control.subLayouts ["HintPop"].transform.Find ("hintCoinComp/hint_popup_batsu"), () => {
			HintList.SetAdPosition();
			Control.subLayouts ["HintPop"].SetActive (false);
		});
		ClickEvent.SetOnClickEvent (Control.subLayouts ["HintPop"].transform.Find ("hintCoinNone/hint_popup_batsu"), () => {
			HintList.SetAdPosition();
			Control.subLayouts ["HintPop"].SetActive (false);
		});
		ClickEvent.SetOnClickEvent (Control.subLayouts ["HintPop"].transform.Find ("hintCoinCharge/hint_popup_buy"), () => {
			Debug.Log("kitayo");
			// On success the popup closes, but the balance shown elsewhere is not refreshed here.
			// On failure only a log line is written and the popup stays open.
			payPointUtils.Buy (100, () => {
				Debug.Log("Buyボタン success");
				Debug.Log("現在のポイント：" + payPointUtils.latestPoint);
				HintList.SetAdPosition();
				Control.subLayouts ["HintPop"].SetActive (false);
			}, () => {
				Debug.Log("なんかエラー");
			});

		});
		ClickEvent.SetOnClickEvent (Control.subLayouts ["HintPop"].transform.Find ("hintCoinCharge/hint_popup_cancel"), () => {
			HintList.SetAdPosition();
			Control.subLayouts ["HintPop"].SetActive (false);
		});
	}
	/// <summary>
	/// Each Display method turns on exactly one of the eight sub-panels, turns off the other seven,
	/// shows the root and then resets the ad layout. Adding a panel means adding a line to every
	/// one of them.
	/// </summary>
	public static void DisplayCoinGet_Hint () {
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinGet").gameObject.SetActive (true);
		Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinGet").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinUse").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinUse").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinComp").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinRest").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinNone").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinCharge").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].SetActive (true);
		SetAdPosition ();
	}
	public static void DisplayCoinGet_HintMore () {
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinGet").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinGet").gameObject.SetActive (true);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinUse").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinUse").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinComp").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinRest").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinNone").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinCharge").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].SetActive (true);
		SetAdPosition ();
	}
	public static void DisplayCoinUse_Hint () {
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinGet").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinGet").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinUse").gameObject.SetActive (true);
		Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinUse").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinComp").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinRest").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinNone").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinCharge").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].SetActive (true);
		SetAdPosition ();
	}
	public static void DisplayCoinUse_HintMore () {
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinGet").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinGet").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinUse").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinUse").gameObject.SetActive (true);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinComp").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinRest").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinNone").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinCharge").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].SetActive (true);
		SetAdPosition ();
	}
	public static void DisplayCoinRest () {
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinGet").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinGet").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinUse").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinUse").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinComp").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinRest").gameObject.SetActive (true);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinNone").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinCharge").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].SetActive (true);
		// Runs after activation so the digits are written into the visible panel.
		CoinRest ();
		SetAdPosition ();
	}
	public static void DisplayCoinComp () {
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinGet").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinGet").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinUse").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinUse").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinComp").gameObject.SetActive (true);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinRest").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinNone").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinCharge").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].SetActive (true);
		SetAdPosition ();
	}
	public static void DisplayCoinNone () {
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinGet").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinGet").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinUse").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinUse").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinComp").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinRest").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinNone").gameObject.SetActive (true);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinCharge").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].SetActive (true);
		SetAdPosition ();
	}
	public static void DisplayCoinCharge () {
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinGet").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinGet").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinUse").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintMoreCoinUse").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinComp").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinRest").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinNone").gameObject.SetActive (false);
		Control.subLayouts ["HintPop"].transform.Find ("hintCoinCharge").gameObject.SetActive (true);
		Control.subLayouts ["HintPop"].SetActive (true);
		SetAdPosition ();
	}

	/// <summary>
	/// Globals.coinCount must hold a "hintCoin" entry, or the lookup throws. The result is drawn
	/// into two digit images.
	/// </summary>
	public static void CoinRest () {
		hintCoinRest = hintCoinRest_default - Globals.coinCount["hintCoin"];
		ImageUtils.SetImageNumbers (hintCoinRest, new Transform[] { Control.subLayouts ["HintPop"].transform.Find ("hintCoinRest/restCoin/number1").transform, Control.subLayouts ["HintPop"].transform.Find ("hintCoinRest/restCoin/number2").transform });
	}


	/// <summary>
	/// GetPointByServer returns a value directly, so one of the two callbacks runs before this
	/// method returns. A value of -1 means failure, and the balance is then set to 0 rather than
	/// kept at its old value.
	/// </summary>
	public static void LoadFromServer (Action successAction, Action failedAction) {
		int remotePoint = pointUtils.GetPointByServer(appUUID, 0);

		if (remotePoint != -1) {
			coinCount_private = remotePoint;
			successAction.Invoke ();
		} else {
			coinCount_private = 0;
			failedAction.Invoke ();
		}
	}

	/// <summary>
	/// Only the Success result leads to a balance reload, and that reload can still fail and call
	/// failedAction. Every other result fails at once without changing coinCount.
	/// </summary>
	public static void UPCoin (int upPoint, Action successAction, Action failedAction) {
		LinkBlastPointServerUtils.PointUpResult result = pointUtils.ServerPointUp(upPoint, appUUID);

		switch (result) {
		case LinkBlastPointServerUtils.PointUpResult.Success:
			LoadFromServer (successAction, failedAction);
			break;
		default:
			failedAction.Invoke ();
			break;
		}
	}

	/// <summary>
	/// Each spend sends a tag and a transaction id. The id joins the local time to a ten-thousandth
	/// of a second with a random double, which makes the ids of two quick spends differ.
	/// </summary>
	public static void UseCoin (int usePoint, string tag, Action successAction, Action failedAction) {
		System.Random random = new System.Random ();

		string ymdhmsf = System.DateTime.Now.ToString ("yyyyMMddHHmmss.ffff");
		string tranID = ymdhmsf + "_" + random.NextDouble ();

        bool success = false;
        success = pointUtils.ServerPointUse (appUUID, usePoint, new string[]{tag, tranID});

        // A successful spend is followed by a reload, so successAction sees the new balance in
        // coinCount.
        if (success) {
			LoadFromServer (successAction, failedAction);
		} else {
			failedAction.Invoke ();
		}
	}

	/// <summary>
	/// Reloads the balance and writes it as three digits into the four hint layouts. Each of those
	/// layouts must have "nowPoint/number_1" to "number_3" children.
	/// </summary>
	public static void NowPoint () {
		LoadFromServer (() => {
			ImageUtils.SetImageNumbers (coinCount, new Transform[] { Control.subLayouts ["HintList"].transform.Find ("nowPoint/number_1").transform, Control.subLayouts ["HintList"].transform.Find ("nowPoint/number_2").transform, Control.subLayouts ["HintList"].transform.Find ("nowPoint/number_3").transform });
			ImageUtils.SetImageNumbers (coinCount, new Transform[] { Control.subLayouts ["Hint"].transform.Find ("nowPoint/number_1").transform, Control.subLayouts ["Hint"].transform.Find ("nowPoint/number_2").transform, Control.subLayouts ["Hint"].transform.Find ("nowPoint/number_3").transform });
			ImageUtils.SetImageNumbers (coinCount, new Transform[] { Control.subLayouts ["HintMore"].transform.Find ("nowPoint/number_1").transform, Control.subLayouts ["HintMore"].transform.Find ("nowPoint/number_2").transform, Control.subLayouts ["HintMore"].transform.Find ("nowPoint/number_3").transform });
			ImageUtils.SetImageNumbers (coinCount, new Transform[] { Control.subLayouts ["HintCoin"].transform.Find ("nowPoint/number_1").transform, Control.subLayouts ["HintCoin"].transform.Find ("nowPoint/number_2").transform, Control.subLayouts ["HintCoin"].transform.Find ("nowPoint/number_3").transform });
		}, () => {
			Control.subLayouts ["TitlePop"].SetActive (true);
		});
	}

	/// <summary>
	/// Start, Continue and the hint list open only after a balance load succeeds. Otherwise
	/// TitlePop is shown.
	/// </summary>
	public static void StartConnectConf () {
		LoadFromServer (() => {
			TitleScript.OnClick_Start ();
		}, () => {
			Control.subLayouts ["TitlePop"].SetActive (true);
		});
	}
	public static void ContinueConnectConf () {
		LoadFromServer (() => {
			TitleScript.OnClick_Continue ();
		}, () => {
			Control.subLayouts ["TitlePop"].SetActive (true);
		});
	}
	public static void HintConnectConf () {
		LoadFromServer (() => {
			// The hint list always reopens on its first page.
			HintList.page = 1;
			HintList.DisplayHintList ();
		}, () => {
			Control.subLayouts ["TitlePop"].SetActive (true);
		});
	}

	/// <summary>
	/// Hides every ad, then shows and moves only the bottom icon ad by (0, -220). The move comes
	/// after ShowSelect, so the ad is already visible when it is placed.
	/// </summary>
	public static void SetAdPosition () {
		var adManager = AdManager.GetInstance ();
		adManager.HideAll ();
		adManager.ShowSelect ("NendIconAd_bottom");
		AdManager.GetInstance ().Get ("NendIconAd_bottom").Move (0, -220);
	}
}
