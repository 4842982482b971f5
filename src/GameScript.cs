/*
 * Runs the main play screen: it wires up the buttons, switches between seven rooms grouped into
 * four areas, manages a five-slot item bag, drives a minutes-and-seconds countdown, and plays
 * short scripted events one command at a time. Initialize fills the GO lookup and label fields,
 * and every static helper here depends on them, so it must run first. OnChangeScenery then picks
 * the starting area and room and resets the on-screen state. Loop runs each frame to tick the
 * timer and choose the music. All state lives in static fields and in Globals, so room scripts and
 * event commands share one view of the room, the item bag and the flags.
 */
using System.Collections.Generic;
using UnityEngine;
using static com.dornetro.unityLibraries.LS;

public class GameScript : SceneryBase, ISceneryBase {
	public GameScript(string layoutName) : base(layoutName) { }

	/// <summary>
	/// Dialogue labels for the four text layouts. OnChangeScenery and EndEventMode clear all four
	/// together.
	/// </summary>
	public static UILabel textArea;
	public static UILabel textAreaOnly;
	public static UILabel textAreaBig1;
	public static UILabel textAreaBig2;

	/// <summary>
	/// time_limit counts down the seconds within the current minute as a float. time_limit_int is
	/// its truncated value shown on screen, and time_limit_minute holds the minutes left.
	/// </summary>
	public static float time_limit;
	public static int time_limit_int;

	/// <summary>
	/// The command lines of the running event. eventLine is the index of the next one to run, so a
	/// paused event can resume where it stopped.
	/// </summary>
	public static string[] eventScripts;

	/// <summary>
	/// Child objects of the layout, keyed by name. Every GO["..."] lookup throws if that child is
	/// missing from the layout.
	/// </summary>
	public static Dictionary<string,GameObject> GO = new Dictionary<string, GameObject>();

	/// <summary>
	/// Set once each area's rooms have been initialized, so ChangeTexture runs each room's
	/// Initialize only on its first visit.
	/// </summary>
	public static bool area1Init = false;
	public static bool area2Init = false;
	public static bool area3Init = false;
	public static bool area4Init = false;
	public static bool area5Init = false;

	/// <summary>
	/// Bag slot (1 to 5) whose item is shown in the item-get window opened by onClickItemBag.
	/// </summary>
	public static int selectItemNum = 0;

	/// <summary>
	/// Seconds value copied into time_limit on scenery entry. With 0 seconds and 7 minutes, the
	/// first countdown tick rolls straight over to 60 seconds and 6 minutes.
	/// </summary>
	public static float default_time_limit_second = 0;
	public static int time_limit_minute = 7;

	public static bool countdown = false;

	/// <summary>
	/// Read and advanced by StartEventMode and CancelEventPause. ProcessEvent's parameter of the
	/// same name hides this field inside that method.
	/// </summary>
	public static int eventLine = 0;

	/// <summary>
	/// Set during an event to stop the command loop until the tap area calls CancelEventPause.
	/// </summary>
	public static bool eventPause = false;

	/// <summary>
	/// Must run before OnChangeScenery or any static helper, since those read GO and the label
	/// fields that this method fills.
	/// </summary>
	public void Initialize(){

		GO = GameObjectUtils.FindAllChildrenGameObject(selfLayout);

		Hint.Initialize ();
		HintMore.Initialize ();
		HintList.Initialize ();
		HintCoin.Initialize ();
		HintPop.Initialize ();
		ItemGet.Initialize ();

		textArea = Find ("MiniCharacter/MiniTextArea").GetComponent<UILabel> ();
		textAreaOnly = Find ("NoCharacter/OnlyTextArea").GetComponent<UILabel> ();
		textAreaBig1 = Find ("BigCharacter/BigTextArea").GetComponent<UILabel> ();
		textAreaBig2 = Find ("BigOther/BigTextArea").GetComponent<UILabel> ();

		// Each bag slot passes its 1-based index, which matches the itemBag index used by
		// onClickItemBag.
		ClickEvent.SetOnClickEvent (GO["ItemArea1"], () => {
			onClickItemBag(1);
		}, UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent (GO["ItemArea2"], () => {
			onClickItemBag(2);
		}, UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent (GO["ItemArea3"], () => {
			onClickItemBag(3);
		}, UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent (GO["ItemArea4"], () => {
			onClickItemBag(4);
		}, UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent (GO["ItemArea5"], () => {
			onClickItemBag(5);
		}, UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent (GO["game_helpIcon"], () => {
			HintPop.HintConnectConf();
		}, UIButtonMessage.Trigger.OnClick);


		//ルームを左に移動させるボタン
		ClickEvent.SetOnClickEvent (GO["RoomChangeArrowLeft"], () => {
			// The room number can step outside the current area here. SetActiveRoomLayout wraps it
			// back into range.
			Globals.nowRoom--;
			SetActiveRoomLayout();
		}, UIButtonMessage.Trigger.OnClick);

		//ルームを右に移動させるボタン
		ClickEvent.SetOnClickEvent (GO["RoomChangeArrowRight"], () => {
			Globals.nowRoom++;
			SetActiveRoomLayout();
		}, UIButtonMessage.Trigger.OnClick);

		//ルームを戻るボタン
		ClickEvent.SetOnClickEvent (GO["RoomChangeArrowBack"], () => {
			// Room 4 leads back to room 3 and room 6 leads back to room 2, both in area 2. From
			// any other room the area and room stay as they are.
			if(Globals.nowRoom == 4){
				Globals.nowArea = 2;
				Globals.nowRoom = 3;
			}else if(Globals.nowRoom == 6){
				Globals.nowArea = 2;
				Globals.nowRoom = 2;
			}
			// ChangeTexture must run before SetActiveRoomLayout, so the new area's atlases are
			// loaded and its rooms initialized before OnChangeRoom is called.
			BlackOut();
			ChangeTexture();
			SetActiveRoomLayout();
		}, UIButtonMessage.Trigger.OnClick);

		//ルームを戻るボタン
		ClickEvent.SetOnClickEvent (GO["BackToRoomArrow"], () => {
			SetActiveRoomLayout();
		}, UIButtonMessage.Trigger.OnClick);

		//イベント中に進める
		ClickEvent.SetOnClickEvent (GO["EventModeTapArea"], () => {
			// Tapping the full-screen tap area shown during events resumes the script after a
			// pause.
			CancelEventPause();
		}, UIButtonMessage.Trigger.OnClick);
		
	}

	/// <summary>
	/// Picks the start room from two flags. Before the countdown phase it is room 1, or room 2 once
	/// the room1Off flag is set. During the countdown phase it is room 7, and the countdown state
	/// is restarted.
	/// </summary>
	public void OnChangeScenery(){

		if (!Globals.flags ["countdownStart"]) {
			if (!Globals.flags ["room1Off"]) {
				Globals.nowArea = 1;
				Globals.nowRoom = 1;
				ChangeTexture ();
			} else {
				Globals.nowArea = 2;
				Globals.nowRoom = 2;
				ChangeTexture ();
			}
		} else {
			// ChangeTexture runs before CountdownRestart, so on a first visit Room7.Initialize is
			// called before the room 7 panel is reset.
			Globals.nowArea = 4;
			Globals.nowRoom = 7;
			ChangeTexture();
			CountdownRestart();
		}

		// Sets the clock to 7 minutes and default_time_limit_second seconds. CountDown only ticks
		// it while the countdown flag is set.
		time_limit = default_time_limit_second;
		time_limit_minute = 7;

		// Shows the timer only while the countdown runs. Loop repeats this check every frame.
		if(!Globals.flags["countdown"]){
			ObjectMoveOut(GO["timer"]);
		}else{
			ObjectMoveIn(GO["timer"]);
		}

		// Clears any dialogue and hides every text layout and the tap area, so no event left over
		// from a previous visit stays on screen.
		textArea.text = string.Empty;
		textAreaOnly.text = string.Empty;
		textAreaBig1.text = string.Empty;
		textAreaBig2.text = string.Empty;

		ObjectMoveOut (GO ["BigCharacter"]);
		ObjectMoveOut (GO ["BigOther"]);
		ObjectMoveOut (GO ["MiniCharacter"]);
		ObjectMoveOut (GO ["NoCharacter"]);
		ObjectMoveOut (GO ["EventModeTapArea"]);


		// The bag is redrawn before the room change, which itself clears the selected item.
		SetItemBagImage ();
		SetActiveRoomLayout();
		SetAdPosition ();
		ParcentageImage ();

		// The back key returns to the Title scenery.
		Control.SetBackKeyEvent (() => {
			Control.changeSencery("Title");
		});
	}


	/// <summary>
	/// Restarts the countdown phase at 7:00 and clears the progress flags tied to items 26 to 29.
	/// </summary>
	public static void CountdownRestart(){
		time_limit_minute = 7;
		default_time_limit_second = 0;
		Globals.flags ["countdown"] = true;

		// Clears the quest and item flags for items 26 to 29, so that part of the game can be
		// replayed.
		Globals.flags ["item26Use"] = false;
		Globals.flags ["R2_OrderQuestClear"] = false;

		Globals.flags ["item27Get"] = false;
		Globals.flags ["item27Use"] = false;
		Globals.flags ["R7_LoopQuestClear"] = false;

		Globals.flags ["item28Get"] = false;
		Globals.flags ["item28Use"] = false;

		Globals.flags ["item29Get"] = false;
		Globals.flags ["item29Use"] = false;

		// All four items are removed before item 26 is given back. This frees bag slots and keeps
		// item 26 from ending up in the bag twice.
		LostItem (26);
		LostItem (27);

		LostItem (28);
		LostItem (29);

		GetItem (26);

		Room7.R7_LoopQuestResetPanel ();
	}



	/// <summary>
	/// Per-frame update: face animation, timer tick and timer visibility, then the music.
	/// </summary>
	public void Loop () {
		
		FaceAnimation.Loop ();
		CountDown();
		
		if(!Globals.flags["countdown"]){
			ObjectMoveOut(GO["timer"]);
		}else{
			ObjectMoveIn(GO["timer"]);
		}
		
		// After the tutorial, BGM1 plays before the countdown phase and BGM2 during it. While the
		// item29Use flag is set, the music is stopped instead.
		if(Globals.flags["tutorialFinish"]){
			if(!Globals.flags["item29Use"]){
				if(!Globals.flags["countdownStart"]){
					Sound.PlayBGM("Sound/BGM1",true,1f);
				}else{
					Sound.PlayBGM("Sound/BGM2",true,1f);
				}
			}else{
				Sound.StopBGM();
			}
		}
	}

	/// <summary>
	/// Puts the item into the first empty slot, checking from 1 to 5. If all five are full, nothing
	/// is stored and the item is dropped without notice.
	/// </summary>
	public static void GetItem(int itemNumber){
		// Slots use indexes 1 to 5, so itemBag needs at least six entries, and 0 means an empty
		// slot.
		for (int i = 1; i <= 5; i++) {
			if(Globals.itemBag[i] == 0){
				Globals.itemBag[i] = itemNumber;
				Globals.flags["itemBox"+i] = true;
				break;
			}
		}
		// itemAll turns true only once all five slot flags are set. LostItem clears it again.
		if(Globals.flags["itemBox1"] && Globals.flags["itemBox2"] && Globals.flags["itemBox3"] && Globals.flags["itemBox4"] && Globals.flags["itemBox5"]){
			Globals.flags["itemAll"] = true;
		}
		SetItemBagImage();
	}

	/// <summary>
	/// Empties only the first slot that holds this item number. Whether or not it is found, the
	/// selection is cleared and the bag is redrawn.
	/// </summary>
	public static void LostItem(int itemNumber){
		for (int i = 1; i <= 5; i++) {
			if(Globals.itemBag[i] == itemNumber){
				Globals.itemBag[i] = 0;
				Globals.flags["itemBox"+i] = false;
				Globals.flags["itemAll"] = false;
				break;
			}
		}
		Globals.selectedItem = 0;
		SetItemBagImage();
	}


	
	/// <summary>
	/// Redraws all five slots. An empty slot moves its image off stage and shows the plain base. A
	/// filled slot shows its item sprite, and its base is highlighted when the item equals
	/// Globals.selectedItem.
	/// </summary>
	public static void SetItemBagImage(){
		for(int i = 1; i <= 5; i++){
			if(Globals.itemBag[i] == 0){
				GO["ItemImage"+i].transform.localPosition = outerOfStagePosition;
				ImageUtils.ChangeSprite(GO ["ItemArea"+i],"game_item_base");
			}else{
				// Slot images are 95 units apart on a row at y 510. Slot 1 sits at x -310 and slot
				// 5 at x 70.
				GO["ItemImage"+i].transform.localPosition = new Vector3(-405+95*i, 510, 0);
				ImageUtils.ChangeSprite(GO["ItemImage"+i],"item_"+Globals.itemBag[i]);
				Debug.Log("itemNum "+Globals.itemBag[i]);
				if(Globals.itemBag[i] == Globals.selectedItem){
					ImageUtils.ChangeSprite(GO ["ItemArea"+i],"game_item_base_selected");
				}else{
					ImageUtils.ChangeSprite(GO ["ItemArea"+i],"game_item_base");
				}
			}
		}
	
	}
	
	/// <summary>
	/// A first tap on a filled slot selects its item. A second tap on the already selected item
	/// opens the item-get window with that item's large image. Empty slots ignore taps.
	/// </summary>
	public static void onClickItemBag(int number){
		if(Globals.itemBag[number] == 0){
			return;
		}
		// Selection is compared by item number, not by slot.
		if(Globals.itemBag[number]==Globals.selectedItem){
			selectItemNum = number;
			ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"),"item_get_"+Globals.itemBag[selectItemNum]);
			Control.subLayouts["ItemGet"].SetActive(true);
		}else{
			Globals.selectedItem = Globals.itemBag[number];
		}
		SetItemBagImage();
			
	}

	/// <summary>
	/// Each arrow preset moves the listed arrows on stage and the others off stage. The presets
	/// differ only in which of the four arrows stay visible.
	/// </summary>
	public static void SetRoomModeArrow(){
		ObjectMoveIn(GO["RoomChangeArrowLeft"]);
		ObjectMoveIn(GO["RoomChangeArrowRight"]);
		ObjectMoveOut(GO["RoomChangeArrowBack"]);
		ObjectMoveOut(GO["BackToRoomArrow"]);
	}
	
	public static void SetRoomBackModeArrow(){
		ObjectMoveIn(GO["RoomChangeArrowLeft"]);
		ObjectMoveIn(GO["RoomChangeArrowRight"]);
		ObjectMoveIn(GO["RoomChangeArrowBack"]);
		ObjectMoveOut(GO["BackToRoomArrow"]);
	}
	
	public static void SetRoomLeftNoneModeArrow(){
		ObjectMoveOut(GO["RoomChangeArrowLeft"]);
		ObjectMoveIn(GO["RoomChangeArrowRight"]);
		ObjectMoveIn(GO["RoomChangeArrowBack"]);
		ObjectMoveOut(GO["BackToRoomArrow"]);
	}
	
	public static void SetRoomRightNoneModeArrow(){
		ObjectMoveIn(GO["RoomChangeArrowLeft"]);
		ObjectMoveOut(GO["RoomChangeArrowRight"]);
		ObjectMoveIn(GO["RoomChangeArrowBack"]);
		ObjectMoveOut(GO["BackToRoomArrow"]);
	}
	
	public static void SetRoomBackOnlyModeArrow(){
		ObjectMoveOut(GO["RoomChangeArrowLeft"]);
		ObjectMoveOut(GO["RoomChangeArrowRight"]);
		ObjectMoveIn(GO["RoomChangeArrowBack"]);
		ObjectMoveOut(GO["BackToRoomArrow"]);
	}

	public static void SetRoomLeftOnlyModeArrow(){
		ObjectMoveIn(GO["RoomChangeArrowLeft"]);
		ObjectMoveOut(GO["RoomChangeArrowRight"]);
		ObjectMoveOut(GO["RoomChangeArrowBack"]);
		ObjectMoveOut(GO["BackToRoomArrow"]);
	}
	
	public static void SetRoomRightOnlyModeArrow(){
		ObjectMoveOut(GO["RoomChangeArrowLeft"]);
		ObjectMoveIn(GO["RoomChangeArrowRight"]);
		ObjectMoveOut(GO["RoomChangeArrowBack"]);
		ObjectMoveOut(GO["BackToRoomArrow"]);
	}

	public static void SetDetailModeArrow(){
		ObjectMoveOut(GO["RoomChangeArrowLeft"]);
		ObjectMoveOut(GO["RoomChangeArrowRight"]);
		ObjectMoveOut(GO["RoomChangeArrowBack"]);
		ObjectMoveIn(GO["BackToRoomArrow"]);
	}
	
	public static void SetArrowOff(){
		ObjectMoveOut(GO["RoomChangeArrowLeft"]);
		ObjectMoveOut(GO["RoomChangeArrowRight"]);
		ObjectMoveOut(GO["RoomChangeArrowBack"]);
		ObjectMoveOut(GO["BackToRoomArrow"]);
	}
	

	/// <summary>
	/// Swaps the three room atlas textures to the current area's set, then initializes that area's
	/// rooms on the first visit only. Area numbers other than 1 to 4 change nothing.
	/// </summary>
	public static void ChangeTexture(){
		if(Globals.nowArea == 1){
			ImageUtils.ChangeAtlasTexture(GameObject.Find("Textures/texture_room_1"),"Image/Room/Stage1/room_stage1_texture1","Image/Room/Stage1/room_stage1_texture1_text");
			
			ImageUtils.ChangeAtlasTexture(GameObject.Find("Textures/texture_room_2"),"Image/Room/Stage1/room_stage1_texture2","Image/Room/Stage1/room_stage1_texture2_text");
			
			ImageUtils.ChangeAtlasTexture(GameObject.Find("Textures/texture_room_3"),"Image/Room/Stage1/room_stage1_texture3","Image/Room/Stage1/room_stage1_texture3_text");

			// The areaInit flags are never cleared here, so rooms are initialized at most once
			// while these static fields live.
			if(!area1Init){
				Room1.Initialize();
				area1Init = true;
			}
		}else if(Globals.nowArea == 2){

			ImageUtils.ChangeAtlasTexture(GameObject.Find("Textures/texture_room_1"),"Image/Room/Stage2/room_stage2_texture1","Image/Room/Stage2/room_stage2_texture1_text");
			
			ImageUtils.ChangeAtlasTexture(GameObject.Find("Textures/texture_room_2"),"Image/Room/Stage2/room_stage2_texture2","Image/Room/Stage2/room_stage2_texture2_text");
			
			ImageUtils.ChangeAtlasTexture(GameObject.Find("Textures/texture_room_3"),"Image/Room/Stage2/room_stage2_texture3","Image/Room/Stage2/room_stage2_texture3_text");

			if(!area2Init){
				Room2.Initialize();
				Room3.Initialize();
				area2Init = true;
			}

		}else if(Globals.nowArea == 3){
			ImageUtils.ChangeAtlasTexture(GameObject.Find("Textures/texture_room_1"),"Image/Room/Stage3/room_stage3_texture1","Image/Room/Stage3/room_stage3_texture1_text");
			
			ImageUtils.ChangeAtlasTexture(GameObject.Find("Textures/texture_room_2"),"Image/Room/Stage3/room_stage3_texture2","Image/Room/Stage3/room_stage3_texture2_text");
			
			ImageUtils.ChangeAtlasTexture(GameObject.Find("Textures/texture_room_3"),"Image/Room/Stage3/room_stage3_texture3","Image/Room/Stage3/room_stage3_texture3_text");

			if(!area3Init){
				Room4.Initialize();
				Room5.Initialize();
				area3Init = true;
			}
		}else if(Globals.nowArea == 4){
			ImageUtils.ChangeAtlasTexture(GameObject.Find("Textures/texture_room_1"),"Image/Room/Stage4/room_stage4_texture1","Image/Room/Stage4/room_stage4_texture1_text");
			
			ImageUtils.ChangeAtlasTexture(GameObject.Find("Textures/texture_room_2"),"Image/Room/Stage4/room_stage4_texture2","Image/Room/Stage4/room_stage4_texture2_text");
			
			ImageUtils.ChangeAtlasTexture(GameObject.Find("Textures/texture_room_3"),"Image/Room/Stage4/room_stage4_texture3","Image/Room/Stage4/room_stage4_texture3_text");
			if(!area4Init){
				Room6.Initialize();
				Room7.Initialize();
				area4Init = true;
			}
		}
	}
	
	/// <summary>
	/// Keeps the room inside the current area by wrapping it, then calls that room's OnChangeRoom
	/// and shows only its layout. For example, in area 3, pressing right from room 5 gives 6, which
	/// wraps to 4. Pressing left from room 4 gives 3, which wraps to 5.
	/// </summary>
	public static void SetActiveRoomLayout(){

		// Area 2 holds rooms 2 and 3, area 3 holds rooms 4 and 5, and area 4 holds rooms 6 and 7.
		// Area 1 has no wrapping.
		if(Globals.nowArea == 2){
			if(Globals.nowRoom > 3){
				Globals.nowRoom = 2;
			}
			if(Globals.nowRoom < 2){
				Globals.nowRoom = 3;
			}
		}else if(Globals.nowArea == 3){
			if(Globals.nowRoom > 5){
				Globals.nowRoom = 4;
			}
			if(Globals.nowRoom < 4){
				Globals.nowRoom = 5;
			}
		}else if(Globals.nowArea == 4){
			if(Globals.nowRoom > 7){
				Globals.nowRoom = 6;
			}
			if(Globals.nowRoom < 6){
				Globals.nowRoom = 7;
			}
		}

		if (Globals.nowRoom == 1) {//もし1のルームにいたら用意しておいたもので上書き
			Room1.OnChangeRoom();
		} else if (Globals.nowRoom == 2) {//もし2のルームにいたら用意しておいたもので上書き
			Room2.OnChangeRoom();
		} else if (Globals.nowRoom == 3) {//もし3のルームにいたら用意しておいたもので上書き
			Room3.OnChangeRoom();
		} else if (Globals.nowRoom == 4) {//もし4のルームにいたら用意しておいたもので上書き
			Room4.OnChangeRoom();
		} else if (Globals.nowRoom == 5) {//もし5のルームにいたら用意しておいたもので上書き
			Room5.OnChangeRoom();
		} else if (Globals.nowRoom == 6) {//もし6のルームにいたら用意しておいたもので上書き
			Room6.OnChangeRoom();
		} else if (Globals.nowRoom == 7) {//もし7のルームにいたら用意しておいたもので上書き
			Room7.OnChangeRoom();
		}

		// The current room's layout is turned on, and then the other six are turned off.
		Control.subLayouts["Room"+Globals.nowRoom].SetActive(true);
		
		for(int i = 1; i <= 7; i++){
			if(i == Globals.nowRoom)continue;
			Control.subLayouts["Room"+i].SetActive(false);
		}
		
		// Any item selection is dropped when the room changes, and the bag is redrawn only if
		// something was selected.
		if(Globals.selectedItem != 0){
			Globals.selectedItem = 0;
			SetItemBagImage();
		}
		Debug.Log("area "+Globals.nowArea);
		Debug.Log("room "+Globals.nowRoom);
	}

	/// <summary>
	/// Draws the progress percentage count across three digit images.
	/// </summary>
	public static void ParcentageImage(){
		ImageUtils.SetImageNumbers(Globals.count["parcentage"],new Transform[]{Control.layouts["Game"].transform.Find("parcentage/number1").transform,Control.layouts["Game"].transform.Find("parcentage/number2").transform,Control.layouts["Game"].transform.Find("parcentage/number3").transform});
	}

	/// <summary>
	/// Shows the whole seconds on number1 and number2 and the minutes on number3 and number4. For
	/// example, a time_limit of 42.7 is shown as 42.
	/// </summary>
	public void TimeLimitImage(){

		time_limit_int = (int)time_limit;

		ImageUtils.SetImageNumbers(time_limit_int,new Transform[]{Find("timer/number1").transform,Find("timer/number2").transform});
		ImageUtils.SetImageNumbers(time_limit_minute,new Transform[]{Find("timer/number3").transform,Find("timer/number4").transform});
	}




	public void TimeLimit(){

		time_limit -= Time.deltaTime;
		TimeLimitImage ();

	}
	
	/// <summary>
	/// Runs only while the countdown flag is set. It subtracts the frame time, then handles the end
	/// of a minute or the end of the whole time.
	/// </summary>
	public void CountDown(){

		if(Globals.flags["countdown"]){

			TimeLimit();

			// Time is up only when the seconds have run out with no minutes left. The flag is
			// cleared first so the game-over event starts once, and its last command switches to
			// the GameOver scenery.
			if(time_limit <= 0 && time_limit_minute <= 0){
				Globals.flags["countdown"] = false;
				StartEventMode("text もう…@ emily_ikari", "text ダメね@ emily_ikari", "text 最後にあなたと少しだけ冒険@ emily_hohoemi", "text 出来てよかった@ emily_warai", "gameover");
			}else if(time_limit <= 0){
				time_limit = 60;
				time_limit_minute--;
				TimeLimitImage();
			}
		}

	}

	/// <summary>
	/// Runs the commands in order and stops early when one sets eventPause. The tap area stays on
	/// stage so a tap can resume. eventLine is advanced before the pause check, so a resume starts
	/// at the next command.
	/// </summary>
	public static void StartEventMode(params string[] eventSetting){
		eventLine = 0;
		eventScripts = eventSetting;
		eventPause = false;
		ObjectMoveIn (GO ["EventModeTapArea"]);
		// A command that changes the scenery runs inside this loop, and the loop still goes on to
		// any commands after it.
		for (int i = 0; i < eventScripts.Length; i++) {
			ProcessEvent(eventScripts[i]);
			eventLine++;
			if(eventPause){
				return;
			}
		}



		// Reached only when no command paused the event, so the event's UI is hidden right away.
		EndEventMode(); 
	}

	/// <summary>
	/// Stops SE channel 0 and continues from eventLine with the same loop and pause rule as
	/// StartEventMode. It ends the event once the last command has run.
	/// </summary>
	public static void CancelEventPause(){
		Sound.StopSE(0);
		eventPause = false;

		// If eventScripts is still null because no event has started, reading its Length throws.
		for (int i = eventLine; i < eventScripts.Length; i++) {
			ProcessEvent(eventScripts[i]);
			eventLine++;
			if(eventPause){
				return;
			}
		}
		
		EndEventMode();
	}

	/// <summary>
	/// Hides every event layout, clears all four labels, closes the item-get window and stops SE
	/// channels 0 to 4.
	/// </summary>
	public static void EndEventMode(){
		eventPause = false;
		ObjectMoveOut (GO ["EventModeTapArea"]);
		ObjectMoveOut (GO ["MiniCharacter"]);
		ObjectMoveOut (GO ["BigCharacter"]);
		ObjectMoveOut (GO ["BigOther"]);
		ObjectMoveOut (GO ["NoCharacter"]);
		textArea.text = string.Empty;
		textAreaBig1.text = string.Empty;
		textAreaBig2.text = string.Empty;
		textAreaOnly.text = string.Empty;
		Control.subLayouts ["ItemGet"].SetActive (false);
		Sound.StopSE(0);
		Sound.StopSE(1);
		Sound.StopSE(2);
		Sound.StopSE(3);
		Sound.StopSE(4);
	}

	/// <summary>
	/// Shows the white overlay and sets its alpha to each value the easing reports. When the easing
	/// completes, the overlay is hidden and its alpha reset to 1, so the next fade starts fully
	/// opaque.
	/// </summary>
	public static void WhiteOut(){

		Easing.EasyStart("whiteOut",Easing.Type.Linear,0.8f,1,0,
		                 (result)=>{
			ObjectMoveIn(GO["white_out"]);
			GO["white_out"].GetComponent<UISprite>().alpha = result;
		},()=>{
			ObjectMoveOut(GO["white_out"]);
			GO["white_out"].GetComponent<UISprite>().alpha = 1;
		});
	}

	public static void BlackOut(){
		Easing.EasyStart("blackOut",Easing.Type.Linear,0.8f,1,0,
		                 (result)=>{
			ObjectMoveIn(GO["black_out"]);
			GO["black_out"].GetComponent<UISprite>().alpha = result;
		},()=>{
			ObjectMoveOut(GO["black_out"]);
			GO["black_out"].GetComponent<UISprite>().alpha = 1;
		});
	}

	/// <summary>
	/// Runs one event command. The first word picks the action and the other words are its
	/// arguments. Words not listed here are ignored.
	/// </summary>
	public static void ProcessEvent(string eventLine){
		// Words are split on single spaces, and only the first word is lowercased, so argument
		// text keeps its case. Keywords written with "()" must include the parentheses in the
		// script.
		string[] command = eventLine.Split (' ');
		command [0] = command [0].ToLower ();

		switch(command[0]){
		case "text":
			ScriptEvent.text(command);
			break;
		case "textbig":
			ScriptEvent.textbig(command);
			break;
		case "textonly":
			ScriptEvent.textonly(command);
			break;
		case "textareaout":
			ScriptEvent.textareaout(command);
			break;
		case "itemget":
			// The item number must be an integer, or int.Parse throws. The same applies to
			// itemlost.
			GetItem (int.Parse (command [1]));
			break;
		case "itemlost":
			LostItem (int.Parse (command [1]));
			break;
		case "flag":
			ScriptEvent.flag(command);
			break;
		case "voice":
			ScriptEvent.voice(command);
			break;
		case "se":
			ScriptEvent.se(command);
			break;
		case "bgmon":
			ScriptEvent.bgmOn(command);
			break;
		case "bgmoff":
			ScriptEvent.bgmOff();
			break;
		// Unlike bgmoff, this keyword calls Sound.StopBGM directly and takes no arguments.
		case "stopbgm()":
			Sound.StopBGM();
			break;
		case "blackout()":
			BlackOut();
			break;
		case "whiteout()":
			WhiteOut();
			break;
		case "setactiveroomlayout()":
			SetActiveRoomLayout();
			break;

		case "changetexture()":
			ChangeTexture();
			break;

		case "itemgetwindow":
			ScriptEvent.itemgetwindow(command);
			break;
		case "changeimagesbyflag()":
			ScriptEvent.CallChangeImagesByFlag();
			break;
		case "changescenery()":
			Control.changeSencery (command[1]);
			break;
		case "gameclear":
			Control.changeSencery("Clear");
			break;
		case "gameover":
			Control.changeSencery("GameOver");
			break;
		case "itemgetwindowoff":
			ScriptEvent.itemgetwindowoff();
			break;


		}
	}

	//使用例　ObjectMoveOut(GO["○○○"]);
	public static void ObjectMoveOut(UISprite US){
		ObjectMoveOut (US.transform);
	}

	public static void ObjectMoveOut(GameObject GO){
		ObjectMoveOut (GO.transform);
	}

	/// <summary>
	/// Hides an object by moving it to outerOfStagePosition. The UISprite and GameObject overloads
	/// forward their transform to here.
	/// </summary>
	public static void ObjectMoveOut(Transform TF){
		TF.localPosition = outerOfStagePosition;
	}

	public static void ObjectMoveIn(UISprite US){
		ObjectMoveIn (US.transform);
	}

	public static void ObjectMoveIn(GameObject GO){
		ObjectMoveIn (GO.transform);
	}

	/// <summary>
	/// Showing an object puts it at its parent's local origin, so anything shown this way must be
	/// placed by its parent.
	/// </summary>
	public static void ObjectMoveIn(Transform TF){
		TF.localPosition = new Vector3 (0, 0, 0);
	}
	
	
	//広告位置
	public static void SetAdPosition(){
		
		// Hides every ad, then shows three named ad units and moves each to a fixed screen offset
		// for this screen.
		AdManager GetAd = AdManager.GetInstance ();
		GetAd.HideAll ();
		GetAd.ShowSelect (new string[3]{"NendBannerAd", "NendIconAd_top", "DornetroAd"});
		GetAd.Get ("NendBannerAd").Move (0,-318);
		GetAd.Get ("NendIconAd_top").Move (190,500);
		GetAd.Get ("DornetroAd").Move (0,-475);
	}






}
