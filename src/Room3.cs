/*
 * Wires up the clicks for one room scene and its three close-up detail views, and redraws which
 * objects are shown from the global flag tables. Initialize looks up the room layout and the three
 * detail layouts in Control.subLayouts, builds name-to-GameObject maps of their children, then
 * binds every click target by child name. Each handler checks Globals.selectedItem or a flag,
 * updates Globals.flags, and then calls ChangeImagesByFlag so the visuals match the new state.
 * OnChangeRoom closes all detail views and redraws. Initialize has to run before OnChangeRoom or
 * any handler, because until then the layout fields are null and the maps are empty.
 */
using UnityEngine; // for unity
using System.Collections.Generic;
using static com.dornetro.unityLibraries.LS;

public class Room3 : MonoBehaviour {
////////////////////////////////////////
	public static GameObject detailLayout1;
	public static GameObject detailLayout2;
	public static GameObject detailLayout3;
	/// <summary>
	/// Child objects of the main room layout, keyed by name. Initialize replaces this empty
	/// dictionary, and a missing name in any lookup below throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<string, GameObject> GO = new Dictionary<string, GameObject>();
	public static Dictionary<string, GameObject> GO_detail1 = new Dictionary<string, GameObject>();
	public static Dictionary<string, GameObject> GO_detail2 = new Dictionary<string, GameObject>();
	public static Dictionary<string, GameObject> GO_detail3 = new Dictionary<string, GameObject>();

	public static void Initialize() { // Called only once after instantiate
		detailLayout1 = Control.subLayouts["Room3Detail1"];
		detailLayout2 = Control.subLayouts["Room3Detail2"];
		detailLayout3 = Control.subLayouts["Room3Detail3"];
		// The maps are filled before any click binding, because every SetOnClickEvent call below
		// looks up its target in them.
		GO = GameObjectUtils.FindAllChildrenGameObject(Control.subLayouts["Room3"]);
		GO_detail1 = GameObjectUtils.FindAllChildrenGameObject(detailLayout1);
		GO_detail2 = GameObjectUtils.FindAllChildrenGameObject(detailLayout2);
		GO_detail3 = GameObjectUtils.FindAllChildrenGameObject(detailLayout3);

		// 詳細ビューのコインチェック
		ClickEvent.SetOnClickEvent(GO_detail1["hint_coin4"], () => 
			{
				// UPCoin receives the coin value and two callbacks: the first credits the coin
				// through HintCoin4Get, and the second shows the TitlePop layout.
				HintPop.UPCoin(HintPop.coinGet, 
					() =>
					{
						HintCoin4Get();
					},
					() =>
					{
						Control.subLayouts["TitlePop"].SetActive(true);
					}
				);
			}
		, global::UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(GO["room3_door2"], () => 
			{
				OnClick_MoveRoom4();
			}
		, global::UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(GO["room3_door_cover"], () => 
			{
				OnClick_AxUse();
			}
		, global::UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO["room3_door1"], () => 
			{
				OnClick_FloorDoorOpen();
			}
		, global::UIButtonMessage.Trigger.OnClick);

		// All three iron box variants open detail view 1. The loop variable is used only to build
		// the lookup key at bind time, so the lambdas do not depend on the captured i.
		for(int i=1; i<=3; i++) {
			ClickEvent.SetOnClickEvent(GO["room3_box_iron" + i], () => {
				GameScript.SetDetailModeArrow();
				// Each opener activates its own detail layout and hides the other two, so at most
				// one detail view is open.
				detailLayout1.SetActive(true);
				detailLayout2.SetActive(false);
				detailLayout3.SetActive(false);
			}, global::UIButtonMessage.Trigger.OnClick);
		}
		ClickEvent.SetOnClickEvent(GO_detail1["room3detail1_lid"], () => 
			{
				OnClickDetail_DriverUse();
			}
		, global::UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO_detail1["room3detail1_ladder"], () => 
			{
				OnClickDetail_LadderGet();
			}
		, global::UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(GO["room3_box"], () => {
			GameScript.SetDetailModeArrow();
			detailLayout2.SetActive(true);
			detailLayout1.SetActive(false);
			detailLayout3.SetActive(false);
		}, global::UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO_detail2["room3detail2_box1"], () => 
			{
				OnClickDetail_Key5Use();
			}
		, global::UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO_detail2["room3detail2_handle"], () => 
			{
				OnClickDetail_HandleGet();
			}
		, global::UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(GO["room3_sea"], () => {
			GameScript.SetDetailModeArrow();
			detailLayout3.SetActive(true);
			detailLayout1.SetActive(false);
			detailLayout2.SetActive(false);
		}, global::UIButtonMessage.Trigger.OnClick);
		// The whole background of detail view 3 is the click target for the escape attempt.
		ClickEvent.SetOnClickEvent(GO_detail3["background"], () => 
			{
				OnClickDetail_Escape();
			}
		, global::UIButtonMessage.Trigger.OnClick);
	}

	/// <summary>
	/// Hiding all detail layouts here keeps a close-up from staying open after a room change.
	/// </summary>
	public static void OnChangeRoom() { // Called when a room page is read
		detailLayout1.SetActive(false);
		detailLayout2.SetActive(false);
		detailLayout3.SetActive(false);
		GameScript.SetRoomLeftOnlyModeArrow();
		ChangeImagesByFlag();
	}

	private void Loop() {
		
	}

	/// <summary>
	/// Visibility comes purely from the current flags, so repeating the call gives the same result.
	/// That is why every handler calls it right after changing a flag.
	/// </summary>
	public static void ChangeImagesByFlag() {
		////////////////////////
		// common
		////////////////////////
		if (!Globals.coinFlags["hintCoin4Get"]) {
			// Until the coin is taken it sits at a fixed spot in detail view 1. Afterwards it is
			// parked at outerOfStagePosition.
			GO_detail1["hint_coin4"].transform.localPosition = new Vector3(155, 215, 0);
		} else {
			GO_detail1["hint_coin4"].transform.localPosition = outerOfStagePosition;
		}
		
		GameScript.ObjectMoveOut(GO["room3_fog"]);
		GameScript.ObjectMoveOut(GO["room3_sky"]);
		// The door moves through three stages in order. It is covered until item4Use, closed
		// (door1) until floorDoorOpen, then open (door2), which leads to room 4. For example,
		// item4Use true and floorDoorOpen false hides the cover and shows door1.
		if(!Globals.flags["item4Use"]) {
			GameScript.ObjectMoveIn(GO["room3_door_cover"]);
			GameScript.ObjectMoveIn(GO["room3_door1"]);
			GameScript.ObjectMoveOut(GO["room3_door2"]);
		} else if(!Globals.flags["floorDoorOpen"]){
			GameScript.ObjectMoveOut(GO["room3_door_cover"]);
			GameScript.ObjectMoveIn(GO["room3_door1"]);
			GameScript.ObjectMoveOut(GO["room3_door2"]);			
		} else {
			GameScript.ObjectMoveOut(GO["room3_door_cover"]);
			GameScript.ObjectMoveOut(GO["room3_door1"]);
			GameScript.ObjectMoveIn(GO["room3_door2"]);
		}
		// The iron box has three stages, keyed first on item23Use and then on item24Get. item24Get
		// only matters once item23Use is set.
		if(!Globals.flags["item23Use"]) {
			GameScript.ObjectMoveIn(GO["room3_box_iron1"]);
			GameScript.ObjectMoveOut(GO["room3_box_iron2"]);
			GameScript.ObjectMoveOut(GO["room3_box_iron3"]);
		} else if(!Globals.flags["item24Get"]) {
			GameScript.ObjectMoveOut(GO["room3_box_iron1"]);
			GameScript.ObjectMoveIn(GO["room3_box_iron2"]);
			GameScript.ObjectMoveOut(GO["room3_box_iron3"]);
		} else {
			GameScript.ObjectMoveOut(GO["room3_box_iron1"]);
			GameScript.ObjectMoveOut(GO["room3_box_iron2"]);
			GameScript.ObjectMoveIn(GO["room3_box_iron3"]);
		}

		// The ladder stays in detail view 1 until it is picked up.
		if (!Globals.flags["item24Get"]) {
			GameScript.ObjectMoveIn(GO_detail1["room3detail1_ladder"]);
		} else {
			GameScript.ObjectMoveOut(GO_detail1["room3detail1_ladder"]);
		}
		// The lid is removed once item 23 has been used on it.
		if(!Globals.flags["item23Use"]) {
			GameScript.ObjectMoveIn(GO_detail1["room3detail1_lid"]);
		} else {
			GameScript.ObjectMoveOut(GO_detail1["room3detail1_lid"]);
		}
		// The handle shows only in the opened box state, and only while item3Get is false. For
		// example, item2Use true and item3Get false shows background2, box2 and the handle.
		if(!Globals.flags["item2Use"]) {
			GameScript.ObjectMoveIn(GO_detail2["background1"]);
			GameScript.ObjectMoveOut(GO_detail2["background2"]);
			GameScript.ObjectMoveIn(GO_detail2["room3detail2_box1"]);
			GameScript.ObjectMoveOut(GO_detail2["room3detail2_box2"]);
			GameScript.ObjectMoveOut(GO_detail2["room3detail2_handle"]);
		} else {
			GameScript.ObjectMoveOut(GO_detail2["background1"]);
			GameScript.ObjectMoveIn(GO_detail2["background2"]);
			GameScript.ObjectMoveOut(GO_detail2["room3detail2_box1"]);
			GameScript.ObjectMoveIn(GO_detail2["room3detail2_box2"]);
			if(!Globals.flags["item3Get"]) {
				GameScript.ObjectMoveIn(GO_detail2["room3detail2_handle"]);
			} else {
				GameScript.ObjectMoveOut(GO_detail2["room3detail2_handle"]);
			}
		}
		// The boat and vortex appear only after item29Use, which the escape event script sets.
		if(!Globals.flags["item29Use"]) {
			GameScript.ObjectMoveOut(GO_detail3["room3detail3_boat"]);
			GameScript.ObjectMoveOut(GO_detail3["room3detail3_vortex"]);
		} else {
			GameScript.ObjectMoveIn(GO_detail3["room3detail3_boat"]);
			GameScript.ObjectMoveIn(GO_detail3["room3detail3_vortex"]);
		}
	}

	public static void HintCoin4Get() {
		// The flag is set before the redraw at the end, so that redraw moves the coin off stage.
		Globals.coinFlags["hintCoin4Get"] = true;
		Globals.coinCount["hintCoin"]++;
		ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_100");
		Control.subLayouts["ItemGet"].SetActive(true);
		Sound.PlaySE("Sound/hintcoin", 1, 1f);
		GameScript.StartEventMode(new string[]{"textonly ヒントコインを入手しました@"});
		ChangeImagesByFlag();
	}
	public static void OnClick_MoveRoom4 () {
		// The area and room numbers are set first, and then the texture, the active room layout
		// and this room's objects are refreshed before the blackout transition.
		Globals.nowArea = 3;
		Globals.nowRoom = 4;
		GameScript.ChangeTexture();
		GameScript.SetActiveRoomLayout();
		ChangeImagesByFlag();
		GameScript.BlackOut();
	}
	public static void OnClickDetail_Key5Use () {
		// Item 2 opens the box. It is removed from the inventory, and the redraw swaps in the open
		// background, box2 and the handle.
		if (Globals.selectedItem == 2) {
			GameScript.LostItem(2);
			Globals.flags["item2Use"] = true;
			ChangeImagesByFlag();
			Sound.PlaySE("Sound/small_door", 1, 1f);
			GameScript.StartEventMode(new string[]{
				"text 開いたわ！@ emily_warai"}
			);
		} else {
			GameScript.StartEventMode(new string[]{
				"text 鍵がかかっているわ…@ emily_komari"}
			);
			}
	}
	public static void OnClickDetail_HandleGet () {
		// The pickup happens only while flags["itemAll"] is false. Otherwise only a message is
		// shown and nothing changes.
		if (!Globals.flags["itemAll"]) {
			GameScript.GetItem(3);
			Globals.flags["item3Get"] = true;
			ChangeImagesByFlag();
			ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_3");
			Control.subLayouts["ItemGet"].SetActive(true);		
			Sound.PlaySE("Sound/item_get", 1, 1f);
			// The script repeats the redraw after its text step.
			GameScript.StartEventMode(new string[]{
				"text 取っ手？何に使えば…@ emily_komari",
				"changeimagesbyflag()",
			});
		} else {
			GameScript.StartEventMode(new string[]{"textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@"});
		}
	}
	public static void OnClick_AxUse () {
		// Item 4 removes the cover board, which exposes door1. An analytics event with label "2"
		// is sent on success.
		if (Globals.selectedItem == 4) {
			GameScript.LostItem(4);
			Globals.flags["item4Use"] = true;
			ChangeImagesByFlag();
			Sound.PlaySE("Sound/katya", 1, 1f);
			GameScript.StartEventMode(new string[]{
				"text よいしょ@ emily_warai",
			});
			dornetroUnityPlugin2.sendGoogleAnalyticsEvent("director", "clear", "2");
		} else {
			GameScript.StartEventMode(new string[]{
				"text この板、釘で止められてるわ@ emily_komari",
			});
		}
	}
	public static void OnClick_FloorDoorOpen () {
		// No item check is made here. Setting the flag and redrawing swaps door1 for door2.
		Globals.flags["floorDoorOpen"] = true;
		ChangeImagesByFlag();
		Sound.PlaySE("Sound/daiza_open", 1, 1f);
	}
	public static void OnClickDetail_DriverUse () {
		// Item 23 removes the lid, which reveals the ladder and moves the iron box to its second
		// stage.
		if (Globals.selectedItem == 23) {
			GameScript.LostItem(23);
			Globals.flags["item23Use"] = true;
			ChangeImagesByFlag();
			Sound.PlaySE("Sound/small_door", 1, 1f);
			GameScript.StartEventMode(new string[]{
				"text この中に何か…！@ emily_ikari"}
			);
		} else {
			GameScript.StartEventMode(new string[]{
				"text ネジでしっかり固定されていて開きそうにないわ…@ emily_komari"}
			);
			}
	}
	public static void OnClickDetail_LadderGet () {
		// The ladder pickup uses the same full-inventory guard as the handle. On success it sends
		// analytics label "10".
		if (!Globals.flags["itemAll"]) {
			GameScript.GetItem(24);
			Globals.flags["item24Get"] = true;
			ChangeImagesByFlag();
			ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_24");
			Control.subLayouts["ItemGet"].SetActive(true);		
			Sound.PlaySE("Sound/item_get", 1, 1f);
			GameScript.StartEventMode(new string[]{
				"text やった！これなら助けられるわ！！@ emily_warai",
				"changeimagesbyflag()",
			});
			dornetroUnityPlugin2.sendGoogleAnalyticsEvent("director", "clear", "10");
		} else {
			GameScript.StartEventMode(new string[]{"textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@"});
		}
	}
	public static void OnClickDetail_Escape () {
		// With item 29 selected, the item loss, the item29Use and countdown flags, the redraw and
		// the game-clear step all run as commands inside the event script, not directly here. The
		// analytics call with label "13" follows right after the script is started.
		if (Globals.selectedItem == 29) {
			GameScript.StartEventMode(new string[]{
				"text ここなら船が出せるわ！行くわよ！@ emily_ikari",
				"se see_in",
				"itemlost 29",
				"flag item29Use true",
				"flag countdown false",
				"changeimagesbyflag()",
				"voice 16",
				"textbig 助かった～@ emily_niga",
				"text ありがとう…@ slime_child",
				"text 人間のあなたがなんで助けてくれたぷるん？@ slime_child",
				"voice 17",
				"textbig ？？@ emily_hohoemi",
				"voice 18",
				"textbig 細かいことはいいじゃない@ emily_warai",
				"voice 19",
				"textbig さあ、国に帰って商売で一発当てて@ emily_hohoemi",
				"voice 20",
				"textbig パーティーをするわよ♪@ emily_warai",
				"gameclear",
			});
			dornetroUnityPlugin2.sendGoogleAnalyticsEvent("director", "clear", "13");
		} else {
			GameScript.StartEventMode(new string[]{
				"text さすがに泳いではいけないわ@ emily_komari",
			});
		}
	}
}
