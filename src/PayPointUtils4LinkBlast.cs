/*
 * Handles consumable in-app purchases of stones backed by a point server. Buy starts a store
 * purchase; on success, UpStone credits the points on the server and LoadFromServer then refreshes
 * latestPoint. Credits the server rejects are queued in PlayerPrefs as a comma-separated list.
 * RetryConsumeAndPointUp consumes purchases still held by Google Play and replays that queue. The
 * constructor must run first, because it initialises IAP and stores the product and analytics
 * maps.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.LS;
using System.Collections.Generic;

public class PayPointUtils4LinkBlast {
	private string androidAPIKey;
	private Dictionary<int, string> buyableItemList_iOS;
	private Dictionary<int, string> buyableItemList_Android;
	private string appUUID = "NOT_INITED";
	/// <summary>
	/// Stays -1 until the first load. LoadFromServer then sets it to the server value, or to 0 on
	/// failure, and IsBuyable compares prices against it.
	/// </summary>
	public int latestPoint = -1;
	LinkBlastPointServerUtils pointUtils = LinkBlastPointServerUtils.GetInstance();
	private Dictionary<int, string> forAnalytics;
	/// <summary>
	/// Set while a purchase is in flight so that a second Buy call returns at once. The purchase
	/// callback clears it whether the purchase succeeded or failed.
	/// </summary>
	bool antiDoubleBuy;
	string blowfishKey = "BLOWFISH_KEY_PLACEHOLDER";
	
	public void Buy (int ammount, System.Action successAction, System.Action failedActoin) {
		if(antiDoubleBuy ){ return; } 
		antiDoubleBuy = true;
		
		// analytics
		dornetroUnityPlugin2.sendGoogleAnalyticsEvent("Shop", "daiya", forAnalytics[ammount]);
		
		Dictionary<int, string> buyableItemList = new Dictionary<int, string>();
		
		buyableItemList = this.buyableItemList_Android;
		
		
		GoogleIABEventListener.consumePurchaseSucceededEventCallBack  = delegate(){
			// 課金しました。
		};
		
		IAP.purchaseConsumableProduct(buyableItemList[ammount], delegate (bool didSucceed, string error) {
			if(didSucceed){
				// Credits the purchased amount on the server with the "normal" tag. successAction
				// fires only after the balance has been reloaded.
				UpStone(ammount, successAction, failedActoin, "normal");
			}else{
				failedActoin.Invoke();
			}
			antiDoubleBuy = false;
		});
	}
	
	public PayPointUtils4LinkBlast (string appUUID, string encryptedAndroidAPIKey, Dictionary<int, string> buyableItemList_Android, Dictionary<int, string> buyableItemList_iOS, Dictionary<int, string> forAnalytics, System.Action successAction, System.Action onError) {
		this.appUUID = appUUID;
		antiDoubleBuy = false;
		IAP.init(Blowfish.GetDornetroBlowfishDecodedText(encryptedAndroidAPIKey, this.blowfishKey));
		this.forAnalytics = forAnalytics;
		this.buyableItemList_Android = buyableItemList_Android;
		this.buyableItemList_iOS = buyableItemList_iOS;
	}
	
	public void LoadFromServer (System.Action successAction, System.Action failedActoin) {
		// point引きます
		int point = pointUtils.GetPointByServer(appUUID, 0);
		if(point != -1){
			latestPoint = point;
			successAction.Invoke();
		}else{
			// 失敗したとき
			latestPoint = 0;
			failedActoin.Invoke();			
		}
	}
	
	public void UpStone (int upPoint, System.Action successAction, System.Action failedActoin, string extraString) {
		// pointアップします
		LinkBlastPointServerUtils.PointUpResult result = pointUtils.ServerPointUp(upPoint, appUUID, extraString);
		switch(result){
			case LinkBlastPointServerUtils.PointUpResult.Success:
				// ポイントが反映されたらサーバーからロード
				LoadFromServer(successAction, failedActoin);
				break;
			default: // エラーのとき以下の処理
				// エラーのときはリトライ用にPrefsに格納しておく
				string retryPoints = PlayerPrefs.GetString("GentlemanStone_PointUpError", string.Empty);
				// Adds a comma only when the list is not empty: starting from "", adding 100 gives
				// "100", then adding 50 gives "100,50". RetryPointUp splits on the same comma.
				retryPoints = retryPoints + (retryPoints!=string.Empty?",":string.Empty) + upPoint;
				PlayerPrefs.SetString("GentlemanStone_PointUpError", retryPoints);
				failedActoin.Invoke();
				break;
		}		
	}
	
	public bool IsBuyable(int price){
		return this.latestPoint >= price;
	}

	public void UseStone(int useCount, string tag, System.Action successAction, System.Action failedActoin){
		System.Random random = new System.Random();
		// Builds a second tag from the local time, to the ten-thousandth of a second, joined with
		// a random double. It is sent together with the caller's tag.
		string tagAddition = System.DateTime.Now.ToString("yyyyMMddHHmmss.ffff") + "_" + random.NextDouble();
		bool success = pointUtils.ServerPointUse(appUUID, useCount, new string[]{tag, tagAddition});
		if(success){
			successAction.Invoke();
		}else{
			failedActoin.Invoke();
		}
	}
	


	
	public void RetryConsumeAndPointUp(System.Action successAction ){
		IAP.ClearPurchaseCompletionAction();
		
		string[] iosProducts = new string[buyableItemList_iOS.Values.Count];
		buyableItemList_iOS.Values.CopyTo(iosProducts, 0);
		
		string[] androidProducts = new string[buyableItemList_Android.Values.Count];
		buyableItemList_Android.Values.CopyTo(androidProducts, 0);
		
		IAP.requestProductData(iosProducts, androidProducts, delegate(List<IAPProduct> obj){
			// リトライしたいアイテムを消費する
			List<GooglePurchase> purchasedItemList = IAP.androidPurchasedItems;
			foreach(GooglePurchase purchase in purchasedItemList){
				
				int upPoint;
				try{
					// Product ids are expected to be "stone_" followed by the amount, so
					// "stone_100" gives 100. An id that doesn't parse is skipped and its purchase
					// is not consumed.
					upPoint = int.Parse(purchase.productId.Replace("stone_", string.Empty));
				}catch(System.FormatException e){
					continue;
				}
				
				// チェック用にいったんコピーしておく
				int upPoint_copy = upPoint;
				string productId_copy = purchase.productId;
				
				GoogleIABEventListener.consumePurchaseSucceededEventCallBack  = delegate(){					
					dornetroUnityPlugin2.sendGoogleAnalyticsEvent("forProgrammer", "payRetry", "consumeRetrySuccess"); 
					// 成功したらアップする
					UpStone ( upPoint_copy, successAction, delegate(){} , "retryConsume_" + productId_copy);  // ここでアップに失敗しても次回起動時にリトライ、という操作が必ず走るので大丈夫
				};
				
				GoogleIAB.consumeProduct(purchase.productId);
			}
		});
		
		// つづいてエラーになったポイントアップを実施。リトライしたいものを叩く。
		RetryPointUp(successAction);
	}

	private void RetryPointUp(System.Action successAction){
		string retryPointsString = PlayerPrefs.GetString("GentlemanStone_PointUpError", string.Empty);
		if(retryPointsString == string.Empty){
			// リトライしたいものなし
			return;
		}
		// The queue is emptied before replaying. Any credit that fails again is added back by
		// UpStone's error branch, so it is kept for a later retry.
		PlayerPrefs.SetString("GentlemanStone_PointUpError", string.Empty);
		
		string[] upPoints = retryPointsString.Split(',');
		if(upPoints.Length == 0){ return; } // ここは無意味だが念のため
		
		for(int i=0; i<upPoints.Length; ++i){
			int upPoint;
			try{
				upPoint = int.Parse(upPoints[i]);
			}catch(System.FormatException e){
				continue;
			}
			
			System.Action successActionOverRideForPointUp = delegate(){					
				successAction.Invoke();
				dornetroUnityPlugin2.sendGoogleAnalyticsEvent("forProgrammer", "payRetry", "pointUpRetrySuccess"); 
			};
			
			// リトライの成否に関わらず、リトライしたペアは調停ログに残る。
			UpStone(upPoint, successActionOverRideForPointUp, delegate(){} , "retryPointUp");
		}
	}
}
