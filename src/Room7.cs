/*
 * Runs one room of a point-and-click scene: Initialize caches the main room layout and four detail
 * sub-layouts by child name, then wires click handlers that open one detail view at a time or run
 * item and puzzle actions. Progress lives in the shared Globals.flags and Globals.coinFlags
 * dictionaries; each action sets flags and then calls ChangeImagesByFlag, which moves the room's
 * objects in or out to match them, so what is shown follows from the flags alone. OnChangeRoom
 * hides the details and resets per-visit state before redrawing. A four-digit panel puzzle keeps
 * its digits in the static panel array, cycling each from 1 to 4 and checking for 2,1,4,3 when OK
 * is pressed. Initialize must run before the other methods, because every lookup goes through the
 * dictionaries it fills.
 */
using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.LS;

public class Room7 :MonoBehaviour {

	/// <summary>
	/// Each click handler that opens one of these four detail views also deactivates the other
	/// three, so those handlers never leave two open at once.
	/// </summary>
	static public GameObject detailLayout1;
	static public GameObject detailLayout2;
	static public GameObject detailLayout3;
	static public GameObject detailLayout4;
	
	/// <summary>
	/// Child-name to GameObject maps for the main layout (GO) and each detail layout; Initialize
	/// replaces these empty dictionaries, and indexing a name that is not present throws
	/// KeyNotFoundException.
	/// </summary>
	static public Dictionary<string, GameObject> GO = new Dictionary<string, GameObject>();
	static public Dictionary<string, GameObject> GO_detail1 = new Dictionary<string, GameObject>();
	static public Dictionary<string, GameObject> GO_detail2 = new Dictionary<string, GameObject>();
	static public Dictionary<string, GameObject> GO_detail3 = new Dictionary<string, GameObject>();
	static public Dictionary<string, GameObject> GO_detail4 = new Dictionary<string, GameObject>();

	/// <summary>
	/// Index 0 is unused; indices 1 to 4 hold the digits shown on number1 to number4, each kept in
	/// the range 1 to 4.
	/// </summary>
	static public int[] panel = {0, 1, 1, 1, 1};
	
	static public void Initialize () {
		
		// Control.subLayouts must already contain these names, or the indexer throws before any
		// handler is wired.
		detailLayout1 = Control.subLayouts["Room7Detail1"];
		detailLayout2 = Control.subLayouts["Room7Detail2"];
		detailLayout3 = Control.subLayouts["Room7Detail3"];
		detailLayout4 = Control.subLayouts["Room7Detail4"];
		
		GO		 = GameObjectUtils.FindAllChildrenGameObject(Control.subLayouts["Room7"]);
		GO_detail1 = GameObjectUtils.FindAllChildrenGameObject(detailLayout1);
		GO_detail2 = GameObjectUtils.FindAllChildrenGameObject(detailLayout2);
		GO_detail3 = GameObjectUtils.FindAllChildrenGameObject(detailLayout3);
		GO_detail4 = GameObjectUtils.FindAllChildrenGameObject(detailLayout4);
		
		// UPCoin receives two callbacks: the first awards the coin through HintCoin8Get, the
		// second activates the TitlePop layout.
		ClickEvent.SetOnClickEvent(GO_detail1["hint_coin8"],()=>{
			HintPop.UPCoin(HintPop.coinGet, ()=>{
				HintCoin8Get();
			}, ()=>{
				Control.subLayouts["TitlePop"].SetActive(true);
			});
		});
		
		// SetDetailModeArrow is called before the view switch so that, whichever detail opens, the
		// arrow mode is set first.
		ClickEvent.SetOnClickEvent (GO["room7_window"], ()=> {
			GameScript.SetDetailModeArrow();
			detailLayout1.SetActive (true);
			detailLayout2.SetActive (false);
			detailLayout3.SetActive (false);
			detailLayout4.SetActive (false);
		});
		ClickEvent.SetOnClickEvent (GO_detail1["room7detail1_light"], ()=>{
			OnClickDetail_DriverGet();
		});
		
		ClickEvent.SetOnClickEvent (GO["room7_stove"], ()=> {
			GameScript.SetDetailModeArrow();
			detailLayout2.SetActive (true);
			detailLayout1.SetActive (false);
			detailLayout3.SetActive (false);
			detailLayout4.SetActive (false);
		});
		
		// Both crack objects in detail 1 open detail 3; the copy is not read inside the lambda,
		// since the key is built when the handler is registered.
		for(int i = 1; i <= 2; i ++){
			int i_copy = i;
			ClickEvent.SetOnClickEvent (GO_detail1["room7detail1_crack" + i_copy], ()=> {
				GameScript.SetDetailModeArrow();
				detailLayout3.SetActive (true);
				detailLayout1.SetActive (false);
				detailLayout2.SetActive (false);
				detailLayout4.SetActive (false);
			});
		}
		
		ClickEvent.SetOnClickEvent (GO_detail3["room7detail3_light"], ()=>{
			OnClickDetail_RotUse();
		});
		ClickEvent.SetOnClickEvent (GO_detail3["room7detail3_slime"], ()=>{
			OnClickDetail_RodBreakGet();
		});
		ClickEvent.SetOnClickEvent (GO_detail3["background"], ()=>{
			OnClickDetail_LadderUse();
		});
		ClickEvent.SetOnClickEvent (GO_detail3["room7detail3_helm"], ()=>{
			OnClickDetail_HelmGet();
		});
		
		// All three compass states in detail 2 lead to detail 4, so the puzzle view opens
		// whichever quest image is currently shown.
		for(int i = 1; i <= 3; i ++){
			int i_copy = i;
			ClickEvent.SetOnClickEvent (GO_detail2["room7detail2_quest" + i_copy], ()=> {
				GameScript.SetDetailModeArrow();
				detailLayout4.SetActive (true);
				detailLayout1.SetActive (false);
				detailLayout2.SetActive (false);
				detailLayout3.SetActive (false);
			});
		}
		
		ClickEvent.SetOnClickEvent (GO_detail4["ship_pos"], ()=>{
			OnClickDetail_ShipUse();
		});
		
		// A C# for loop shares one i across iterations, so each lambda needs its own i_copy;
		// without it every button would pass 5, the value after the loop ends.
		for(int i = 1; i <= 4; i ++){
			int i_copy = i;
			ClickEvent.SetOnClickEvent (GO_detail4["button" + i_copy], ()=>{
				// The panels only react once the wheel has been placed and until the puzzle is
				// solved.
				if(!Globals.flags["R7_LoopQuestClear"] && Globals.flags["item27Use"]){
					R7_LoopQuestClickPanel(i_copy);
				}
			});
		}
		ClickEvent.SetOnClickEvent (GO_detail4["room7detail4_button_ok"], ()=>{
			if(!Globals.flags["R7_LoopQuestClear"] && Globals.flags["item27Use"]){
				R7_LoopQuestClearJudge();
			}
		});
		
		ClickEvent.SetOnClickEvent (GO_detail4["room7detail4_key"], ()=>{
			OnClickDetail_Key3Get();
		});
		
		// These handlers do not read i, so no copy is needed; they only speak a line while
		// item27Use is false and do nothing afterwards.
		for(int i = 2; i <= 4; i ++){
			ClickEvent.SetOnClickEvent (GO_detail4["room7detail4_ship" + i], ()=>{
				if(Globals.flags["item27Use"]){
					return;
				}

				GameScript.StartEventMode (
					"text 小さな船の模型ね、一つ足りないみたいだけど…@ emily_ikari"
					);
			});
		}
	}
	
	static public void OnChangeRoom()
	{
		// 各レイアウト非表示
		detailLayout1.SetActive (false);
		// All four detail views are closed, so entering the room always starts from the main view.
		detailLayout2.SetActive (false);
		detailLayout3.SetActive (false);
		detailLayout4.SetActive (false);

		//部屋遷移時初期化フラグ
		Globals.flags ["blackBack"] = false;

		//item24を使用していたら梯子も取得済みにする
		if (Globals.flags ["item24Use"]) {
			Globals.flags["item25Get"] = true;
		}
		
		// Puzzle progress is kept only once the wheel is placed; otherwise the clear flag is
		// dropped first, so that the reset call below takes its 1,1,1,1 branch.
		if(!Globals.flags["item27Use"]){
			Globals.flags["R7_LoopQuestClear"] = false;
			R7_LoopQuestResetPanel();
		}

		GameScript.SetRoomLeftOnlyModeArrow();
		// Redraw after the flag changes above, so that item25Get and the panel state are reflected
		// at once.
		ChangeImagesByFlag ();
	}
	
	void Loop()
	{

	}
	
	/// <summary>
	/// Each flag chooses one object out of a group of alternatives to move in and moves the rest
	/// out; it is called after each flag change and also from event scripts through the
	/// "changeimagesbyflag()" step.
	/// </summary>
	static public void ChangeImagesByFlag()
	{

		// The coin sits at (110, 200) in detail 1 until collected, then is parked at
		// outerOfStagePosition so it can no longer be clicked.
		if(!Globals.coinFlags["hintCoin8Get"]){
			GO_detail1["hint_coin8"].transform.localPosition = new Vector3(110, 200, 0);
		}else{
			GO_detail1["hint_coin8"].transform.localPosition = outerOfStagePosition;
		}
		
		//冒険者の亀裂
		if(!Globals.flags ["item24Use"]){
			GameScript.ObjectMoveIn(GO["room7_crack1"]);
			GameScript.ObjectMoveOut(GO["room7_crack2"]);
		}else{
			GameScript.ObjectMoveOut(GO["room7_crack1"]);
			GameScript.ObjectMoveIn(GO["room7_crack2"]);
		}
		
		
		//ドライバー使用前
		if(!Globals.flags ["item19Use"]){
			GameScript.ObjectMoveIn(GO["room7_chandelier1"]);
			GameScript.ObjectMoveIn(GO["room7_table1"]);
			GameScript.ObjectMoveOut(GO["room7_table2"]);
			GameScript.ObjectMoveOut(GO["room7_table3"]);
		}else{
			GameScript.ObjectMoveOut(GO["room7_chandelier1"]);
			GameScript.ObjectMoveOut(GO["room7_table1"]);
			
			// Once item19 is used, the table image depends on whether item22 has been taken:
			// table2 while it is still there, table3 after.
			if(!Globals.flags ["item22Get"]){
				GameScript.ObjectMoveIn(GO["room7_table2"]);
				GameScript.ObjectMoveOut(GO["room7_table3"]);
			}else{
				GameScript.ObjectMoveOut(GO["room7_table2"]);
				GameScript.ObjectMoveIn(GO["room7_table3"]);
			}
		}
		
		//コンパス動かす
		if(!Globals.flags ["item27Use"]){
			GameScript.ObjectMoveIn(GO["room7_quest1"]);
			GameScript.ObjectMoveOut(GO["room7_quest2"]);
			GameScript.ObjectMoveOut(GO["room7_quest3"]);
			GameScript.ObjectMoveOut(GO["room7_quest4"]);
		}else{
			GameScript.ObjectMoveOut(GO["room7_quest1"]);

			if(!Globals.flags ["R7_LoopQuestClear"]){
				GameScript.ObjectMoveIn(GO["room7_quest2"]);
				GameScript.ObjectMoveOut(GO["room7_quest3"]);
				GameScript.ObjectMoveOut(GO["room7_quest4"]);
			}else{
				GameScript.ObjectMoveOut(GO["room7_quest2"]);

				if(!Globals.flags ["item28Get"]){
					GameScript.ObjectMoveIn(GO["room7_quest3"]);
					GameScript.ObjectMoveOut(GO["room7_quest4"]);
				}else{
					GameScript.ObjectMoveOut(GO["room7_quest3"]);
					GameScript.ObjectMoveIn(GO["room7_quest4"]);
				}
			}
		}
			
			if(!Globals.flags ["item24Use"]){
				GameScript.ObjectMoveOut(GO_detail3["room7detail3_ladder"]);
				GameScript.ObjectMoveIn(GO_detail1["room7detail1_crack1"]);
				GameScript.ObjectMoveOut(GO_detail1["room7detail1_crack2"]);
			}else{
				GameScript.ObjectMoveIn(GO_detail3["room7detail3_ladder"]);
				GameScript.ObjectMoveOut(GO_detail1["room7detail1_crack1"]);
				GameScript.ObjectMoveIn(GO_detail1["room7detail1_crack2"]);
			}
			
			if(!Globals.flags ["item19Use"]){
				GameScript.ObjectMoveIn(GO_detail3["room7detail3_light"]);
			}else{
				GameScript.ObjectMoveOut(GO_detail3["room7detail3_light"]);
			}
			
			// The slime is visible only in the window between slimeFall and item25Get; before and
			// after it is hidden.
			if(!Globals.flags ["slimeFall"]){
				GameScript.ObjectMoveOut(GO_detail3["room7detail3_slime"]);
			}else if(!Globals.flags ["item25Get"]){
				GameScript.ObjectMoveIn(GO_detail3["room7detail3_slime"]);
			}else{
				GameScript.ObjectMoveOut(GO_detail3["room7detail3_slime"]);
			}
			if(!Globals.flags ["item26Get"]){
				GameScript.ObjectMoveIn(GO_detail3["room7detail3_helm"]);
			}else{
				GameScript.ObjectMoveOut(GO_detail3["room7detail3_helm"]);
			}
			// The RotUse event script sets blackBack true, redraws, shows one line, then sets it
			// false and redraws again, so this overlay appears for that single line.
			if(!Globals.flags ["blackBack"]){
				GameScript.ObjectMoveOut(GO_detail3["black_back"]);
			}else{
				GameScript.ObjectMoveIn(GO_detail3["black_back"]);
			}
			
			//ドライバー使用前
			if(!Globals.flags ["item19Use"]){
				GameScript.ObjectMoveIn(GO_detail1["room7detail1_table1"]);
				GameScript.ObjectMoveOut(GO_detail1["room7detail1_table2"]);
				GameScript.ObjectMoveOut(GO_detail1["room7detail1_light"]);
			}else{
				GameScript.ObjectMoveOut(GO_detail1["room7detail1_table1"]);
				GameScript.ObjectMoveIn(GO_detail1["room7detail1_table2"]);
				
				if(!Globals.flags ["item22Get"]){
					GameScript.ObjectMoveIn(GO_detail1["room7detail1_light"]);
				}else{
					GameScript.ObjectMoveOut(GO_detail1["room7detail1_light"]);
				}
			}

			// Before the wheel, ship_pos is placed on screen at (-277, 170) as the drop target and
			// ship1 is hidden; after it, ship_pos moves off stage so it cannot be used again and
			// ship1 appears.
			if(!Globals.flags ["item27Use"]){
				GameScript.ObjectMoveIn(GO_detail2["room7detail2_quest1"]);
				GameScript.ObjectMoveOut(GO_detail2["room7detail2_quest2"]);
				GameScript.ObjectMoveOut(GO_detail2["room7detail2_quest3"]);

				GO_detail4["ship_pos"].transform.localPosition = new Vector3(-277, 170, 0);

				GameScript.ObjectMoveOut(GO_detail4["room7detail4_ship1"]);
				GameScript.ObjectMoveIn(GO_detail4["room7detail4_button_ok"]);
				GameScript.ObjectMoveOut(GO_detail4["room7detail4_key"]);
			}else if(!Globals.flags ["R7_LoopQuestClear"]){
				GameScript.ObjectMoveOut(GO_detail2["room7detail2_quest1"]);
				GameScript.ObjectMoveIn(GO_detail2["room7detail2_quest2"]);
				GameScript.ObjectMoveOut(GO_detail2["room7detail2_quest3"]);
				
				GO_detail4["ship_pos"].transform.localPosition = outerOfStagePosition;

				GameScript.ObjectMoveIn(GO_detail4["room7detail4_ship1"]);
				GameScript.ObjectMoveIn(GO_detail4["room7detail4_button_ok"]);
				GameScript.ObjectMoveOut(GO_detail4["room7detail4_key"]);

			}else{
				GameScript.ObjectMoveOut(GO_detail2["room7detail2_quest1"]);
				GameScript.ObjectMoveOut(GO_detail2["room7detail2_quest2"]);
				GameScript.ObjectMoveIn(GO_detail2["room7detail2_quest3"]);
				
				GO_detail4["ship_pos"].transform.localPosition = outerOfStagePosition;

				GameScript.ObjectMoveIn(GO_detail4["room7detail4_ship1"]);
				GameScript.ObjectMoveOut(GO_detail4["room7detail4_button_ok"]);
				if(!Globals.flags ["item28Get"]){
					GameScript.ObjectMoveIn(GO_detail4["room7detail4_key"]);
				}else{
					GameScript.ObjectMoveOut(GO_detail4["room7detail4_key"]);
				}
			}
	}

	/// <summary>
	/// After the popup, sound and message, the redraw moves the coin off stage, so the coin cannot
	/// be awarded twice from this spot.
	/// </summary>
	static public void HintCoin8Get()
	{
		Globals.coinFlags ["hintCoin8Get"] = true;
		Globals.coinCount ["hintCoin"]++;
		
		ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"),"item_get_100");
		
		Control.subLayouts["ItemGet"].SetActive (true);
		
		Sound.PlaySE ("Sound/hintcoin",1,1);
		
		GameScript.StartEventMode (
			"textonly ヒントコインを入手しました@"
			);
		
		ChangeImagesByFlag ();
	}
	
	//回転灯を使う
	static public void OnClickDetail_RotUse()
	{
		// Only item 19 triggers the event, and only when the inventory is not full; the flags
		// inside the script are set in order, so each changeimagesbyflag() step shows the state
		// reached so far.
		if (Globals.selectedItem == 19) {
			
			//アイテムを持たない
			if (! Globals.flags ["itemAll"]) {
				GameScript.LostItem (14);
				
				GameScript.StartEventMode (
					"flag item19Use true",
					"se move",
					"flag slimeFall true",
					"flag blackBack true",
					"changeimagesbyflag()",
					"text きゃー！！！@ emily_odoroki",
					"flag blackBack false",
					"changeimagesbyflag()",
					"text ！！@ slime_child",
					"voice 12",
					"textbig 大丈夫？？すぐに助けるから！@ emily_odoroki",
					"text …@ slime_child",
					"text もう間に合わないぷるん@ slime_child",
					"text お父さんの形見は見つかったから、いいぷるん@ slime_child",
					"voice 13",
					"textbig …@ emily_naki",
					"voice 14",
					"textbig 本当にもう船が沈むわ@ emily_komari",
					"text 僕にかまわず行くんだぷるん@ slime_child",
					"voice 15",
					"textbig 自分だけ助かって、見殺しにするわけにはいかない…@ emily_ikari",
					"changeimagesbyflag()"
				);
			}else {
				//アイテムを持ってます
				GameScript.StartEventMode (
					"textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@"
				);
			}
			
		}else {
			// Any other selection, including none, only plays dialogue.
			GameScript.StartEventMode (
				"text あっ、あれは！@ emily_odoroki",
				"text 見つけたぷるん！\nお父さんの「鉄のキバ」だぷるん！@ slime_child"
				);
		}
	}
	
	//ロッド使用
	static public void OnClickDetail_RodBreakGet()
	{
		// With item 19 the script takes it away and gives item 21; item 24 is passed on to
		// LadderUse, so the ladder also works when clicked on the slime.
		if (Globals.selectedItem == 19) {
			
			//アイテムを持たない
			if (! Globals.flags ["itemAll"]) {
				
				GameScript.StartEventMode (
					"text これに掴まれる！？@ emily_ikari",
					"se sao_broken",
					"itemgetwindow 21",
					"itemlost 19",
					"itemget 21",
					"flag item21Get true",
					"text きゃっ！\nそんな…折れちゃった…@ emily_naki",
					"changeimagesbyflag()"
				);
			}
			else
			{
				//アイテムを持っている場合
				GameScript.StartEventMode (
					"textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@"
				);
			}
		} else if (Globals.selectedItem == 24) {
			OnClickDetail_LadderUse();

		} else {
			GameScript.StartEventMode (
				"text 待っててね！絶対に助けるから！！@ emily_ikari"
			);

		}
	}
	
	/// <summary>
	/// ChangeImagesByFlag is called at once to hide the light before the popup, and again at the
	/// end of the script.
	/// </summary>
	static public void OnClickDetail_DriverGet()
	{

		//アイテムを持たない
		if (! Globals.flags ["itemAll"]) {

			GameScript.GetItem (22);
			Globals.flags ["item22Get"] = true;
			ChangeImagesByFlag ();
			ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"),"item_get_22");
			
			Control.subLayouts ["ItemGet"].SetActive (true);
			Sound.PlaySE ("Sound/item_get",1,1);
			
			GameScript.StartEventMode (
				"text きっと何かに使えるはず…！@ emily_ikari",
				"changeimagesbyflag()"
			);
			
		}else {
			GameScript.StartEventMode(
				"textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@"
				);
		}
	}
	
	//梯子使用
	static public void OnClickDetail_LadderUse()
	{
		// Reached from the background and from the slime; item24Use is set before the redraw, so
		// the ladder and crack2 appear while the dialogue runs.
		if (Globals.selectedItem == 24) {
			GameScript.LostItem (24);
			Globals.flags ["item24Use"] = true;
			ChangeImagesByFlag ();
			
			GameScript.StartEventMode (
				"text スライム君！これに掴まって！！@ emily_ikari",
				"text ！！@ slime_child",
				"flag item25Get true",
				"text もう大丈夫よ@ emily_hohoemi",
				"changeimagesbyflag()"
				);
		}
	}
	
	//舵輪取得
	static public void OnClickDetail_HelmGet()
	{
		// The helm can only be taken after the ladder is used; clicks before that are ignored
		// without a message.
		if(Globals.flags ["item24Use"]){
			if (! Globals.flags ["itemAll"]) {
				GameScript.GetItem (26);
				Globals.flags ["item26Get"] = true;
				ChangeImagesByFlag ();
				ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"),"item_get_26");
				
				Control.subLayouts ["ItemGet"].SetActive (true);
				Sound.PlaySE ("Sound/item_get",1,1);
			
				
				GameScript.StartEventMode (
					"flag countdownStart true",
					"text 舵輪のパーツ？こんなところに…@ emily_komari",
					"itemgetwindowoff",
					"bgmoff",
					"se story_se",
					
					"voice 10",
					"textbig まずい@ emily_odoroki",
					
					"voice 11",
					"textbig もう、沈む…@ emily_naki",
					"flag storyEvent3 true",
					"flag countdown true",
					"changeimagesbyflag()"
				);
				
			} else {
				GameScript.StartEventMode (
					"textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@"
				);
			}
		}
	}
	
	//船を操作する
	static public void OnClickDetail_ShipUse()
	{
		//舵輪をはめた
		if (Globals.selectedItem == 27) {
			GameScript.LostItem (27);
			Globals.flags ["item27Use"] = true;
			ChangeImagesByFlag ();
			
			GameScript.StartEventMode (
				"text コンパスが動かせるようになったわ！@ emily_naki"
				);
		}
	}
	
	//鍵を取った
	static public void OnClickDetail_Key3Get()
	{
		// The key is shown only after the puzzle is cleared, so this handler only does something
		// from then on.
		if (! Globals.flags ["itemAll"]) {
			GameScript.GetItem (28);
			Globals.flags ["item28Get"] = true;
			ChangeImagesByFlag ();
			ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"),"item_get_28");
			
			Control.subLayouts ["ItemGet"].SetActive (true);
			Sound.PlaySE ("Sound/item_get",1,1);
			
			GameScript.StartEventMode (
				"text 鍵ね！！どこかに使えるはずだわ！！@ emily_warai",
				"changeimagesbyflag()"
				);
			
		} else {
			GameScript.StartEventMode (
				"textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@"
				);
		}
	}

	//初期化
	static public void R7_LoopQuestResetPanel(){

		// When not cleared every digit returns to 1; when cleared the digits are set to the
		// solution 2,1,4,3, so the panels show the answer.
		if(!Globals.flags["R7_LoopQuestClear"]){
			panel[1] = 1;
			panel[2] = 1;
			panel[3] = 1;
			panel[4] = 1;

			R7_LoopQuestSetPanelImage();
		}else{
			panel[1] = 2;
			panel[2] = 1;
			panel[3] = 4;
			panel[4] = 3;
			
			R7_LoopQuestSetPanelImage();
		}

	}

	//パネルを押す
	static public void R7_LoopQuestClickPanel(int panelNumber){
		// Each press advances one digit with wrap-around, for example 4 becomes 5 and wraps to 1,
		// so a digit cycles 1, 2, 3, 4, 1.
		if (!Globals.flags ["R7_LoopQuestClear"]) {
			panel [panelNumber]++;
			
			if (panel [panelNumber] > 4) {
				panel [panelNumber] = 1;
			}
			
			Sound.PlaySE ("Sound/button_tap2",1,1);
			R7_LoopQuestSetPanelImage ();
		}
	}

	//パネルのイメージを設定する
	static public void R7_LoopQuestSetPanelImage(){
		for(int i=1; i<=4; i++){
			// The sprite name comes from the digit, for example panel[3] = 4 shows
			// "room7detail4_number4" on number3.
			ImageUtils.ChangeSprite(GO_detail4["number" + i],"room7detail4_number" + panel[i]);
		}
	}

	//クリア判定
	static public void R7_LoopQuestClearJudge(){
		//[2][1][4][3]にしたらクリア
		if (panel [1] == 2 && panel [2] == 1 && panel [3] == 4 && panel [4] == 3) {
			Globals.flags["R7_LoopQuestClear"] = true;
			
			ChangeImagesByFlag();
			
			Sound.PlaySE("Sound/daiza_open",1, 1);
			GameScript.StartEventMode(
				"text 台座が開いたわ！@ emily_odoroki"
				);

			//GoogleAnalytics
			dornetroUnityPlugin2.sendGoogleAnalyticsEvent("director","clear","12");

		}else{
			R7_LoopQuestResetPanel();
		}
	}
}
