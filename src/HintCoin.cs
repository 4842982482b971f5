using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.LS;

/// <summary>
/// The screen for getting hint coins, opened from the hint list: back to the list, the offer wall,
/// or buying coins.
/// </summary>
public class HintCoin {

	public static Dictionary<string, GameObject> GO = new Dictionary<string, GameObject>();

	public static void Initialize(){
		GO = GameObjectUtils.FindAllChildrenGameObject(Control.subLayouts["HintCoin"]);

		ClickEvent.SetOnClickEvent(GO["hint_back_list"], () => {
			Control.subLayouts["HintCoin"].SetActive(false);
			HintList.DisplayHintList();
		}, UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(GO["hint_coin_offerwall"], () => {
			MainScript.launchOfferWall_metaps();
		}, UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(GO["hint_coin_charge"], () => {
			HintPop.DisplayCoinCharge();
		}, UIButtonMessage.Trigger.OnClick);
	}
}
