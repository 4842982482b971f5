/*
 * Runs one room of a point-and-click scene: it looks up the room's main layout and five detail
 * layouts, wires click handlers onto their child objects, and keeps item pickups, item uses and a
 * button-order puzzle in step with shared flags in Globals. Initialize must run first, since every
 * other method reads the static layout fields and name-to-object dictionaries it fills. Each
 * action sets a flag and then calls ChangeImagesByFlag, which re-derives every object's visibility
 * from those flags. The puzzle records three button presses in order[1..3] and checks them once
 * the third press arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using static com.dornetro.unityLibraries.LS;

public class Room5:MonoBehaviour{

	/// <summary>
	/// The five detail views are meant to be shown one at a time; each handler that opens one
	/// activates it and deactivates the other four.
	/// </summary>
	public static GameObject detailLayout1;
	public static GameObject detailLayout2;
	public static GameObject detailLayout3;
	public static GameObject detailLayout4;
	public static GameObject detailLayout5;

	/// <summary>
	/// Child objects looked up by name, one dictionary for the main room and one per detail view;
	/// the indexers throw KeyNotFoundException if a name is absent.
	/// </summary>
	public static Dictionary<string,GameObject> GO=new Dictionary<string,GameObject>();
	public static Dictionary<string,GameObject> GO_detail1=new Dictionary<string,GameObject>();
	public static Dictionary<string,GameObject> GO_detail2=new Dictionary<string,GameObject>();
	public static Dictionary<string,GameObject> GO_detail3=new Dictionary<string,GameObject>();
	public static Dictionary<string,GameObject> GO_detail4=new Dictionary<string,GameObject>();
	public static Dictionary<string,GameObject> GO_detail5=new Dictionary<string,GameObject>();



	/// <summary>
	/// Holds the puzzle presses in slots 1 to 3, indexed by count_button, so slot 0 is left unused.
	/// </summary>
	public static int[] order=new int[4];
	/// <summary>
	/// Number of presses recorded in the current puzzle attempt; it is reset to 0 by
	/// R5_OrderQuestSetImage.
	/// </summary>
	public static int count_button;
	public static int button_num;



	/// <summary>
	/// Every Control.subLayouts key used here must exist, or the lookup throws before any handler
	/// is registered.
	/// </summary>
	public static void Initialize(){
		//layout

		detailLayout1=Control.subLayouts["Room5Detail1"];
		detailLayout2=Control.subLayouts["Room5Detail2"];
		detailLayout3=Control.subLayouts["Room5Detail3"];
		detailLayout4=Control.subLayouts["Room5Detail4"];
		detailLayout5=Control.subLayouts["Room5Detail5"];

		//gameobject

		GO=GameObjectUtils.FindAllChildrenGameObject(Control.subLayouts["Room5"]);
		// Each detail view gets its own dictionary, so the same child name may appear in more than
		// one view without collision.
		GO_detail1=GameObjectUtils.FindAllChildrenGameObject(detailLayout1);
		GO_detail2=GameObjectUtils.FindAllChildrenGameObject(detailLayout2);
		GO_detail3=GameObjectUtils.FindAllChildrenGameObject(detailLayout3);
		GO_detail4=GameObjectUtils.FindAllChildrenGameObject(detailLayout4);
		GO_detail5=GameObjectUtils.FindAllChildrenGameObject(detailLayout5);






		//room5







		ClickEvent.SetOnClickEvent(GO["hint_coin6"],()=>{HintPop.UPCoin(HintPop.coinGet,()=>{HintCoin6Get();},()=>{Control.subLayouts["TitlePop"].SetActive(true);});},UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO["room5_chain1"],()=>{OnClick_Key3Use();},UIButtonMessage.Trigger.OnClick);
		// Opens detail view 1, the entry point from which the other detail views are reached.
		ClickEvent.SetOnClickEvent(GO["room5_blueprint"],()=>{

				GameScript.SetDetailModeArrow();
				detailLayout1.SetActive(true);
				detailLayout2.SetActive(false);
				detailLayout3.SetActive(false);
				detailLayout4.SetActive(false);
				detailLayout5.SetActive(false);

		},UIButtonMessage.Trigger.OnClick);


		//detail1


		ClickEvent.SetOnClickEvent(GO_detail1["room5detail1_match"],()=>{OnClickDetail_StickMatchGet();},UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO_detail1["room5detail1_stick"],()=>{OnClickDetail_StickGet();},UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO_detail1["room5detail1_blueprint"],()=>{

				GameScript.SetDetailModeArrow();
				detailLayout2.SetActive(true);
				detailLayout1.SetActive(false);
				detailLayout3.SetActive(false);
				detailLayout4.SetActive(false);
				detailLayout5.SetActive(false);

		},UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO["room5_boat"],()=>{OnClickDetail_BoatGet();},UIButtonMessage.Trigger.OnClick);
		// These handlers ignore i, so sharing the loop variable is harmless; box1 and box2 both
		// open detail view 4.
		for(int i=1;i<=2;i++){
			ClickEvent.SetOnClickEvent(GO_detail1["room5detail1_box" + i],()=>{

					GameScript.SetDetailModeArrow();
					detailLayout4.SetActive(true);
					detailLayout1.SetActive(false);
					detailLayout2.SetActive(false);
					detailLayout3.SetActive(false);
					detailLayout5.SetActive(false);

			},UIButtonMessage.Trigger.OnClick);
		}




		//detail4



		ClickEvent.SetOnClickEvent(GO_detail4["room5detail4_button30"],()=>{OnClickDetail_ButtonGoldUse();},UIButtonMessage.Trigger.OnClick);
		// i_copy gives each lambda its own value, so button1, button2 and button3 report 1, 2 and
		// 3; a press is ignored once the puzzle is cleared.
		for(int i=1;i<=3;i++){
			int i_copy=i;
			ClickEvent.SetOnClickEvent(GO_detail4["button" + i_copy],()=>{if(!Globals.flags["R5_OrderQuestClear"]){R5_OrderQuestClickButton(i_copy);}},UIButtonMessage.Trigger.OnClick);
		}

		// box3 and box4, the states shown after the puzzle is solved, open detail view 5 instead.
		for(int i=3;i<=4;i++){
			ClickEvent.SetOnClickEvent(GO_detail1["room5detail1_box" + i],()=>{

					GameScript.SetDetailModeArrow();
					detailLayout5.SetActive(true);
					detailLayout1.SetActive(false);
					detailLayout2.SetActive(false);
					detailLayout3.SetActive(false);
					detailLayout4.SetActive(false);

			},UIButtonMessage.Trigger.OnClick);
		}





		//detail5


		ClickEvent.SetOnClickEvent(GO_detail5["room5detail5_knife"],()=>{OnClickDetail_KnifeGet();},UIButtonMessage.Trigger.OnClick);




		//detail2


		ClickEvent.SetOnClickEvent(GO_detail2["room5detail2_blueprint"],()=>{GameScript.StartEventMode("text Seagull\u3000queen号の設計ラフね@ emily_hohoemi");},UIButtonMessage.Trigger.OnClick);







	}



	/// <summary>
	/// Hides all detail views so the room is entered at its main view, then redraws everything from
	/// the current flags.
	/// </summary>
	public static void OnChangeRoom(){


		detailLayout1.SetActive(false);
		detailLayout2.SetActive(false);
		detailLayout3.SetActive(false);
		detailLayout4.SetActive(false);
		detailLayout5.SetActive(false);



		// An unsolved puzzle restarts from zero on every entry, so a partial sequence is not kept
		// between visits.
		R5_OrderQuestSetImage();
		if(!Globals.flags["R5_OrderQuestClear"]){Globals.count["questButton"]=0;}


		GameScript.SetRoomLeftOnlyModeArrow();


		ChangeImagesByFlag();
	}





	private void Loop(){




	}


		/// <summary>
		/// Visibility is recomputed from the flags alone, so the method can be called repeatedly
		/// and in any order after Initialize; each branch both moves one state in and the
		/// alternatives out.
		/// </summary>
		public static void ChangeImagesByFlag(){



			// Before it is collected, the coin sits at local position (-5,60,0); afterwards it is
			// moved to outerOfStagePosition.
			if(!Globals.coinFlags["hintCoin6Get"]){
				GO["hint_coin6"].transform.localPosition=new Vector3(-5,60,0);
			}else{
				GO["hint_coin6"].transform.localPosition=outerOfStagePosition;
			}



			// Until item 28 is used, the locked chain and closed lid show and the boat stays
			// hidden; once it is used, the boat shows only while item 29 has not been taken.
			if(!Globals.flags["item28Use"]){
				GameScript.ObjectMoveIn(GO["room5_chain1"]);
				GameScript.ObjectMoveOut(GO["room5_chain2"]);
				GameScript.ObjectMoveIn(GO["room5_box_wood_lid1"]);
				GameScript.ObjectMoveOut(GO["room5_box_wood_lid2"]);
				GameScript.ObjectMoveOut(GO["room5_boat"]);
			}else{
				GameScript.ObjectMoveOut(GO["room5_chain1"]);
				GameScript.ObjectMoveIn(GO["room5_chain2"]);
				GameScript.ObjectMoveOut(GO["room5_box_wood_lid1"]);
				GameScript.ObjectMoveIn(GO["room5_box_wood_lid2"]);
				if(!Globals.flags["item29Get"]){
					GameScript.ObjectMoveIn(GO["room5_boat"]);
				}else{
					GameScript.ObjectMoveOut(GO["room5_boat"]);
				}
			}

			// The box moves through four states: box1 before item 11 is used, box2 while the
			// puzzle is unsolved, box3 after solving until item 13 is taken, and box4 afterwards.
			if(!Globals.flags["item11Use"]){
				GameScript.ObjectMoveIn(GO["room5_box1"]);
				GameScript.ObjectMoveOut(GO["room5_box2"]);
				GameScript.ObjectMoveOut(GO["room5_box3"]);
				GameScript.ObjectMoveOut(GO["room5_box4"]);
			}else{
				GameScript.ObjectMoveOut(GO["room5_box1"]);
				if(!Globals.flags["R5_OrderQuestClear"]){
					GameScript.ObjectMoveIn(GO["room5_box2"]);
					GameScript.ObjectMoveOut(GO["room5_box3"]);
					GameScript.ObjectMoveOut(GO["room5_box4"]);
				}else{
					GameScript.ObjectMoveOut(GO["room5_box2"]);
					if(!Globals.flags["item13Get"]){
						GameScript.ObjectMoveIn(GO["room5_box3"]);
						GameScript.ObjectMoveOut(GO["room5_box4"]);
					}else{
						GameScript.ObjectMoveOut(GO["room5_box3"]);
						GameScript.ObjectMoveIn(GO["room5_box4"]);
					}
				}
			}




			if(!Globals.flags["item8Get"]){GameScript.ObjectMoveIn(GO["room5_stick"]);}else{GameScript.ObjectMoveOut(GO["room5_stick"]);}

			if(!Globals.flags["item5Get"]){				GameScript.ObjectMoveIn(GO_detail1["room5detail1_match"]);			}else{				GameScript.ObjectMoveOut(GO_detail1["room5detail1_match"]);			}
			if(!Globals.flags["item8Get"]){				GameScript.ObjectMoveIn(GO_detail1["room5detail1_stick"]);			}else{				GameScript.ObjectMoveOut(GO_detail1["room5detail1_stick"]);			}

			// Mirrors the main-room box states in detail view 1, so both views always show the
			// same box stage.
			if(!Globals.flags["item11Use"]){
				GameScript.ObjectMoveIn(GO_detail1["room5detail1_box1"]);
				GameScript.ObjectMoveOut(GO_detail1["room5detail1_box2"]);
				GameScript.ObjectMoveOut(GO_detail1["room5detail1_box3"]);
				GameScript.ObjectMoveOut(GO_detail1["room5detail1_box4"]);
			}else{
				GameScript.ObjectMoveOut(GO_detail1["room5detail1_box1"]);
				if(!Globals.flags["R5_OrderQuestClear"]){
					GameScript.ObjectMoveIn(GO_detail1["room5detail1_box2"]);
					GameScript.ObjectMoveOut(GO_detail1["room5detail1_box3"]);
					GameScript.ObjectMoveOut(GO_detail1["room5detail1_box4"]);
				}else{
					GameScript.ObjectMoveOut(GO_detail1["room5detail1_box2"]);
					if(!Globals.flags["item13Get"]){
						GameScript.ObjectMoveIn(GO_detail1["room5detail1_box3"]);
						GameScript.ObjectMoveOut(GO_detail1["room5detail1_box4"]);
					}else{
						GameScript.ObjectMoveOut(GO_detail1["room5detail1_box3"]);
						GameScript.ObjectMoveIn(GO_detail1["room5detail1_box4"]);
					}
				}
			}

			if(!Globals.flags["item29Get"]){				GameScript.ObjectMoveIn(GO_detail3["room5detail3_boat"]);			}else{				GameScript.ObjectMoveOut(GO_detail3["room5detail3_boat"]);			}


			//detail4
			if(!Globals.flags["item11Use"]){
				// Button30 is the empty slot that accepts item 11; once it is used, the third
				// button and its indicator appear and the puzzle indicators are redrawn.
				GameScript.ObjectMoveIn(GO_detail4["room5detail4_button30"]);
				GameScript.ObjectMoveOut(GO_detail4["button3"]);
				GameScript.ObjectMoveOut(GO_detail4["button_num3"]);
			}else{
				GameScript.ObjectMoveOut(GO_detail4["room5detail4_button30"]);
				GameScript.ObjectMoveIn(GO_detail4["button3"]);
				GameScript.ObjectMoveIn(GO_detail4["button_num3"]);
				R5_OrderQuestSetImage();
			}

			//detail5
			if(!Globals.flags["item13Get"]){				GameScript.ObjectMoveIn(GO_detail5["room5detail5_knife"]);			}else{				GameScript.ObjectMoveOut(GO_detail5["room5detail5_knife"]);			}



	}














	/// <summary>
	/// Sets the coin flag before redrawing, so the coin moves off-stage in the same call.
	/// </summary>
	public static void HintCoin6Get(){
		Globals.coinFlags["hintCoin6Get"]=true;
		Globals.coinCount["hintCoin"]++;
		ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"),"item_get_100");
		Control.subLayouts["ItemGet"].SetActive(true);
		Sound.PlaySE("Sound/hintcoin",1,1f);

		GameScript.StartEventMode("textonly ヒントコインを入手しました@");
		ChangeImagesByFlag();
}






	/// <summary>
	/// Pickup handlers share one pattern: if the itemAll flag is off, add the item, set its Get
	/// flag, redraw, then show the ItemGet popup with that item's sprite and a message; otherwise
	/// only a full-inventory message appears.
	/// </summary>
	public static void OnClickDetail_StickMatchGet(){
		if(!Globals.flags["itemAll"]){
			GameScript.GetItem(5);
			Globals.flags["item5Get"]=true;
			ChangeImagesByFlag();
			ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"),"item_get_5");
			Control.subLayouts["ItemGet"].SetActive(true);
			Sound.PlaySE("Sound/item_get",1,1f);
			GameScript.StartEventMode("text これだけじゃ使えないけど…\n一応持っていこう@ emily_komari","changeimagesbyflag()");
		}else{
			GameScript.StartEventMode("textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@");
		}
	}





	public static void OnClickDetail_StickGet(){
		if(!Globals.flags["itemAll"]){
			GameScript.GetItem(8);
			Globals.flags["item8Get"]=true;
			ChangeImagesByFlag();
			ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"),"item_get_8");
			Control.subLayouts["ItemGet"].SetActive(true);
			Sound.PlaySE("Sound/item_get",1,1f);
			GameScript.StartEventMode("text ひのきの棒か、ちょっと弱いけど持って行ってみよう@ emily_ikari","changeimagesbyflag()");
		}else{
			GameScript.StartEventMode("textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@");
		}
	}





	/// <summary>
	/// Only selected item 11 is consumed; setting item11Use enables R5_OrderQuestClickButton and
	/// switches the box to its puzzle state.
	/// </summary>
	public static void OnClickDetail_ButtonGoldUse(){
		if(Globals.selectedItem==11){
			GameScript.LostItem(11);
			Globals.flags["item11Use"]=true;
			ChangeImagesByFlag();
			Sound.PlaySE("Sound/mono_in",1,1f);
			GameScript.StartEventMode("text これを解かないと開かないようね…@ emily_ikari");
		}else{
			GameScript.StartEventMode("text ボタンが１つ無いわ…@ emily_komari");
		}
	}





	public static void OnClickDetail_KnifeGet(){
		if(!Globals.flags["itemAll"]){
			GameScript.GetItem(13);
			Globals.flags["item13Get"]=true;
			ChangeImagesByFlag();
			ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"),"item_get_13");
			Control.subLayouts["ItemGet"].SetActive(true);
			Sound.PlaySE("Sound/item_get",1,1f);
			GameScript.StartEventMode("text 鍵があったわ！@ emily_warai","changeimagesbyflag()");
		}else{
			GameScript.StartEventMode("textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@");
		}
	}





	/// <summary>
	/// Only item 28 opens the chain; items 13 and 17 get the same refusal line, and any other
	/// selection gets a hint that a key is needed.
	/// </summary>
	public static void OnClick_Key3Use(){
		if(Globals.selectedItem==28){
			GameScript.LostItem(28);
			Globals.flags["item28Use"]=true;
			ChangeImagesByFlag();
			Sound.PlaySE("Sound/stone_door",1,1f);
			GameScript.StartEventMode("text 開いたわ！！@ emily_ikari");
		}else if(Globals.selectedItem==13){
			GameScript.StartEventMode("text このカギでは開かないみたい@ emily_komari");
		}else if(Globals.selectedItem==17){
			GameScript.StartEventMode("text このカギでは開かないみたい@ emily_komari");
		}else{
			GameScript.StartEventMode("text がっちり固定してあるわ\n鍵を見つけないと開けられないわね@ emily_komari");
		}
	}





	public static void OnClickDetail_BoatGet(){
		if(!Globals.flags["itemAll"]){
			GameScript.GetItem(29);
			Globals.flags["item29Get"]=true;
			ChangeImagesByFlag();
			ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"),"item_get_29");
			Control.subLayouts["ItemGet"].SetActive(true);
			Sound.PlaySE("Sound/item_get",1,1f);
			GameScript.StartEventMode("text これで脱出できるわ！@ emily_warai","changeimagesbyflag()");
		}else{
			GameScript.StartEventMode("textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@");
		}
	}





	/// <summary>
	/// Does nothing once the puzzle is cleared; otherwise each pass clears one slot of order[1..3]
	/// along with the counters, so the three passes together wipe the whole sequence.
	/// </summary>
	public static void R5_OrderQuestSetImage(){


		if(!Globals.flags["R5_OrderQuestClear"]){
			for(int i=1;i<=3;i++){

				Globals.count["questButton"]=0;
				count_button=0;
				button_num=0;
				order[i]=0;
				R5_OrderQuestButtonNumChange();
			}
		}
	}





	/// <summary>
	/// Presses count only after item 11 is used and before the puzzle is cleared.
	/// </summary>
	public static void R5_OrderQuestClickButton(int buttonNumber){
		if(!Globals.flags["R5_OrderQuestClear"] && Globals.flags["item11Use"]){

			count_button ++;
			button_num ++;
			if(button_num>3){button_num=0;}
			// Example: pressing 1, then 3, then 2 stores order[1]=1, order[2]=3, order[3]=2, and
			// the third press triggers the check.
			order[count_button]=buttonNumber;
			Sound.PlaySE("Sound/button_tap",1,1f);
			R5_OrderQuestButtonNumChange();
			if(count_button==3){
				R5_OrderQuestClearJudge();
			}
		}
	}





	/// <summary>
	/// While the puzzle is active, the indicator for the next slot to fill (count_button+1) gets
	/// the sprite ending in 2 and the others get the one ending in 1; at count 3 no branch matches
	/// and the sprites stay as they were.
	/// </summary>
	public static void R5_OrderQuestButtonNumChange(){

		if(Globals.flags["item11Use"]){
			if(count_button==0){
				ImageUtils.ChangeSprite(GO_detail4["button_num1"],"room5detail4_button_num12");
				ImageUtils.ChangeSprite(GO_detail4["button_num2"],"room5detail4_button_num21");
				ImageUtils.ChangeSprite(GO_detail4["button_num3"],"room5detail4_button_num31");
			}else if(count_button==1){
				ImageUtils.ChangeSprite(GO_detail4["button_num1"],"room5detail4_button_num11");
				ImageUtils.ChangeSprite(GO_detail4["button_num2"],"room5detail4_button_num22");
				ImageUtils.ChangeSprite(GO_detail4["button_num3"],"room5detail4_button_num31");
			}else if(count_button==2){
				ImageUtils.ChangeSprite(GO_detail4["button_num1"],"room5detail4_button_num11");
				ImageUtils.ChangeSprite(GO_detail4["button_num2"],"room5detail4_button_num21");
				ImageUtils.ChangeSprite(GO_detail4["button_num3"],"room5detail4_button_num32");
			}
		}else{
				ImageUtils.ChangeSprite(GO_detail4["button_num1"],"room5detail4_button_num11");
				ImageUtils.ChangeSprite(GO_detail4["button_num2"],"room5detail4_button_num21");
				ImageUtils.ChangeSprite(GO_detail4["button_num3"],"room5detail4_button_num31");
		}
	}





	/// <summary>
	/// The only accepted sequence is 1, 3, 2. Success sets the clear flag, opens detail view 5 and
	/// redraws; failure plays a miss sound and resets the attempt.
	/// </summary>
	public static void R5_OrderQuestClearJudge(){
		if(order[1]==1 && order[2]==3 && order[3]==2){
			Globals.flags["R5_OrderQuestClear"]=true;
			GameScript.SetDetailModeArrow();
			detailLayout5.SetActive(true);
			detailLayout1.SetActive(false);
			detailLayout2.SetActive(false);
			detailLayout3.SetActive(false);
			detailLayout4.SetActive(false);
			ChangeImagesByFlag();

			Sound.PlaySE("Sound/small_door",1,1f);
			GameScript.StartEventMode("text よかった、開いたわ！@ emily_hohoemi");
			// Records the clear as an analytics event through the plugin, after the flag and
			// visuals are already updated.
			dornetroUnityPlugin2.sendGoogleAnalyticsEvent("director","clear","4");
		}else{
			Sound.PlaySE("Sound/miss",1,1f);
			R5_OrderQuestSetImage();
		}
	}




}
