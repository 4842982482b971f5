/*
 * Runs one room of a click-driven puzzle scene and its five close-up views. Initialize looks up
 * the room and detail layouts in Control.subLayouts, maps their children by name and binds click
 * handlers. Those handlers set entries in Globals.flags, give or take inventory items, or switch
 * which single detail layout is active, and most flag changes end with a call to
 * ChangeImagesByFlag, which turns the flags into which sprite of each alternative group sits on
 * stage. A helm puzzle in close-up 5 records up to five button turns in the shared static order
 * array and checks them when its OK button is pressed. Initialize must run before OnChangeRoom,
 * ChangeImagesByFlag or any handler, because they all read the dictionaries and layout fields it
 * fills.
 */
using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.LS;

/// <summary>
/// Every member but the empty Loop is static, so the room's state is shared and used without an
/// instance.
/// </summary>
public class Room2 : MonoBehaviour
{
    /// <summary>
    /// Close-up layouts opened over the room. Each handler that opens one sets the other four
    /// inactive, so at most one is shown at a time.
    /// </summary>
    public static GameObject detailLayout1;
    public static GameObject detailLayout2;
    public static GameObject detailLayout4;
    public static GameObject detailLayout5;
    public static GameObject detailLayout6;
    /// <summary>
    /// Number of helm turns recorded so far, from 0 to 5. It is also the index of the last filled
    /// slot in order.
    /// </summary>
    public static int count_button;
	/// <summary>
	/// Children of the main room layout keyed by object name, filled by Initialize. Indexing a name
	/// that is absent throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<string, GameObject> GO = new Dictionary<string, GameObject>();
    /// <summary>
    /// Same name-keyed maps, one for each detail layout in use; there is no map for a third layout.
    /// </summary>
    public static Dictionary<string, GameObject> GO_detail1 = new Dictionary<string, GameObject>();
    public static Dictionary<string, GameObject> GO_detail2 = new Dictionary<string, GameObject>();
    public static Dictionary<string, GameObject> GO_detail4 = new Dictionary<string, GameObject>();
    public static Dictionary<string, GameObject> GO_detail5 = new Dictionary<string, GameObject>();
    public static Dictionary<string, GameObject> GO_detail6 = new Dictionary<string, GameObject>();
    /// <summary>
    /// Button sequence of the helm puzzle in slots 1 to 5, with slot 0 unused. A value of 1 is the
    /// left-turn button, 2 is the right-turn button and 0 means not yet entered.
    /// </summary>
    public static int[] order = new int[6];


	/// <summary>
	/// Fills every lookup above and binds all click handlers, so it has to be called before the
	/// room is shown.
	/// </summary>
	public static void Initialize ()
	{

		detailLayout1 = Control.subLayouts ["Room2Detail1"];
        detailLayout2 = Control.subLayouts["Room2Detail2"];
        detailLayout4 = Control.subLayouts["Room2Detail4"];
        detailLayout5 = Control.subLayouts["Room2Detail5"];
        detailLayout6 = Control.subLayouts["Room2Detail6"];

        GO = GameObjectUtils.FindAllChildrenGameObject(Control.subLayouts["Room2"]);
        GO_detail1 = GameObjectUtils.FindAllChildrenGameObject(detailLayout1);
        GO_detail2 = GameObjectUtils.FindAllChildrenGameObject(detailLayout2);
        GO_detail4 = GameObjectUtils.FindAllChildrenGameObject(detailLayout4);
        GO_detail5 = GameObjectUtils.FindAllChildrenGameObject(detailLayout5);
        GO_detail6 = GameObjectUtils.FindAllChildrenGameObject(detailLayout6);
             
        // The coin click goes through HintPop.UPCoin with HintPop.coinGet. Its first callback
        // credits the coin and its second opens the TitlePop layout.
        ClickEvent.SetOnClickEvent (GO ["hint_coin3"], () => {
            HintPop.UPCoin(HintPop.coinGet, () => {
                HintCoin3Get();
            }, () => {
                Control.subLayouts["TitlePop"].SetActive(true);
            });
        }, UIButtonMessage.Trigger.OnClick);
             
        // room2_door_center2 is moved on stage only once boatTap is set, and it leads straight
        // back to room 1.
        ClickEvent.SetOnClickEvent(GO["room2_door_center2"], () => {
            OnClick_MoveRoom1();
        }, UIButtonMessage.Trigger.OnClick);

        // This door appears once item14Get is set. Its first click only shows a line of text; see
        // OnClick_MoveRoom6.
        ClickEvent.SetOnClickEvent(GO["room2_door_right2"], () => {
            OnClick_MoveRoom6();
        }, UIButtonMessage.Trigger.OnClick);

        // Both versions of the left door, with and without the handle, open the same first
        // close-up. The loop variable is not read inside the handler, so no copy is needed here.
        for (int i = 1; i <= 2; i++) {
            ClickEvent.SetOnClickEvent (GO ["room2_door_left" + i], () => {
                GameScript.SetDetailModeArrow ();
				detailLayout1.SetActive (true);
                detailLayout2.SetActive(false);
                detailLayout4.SetActive(false);
                detailLayout5.SetActive(false);
                detailLayout6.SetActive(false);
            }, UIButtonMessage.Trigger.OnClick);
        }
        // The barrel in the room opens the same close-up as the left door.
        ClickEvent.SetOnClickEvent(GO["room2_barrel"], () => {
            GameScript.SetDetailModeArrow();
            detailLayout1.SetActive(true);
            detailLayout2.SetActive(false);
            detailLayout4.SetActive(false);
            detailLayout5.SetActive(false);
            detailLayout6.SetActive(false);
        }, UIButtonMessage.Trigger.OnClick);

        // The handle spot asks for item 3 to be selected. handle2 is on stage only after that has
        // happened, and it opens the door.
        ClickEvent.SetOnClickEvent(GO_detail1["room2detail1_door_handle1"], () => {
            OnClickDetail_HandleUse();
        }, UIButtonMessage.Trigger.OnClick);

        ClickEvent.SetOnClickEvent(GO_detail1["room2detail1_door_handle2"], () => {
            OnClickDetail_DoorLeftOpen();
        }, UIButtonMessage.Trigger.OnClick);

        // bucket1 is on stage only while the door is open and item 4 has not been taken.
        ClickEvent.SetOnClickEvent(GO_detail1["room2detail1_bucket1"], () => {
            OnClickDetail_AxGet();
        }, UIButtonMessage.Trigger.OnClick);

        // Either left barrel sprite in close-up 1 leads to close-up 2. ChangeImagesByFlag always
        // shows barrel_left2 and hides barrel_left1.
        for (int i = 1; i <= 2; i++)
        {
            ClickEvent.SetOnClickEvent(GO_detail1["room2detail1_barrel_left" + i], () => {
                GameScript.SetDetailModeArrow();
                detailLayout2.SetActive(true);
                detailLayout1.SetActive(false);
                detailLayout4.SetActive(false);
                detailLayout5.SetActive(false);
                detailLayout6.SetActive(false);
            }, UIButtonMessage.Trigger.OnClick);
        }

        // The anchor opens close-up 4, which holds the key, the helm slot and the quest views.
        ClickEvent.SetOnClickEvent(GO["room2_anchor"], () => {
            GameScript.SetDetailModeArrow();
            detailLayout4.SetActive(true);
            detailLayout1.SetActive(false);
            detailLayout2.SetActive(false);
            detailLayout5.SetActive(false);
            detailLayout6.SetActive(false);
        }, UIButtonMessage.Trigger.OnClick);

        // The key in close-up 4 gives item 2 through OnClickDetail_Key5Get.
        ClickEvent.SetOnClickEvent(GO_detail4["room2detail4_key"], () => {
            OnClickDetail_Key5Get();
        }, UIButtonMessage.Trigger.OnClick);

        // quest1 is the helm slot shown until item 26 is used.
        ClickEvent.SetOnClickEvent(GO_detail4["room2detail4_quest1"], () => {
            OnClickDetail_HelmUse();
        }, UIButtonMessage.Trigger.OnClick);

        // quest2 is on stage only after item 26 is used and before the puzzle is cleared. It opens
        // the puzzle in close-up 5.
        ClickEvent.SetOnClickEvent(GO_detail4["room2detail4_quest2"], () => {
            GameScript.SetDetailModeArrow();
            detailLayout5.SetActive(true);
            detailLayout1.SetActive(false);
            detailLayout2.SetActive(false);
            detailLayout4.SetActive(false);
            detailLayout6.SetActive(false);
        }, UIButtonMessage.Trigger.OnClick);


        // The two turn buttons are bound only if the puzzle was not cleared when Initialize ran;
        // if it already was, they get no handler at all. R2_OrderQuestClick repeats the check for
        // the case where the puzzle is cleared later.
        if (!Globals.flags["R2_OrderQuestClear"])
        { 
            for (int i=1;i<=2;i++) {
                // The copy is needed because a C# for loop variable is one shared variable.
                // Without it, both lambdas would read its final value 3, and 3 matches neither
                // branch of R2_OrderQuestClick.
                int i_copy = i;
                    ClickEvent.SetOnClickEvent (GO_detail5["button" + i_copy], () => {
                        R2_OrderQuestClick (i_copy);
                    }, UIButtonMessage.Trigger.OnClick);
            
            }
        }

        // Pressing OK after the puzzle is cleared does nothing, so the clear event cannot fire
        // twice.
        ClickEvent.SetOnClickEvent(GO_detail5["room2detail5_button_ok"], () => {
            if (!Globals.flags["R2_OrderQuestClear"])
            {
                R2_OrderQuestClearJudge();
            }
        }, UIButtonMessage.Trigger.OnClick);


        // quest3 is on stage after the puzzle is cleared and until item 27 is taken. It opens
        // close-up 6, which holds the ship.
        ClickEvent.SetOnClickEvent(GO_detail4["room2detail4_quest3"], () => {
            GameScript.SetDetailModeArrow();
            detailLayout6.SetActive(true);
            detailLayout1.SetActive(false);
            detailLayout2.SetActive(false);
            detailLayout4.SetActive(false);
            detailLayout5.SetActive(false);

        }, UIButtonMessage.Trigger.OnClick);


        ClickEvent.SetOnClickEvent(GO_detail6["room2detail6_ship"], () => {
            OnClickDetail_ShipGet();
        }, UIButtonMessage.Trigger.OnClick);

        // Once the handle is in place, this door sprite stays on stage until the door opens, but
        // clicks on it are ignored so that only handle2 reacts.
        ClickEvent.SetOnClickEvent(GO_detail1["room2detail1_door1"], () => {
            //  アイテム使用後なら取っ手を押した時の処理を行わない
            if (Globals.flags["item3Use"])
            {
                return;
            }
            GameScript.StartEventMode(new string[]{
                 "text この扉取っ手がなくなってる…@ emily_naki"
            });
        }, UIButtonMessage.Trigger.OnClick);

        // center1 is the door shown before boatTap is set. It only gives a line of text.
        ClickEvent.SetOnClickEvent(GO["room2_door_center1"], () => {
            GameScript.StartEventMode(new string[]{
                "text 乗客の皆を助ける方法を見つけなきゃ！@ emily_ikari"
            });
        }, UIButtonMessage.Trigger.OnClick);

        // right1 is shown until item14Get is set and only gives a line of text.
        ClickEvent.SetOnClickEvent(GO["room2_door_right1"], () => {
            GameScript.StartEventMode(new string[]{
                "text ここから客室へいけるけど\n今は行く必要がなさそうね@ emily_ikari"
            });
        }, UIButtonMessage.Trigger.OnClick);

        // The anchor and the hint spot in close-up 4 show the same line.
        ClickEvent.SetOnClickEvent(GO_detail4["room2detail4_anchor"], () => {
            GameScript.StartEventMode(new string[]{
                "text NEW　VICTORIA…\n私たちが乗ってる船の名前だわ@ emily_ikari"
            });
        }, UIButtonMessage.Trigger.OnClick);

        ClickEvent.SetOnClickEvent(GO_detail4["room2detail4_hint"], () => {
            GameScript.StartEventMode(new string[]{
                "text NEW　VICTORIA…\n私たちが乗ってる船の名前だわ@ emily_ikari"
            });
        }, UIButtonMessage.Trigger.OnClick);

    }

    /// <summary>
    /// Resets the room each time it is entered: all close-ups are closed, the left door is shut
    /// again and any partial helm input is cleared. Because doorLeftOpen is cleared here, the door
    /// has to be opened again with its handle on every visit; item3Use stays set, so the handle
    /// itself remains fitted.
    /// </summary>
    public static void OnChangeRoom() {
        detailLayout1.SetActive (false);
        detailLayout2.SetActive(false);
        detailLayout4.SetActive(false);
        detailLayout5.SetActive(false);
        detailLayout6.SetActive(false);
        Globals.flags ["doorLeftOpen"] = false;
        R2_OrderQuestSetImage();

        GameScript.SetRoomRightOnlyModeArrow ();
        ChangeImagesByFlag();

    }
    void Loop()
    {

    }

    /// <summary>
    /// Moves each object on or off stage from the current flags, so the room can be rebuilt from
    /// any flag state. In each group exactly one of the alternatives is moved on stage, and each
    /// handler that changes a flag calls this afterwards.
    /// </summary>
    public static void ChangeImagesByFlag ()
	{
        //  ヒントコイン入手前
        if (!Globals.coinFlags["hintCoin3Get"])
        {
            // Fixed stage position of the coin before it is taken. Afterwards it is parked at
            // outerOfStagePosition instead of being deactivated.
            GO["hint_coin3"].transform.localPosition = new Vector3(-180, 105, 0);
        }
        //  入手後
        else
        {
            GO["hint_coin3"].transform.localPosition = outerOfStagePosition;
        }
        //  甲板へ繋がる扉選択前
        if (!Globals.flags["boatTap"])
        {
            GameScript.ObjectMoveIn(GO["room2_door_center1"]);
            GameScript.ObjectMoveOut(GO["room2_door_center2"]);
        }
        //  甲板へ繋がる扉選択後
        else
        {
            GameScript.ObjectMoveOut(GO["room2_door_center1"]);
            GameScript.ObjectMoveIn(GO["room2_door_center2"]);
        }

        //  食糧庫ドア選択前
        if (!Globals.flags["item14Get"])
        {
            GameScript.ObjectMoveIn(GO["room2_door_right1"]);
            GameScript.ObjectMoveOut(GO["room2_door_right2"]);
        }
        //  食糧庫ドア選択後
        else
        {
            GameScript.ObjectMoveOut(GO["room2_door_right1"]);
            GameScript.ObjectMoveIn(GO["room2_door_right2"]);
        }

        //  ドア取っ手OFF
        if (!Globals.flags["item3Use"])
        {
            GameScript.ObjectMoveIn(GO["room2_door_left1"]);
            GameScript.ObjectMoveOut(GO["room2_door_left2"]);
        }
        else
        {
            GameScript.ObjectMoveOut(GO["room2_door_left1"]);
            GameScript.ObjectMoveIn(GO["room2_door_left2"]);
        }


        //  舵輪
        if (!Globals.flags["item26Use"])
        {
            // The helm has four states: helm1 until item 26 is used, helm2 while the puzzle is
            // unsolved, helm3 after solving until item 27 is taken, and helm4 after that. For
            // example, item26Use true, R2_OrderQuestClear true and item27Get false puts only helm3
            // on stage.
            GameScript.ObjectMoveIn(GO["room2_helm1"]);
            GameScript.ObjectMoveOut(GO["room2_helm2"]);
            GameScript.ObjectMoveOut(GO["room2_helm3"]);
            GameScript.ObjectMoveOut(GO["room2_helm4"]);

        }

        //  舵輪アイテム使用
        else
        {
            GameScript.ObjectMoveOut(GO["room2_helm1"]);

            //  謎解き前
            if (!Globals.flags["R2_OrderQuestClear"])
            {
                GameScript.ObjectMoveIn(GO["room2_helm2"]);
                GameScript.ObjectMoveOut(GO["room2_helm3"]);
                GameScript.ObjectMoveOut(GO["room2_helm4"]);
            }
            //  謎解き後
            else
            {
                GameScript.ObjectMoveOut(GO["room2_helm2"]);
                //  アイテム入手前
                if (!Globals.flags["item27Get"])
                {
                    GameScript.ObjectMoveIn(GO["room2_helm3"]);
                    GameScript.ObjectMoveOut(GO["room2_helm4"]);
                }
                //  アイテム入手後
                else
                {
                    GameScript.ObjectMoveOut(GO["room2_helm3"]);
                    GameScript.ObjectMoveIn(GO["room2_helm4"]);

                }
            }

        }

        //  ドア取っ手OFF
        if (!Globals.flags["item3Use"])
        {
            // The close-up 1 door has three states: no handle (item3Use false), handle fitted but
            // shut, and open. doorLeftOpen only matters once item3Use is set, and the buckets are
            // on stage only when the door is open.
            GameScript.ObjectMoveIn(GO_detail1["room2detail1_door_handle1"]);
            GameScript.ObjectMoveOut(GO_detail1["room2detail1_door_handle2"]);
            GameScript.ObjectMoveIn(GO_detail1["room2detail1_door1"]);
            GameScript.ObjectMoveOut(GO_detail1["room2detail1_door2"]);
            GameScript.ObjectMoveOut(GO_detail1["room2detail1_door_object"]);
            GameScript.ObjectMoveOut(GO_detail1["room2detail1_bucket1"]);
            GameScript.ObjectMoveOut(GO_detail1["room2detail1_bucket2"]);
        }
        //  ドア取っ手ON、未開封
        else if (!Globals.flags["doorLeftOpen"])
        {
            GameScript.ObjectMoveOut(GO_detail1["room2detail1_door_handle1"]);
            GameScript.ObjectMoveIn(GO_detail1["room2detail1_door_handle2"]);
            GameScript.ObjectMoveIn(GO_detail1["room2detail1_door1"]);
            GameScript.ObjectMoveOut(GO_detail1["room2detail1_door2"]);
            GameScript.ObjectMoveOut(GO_detail1["room2detail1_door_object"]);
            GameScript.ObjectMoveOut(GO_detail1["room2detail1_bucket1"]);
            GameScript.ObjectMoveOut(GO_detail1["room2detail1_bucket2"]);
        }
        //  ドア取っ手ON、開封
        else
        {
            GameScript.ObjectMoveOut(GO_detail1["room2detail1_door_handle1"]);
            GameScript.ObjectMoveOut(GO_detail1["room2detail1_door_handle2"]);
            GameScript.ObjectMoveOut(GO_detail1["room2detail1_door1"]);
            GameScript.ObjectMoveIn(GO_detail1["room2detail1_door2"]);
            GameScript.ObjectMoveIn(GO_detail1["room2detail1_door_object"]);

            //  釘抜き未入手
            if (!Globals.flags["item4Get"])
            {
                // bucket1 stays until item 4 is taken, then bucket2 replaces it.
                GameScript.ObjectMoveIn(GO_detail1["room2detail1_bucket1"]);
                GameScript.ObjectMoveOut(GO_detail1["room2detail1_bucket2"]);
            }
            //  釘抜き入手済み
            else
            {
                GameScript.ObjectMoveOut(GO_detail1["room2detail1_bucket1"]);
                GameScript.ObjectMoveIn(GO_detail1["room2detail1_bucket2"]);
            }

        }
        //  樽
        GameScript.ObjectMoveOut(GO_detail1["room2detail1_barrel_left1"]);
        // The barrel sprites do not depend on any flag.
        GameScript.ObjectMoveIn(GO_detail1["room2detail1_barrel_left2"]);
        GameScript.ObjectMoveOut(GO_detail1["room2detail1_barrel_right1"]);
        GameScript.ObjectMoveIn(GO_detail1["room2detail1_barrel_right2"]);

        //  鍵入手前
        if (!Globals.flags["item2Get"])
        {
            // The key stays on stage until item2Get is set.
            GameScript.ObjectMoveIn(GO_detail4["room2detail4_key"]);
        }
        //  鍵入手後
        else
        {
            GameScript.ObjectMoveOut(GO_detail4["room2detail4_key"]);
        }

        //  舵輪
        if (!Globals.flags["item26Use"])
        {
            // The same four-state rule as the room helm, applied to quest1 to quest4 in close-up
            // 4, so the two views always agree.
            GameScript.ObjectMoveIn(GO_detail4["room2detail4_quest1"]);
            GameScript.ObjectMoveOut(GO_detail4["room2detail4_quest2"]);
            GameScript.ObjectMoveOut(GO_detail4["room2detail4_quest3"]);
            GameScript.ObjectMoveOut(GO_detail4["room2detail4_quest4"]);

        }

        //  舵輪アイテム使用
        else
        {
            GameScript.ObjectMoveOut(GO_detail4["room2detail4_quest1"]);

            //  謎解き前
            if (!Globals.flags["R2_OrderQuestClear"])
            {
                GameScript.ObjectMoveIn(GO_detail4["room2detail4_quest2"]);
                GameScript.ObjectMoveOut(GO_detail4["room2detail4_quest3"]);
                GameScript.ObjectMoveOut(GO_detail4["room2detail4_quest4"]);
            }
            //  謎解き後
            else
            {
                GameScript.ObjectMoveOut(GO_detail4["room2detail4_quest2"]);
                //  アイテム入手前
                if (!Globals.flags["item27Get"])
                {
                    GameScript.ObjectMoveIn(GO_detail4["room2detail4_quest3"]);
                    GameScript.ObjectMoveOut(GO_detail4["room2detail4_quest4"]);
                }
                //  アイテム入手後
                else
                {
                    GameScript.ObjectMoveOut(GO_detail4["room2detail4_quest3"]);
                    GameScript.ObjectMoveIn(GO_detail4["room2detail4_quest4"]);

                }
            }

        }

        //  船の模型入手前
        if (!Globals.flags["item27Get"])
        {
            // The ship stays on stage in close-up 6 until item27Get is set.
            GameScript.ObjectMoveIn(GO_detail6["room2detail6_ship"]);
        }
        //  船の模型入手後
        else
        {
            GameScript.ObjectMoveOut(GO_detail6["room2detail6_ship"]);
        }

    }
    /// <summary>
    /// Credits hint coin 3. The flag keeps the coin from being shown again, and the shared hintCoin
    /// counter goes up by one. It shows the item-get popup with the item_get_100 sprite, then
    /// refreshes so the coin moves off stage.
    /// </summary>
    public static void HintCoin3Get() {
        Globals.coinFlags["hintCoin3Get"] = true;
        Globals.coinCount["hintCoin"]++;
        ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_100");
        Control.subLayouts["ItemGet"].SetActive(true);
        //  以下SEを鳴らす処理
        Sound.PlaySE("Sound/hintcoin", 1, 1.0f);
        GameScript.StartEventMode(new string[]{
            "textonly ヒントコインを入手しました@"
        });

        ChangeImagesByFlag();
    }

    /// <summary>
    /// Sets the area and room to 1 first, then calls ChangeTexture and SetActiveRoomLayout,
    /// refreshes this room's objects and runs BlackOut.
    /// </summary>
    public static void OnClick_MoveRoom1() {
        Globals.nowArea = 1;
        Globals.nowRoom = 1;
        GameScript.ChangeTexture();
        GameScript.SetActiveRoomLayout();
        ChangeImagesByFlag();
        GameScript.BlackOut();
    }

    /// <summary>
    /// The first click only shows a hint, sets doorFirstText and returns before any move. From the
    /// second click on, it goes to area 4, room 6.
    /// </summary>
    public static void OnClick_MoveRoom6() {
        if (!Globals.flags["doorFirstText"]) {
            GameScript.StartEventMode(new string[]{
                    "text もしかしたら客室にあるのかも、行ってみよう@ emily_ikari"
                });
            Globals.flags["doorFirstText"] = true;
            return;
        }
        Globals.nowArea = 4;
        Globals.nowRoom = 6;
        GameScript.ChangeTexture();
        GameScript.SetActiveRoomLayout();
        ChangeImagesByFlag();
        GameScript.BlackOut();
    }

	/// <summary>
	/// Gives item 2 unless the itemAll flag is set. In that case only an inventory-full message is
	/// shown and no state changes. The event script passes changeimagesbyflag() as a second entry
	/// after the text.
	/// </summary>
	public static void OnClickDetail_Key5Get ()
	{
        if (!Globals.flags["itemAll"])
        {
            GameScript.GetItem(2);
            // The flag is set before the refresh below, so the key moves off stage right away.
            Globals.flags["item2Get"] = true;
            ChangeImagesByFlag();
            ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_2");
            Control.subLayouts["ItemGet"].SetActive(true);
            Sound.PlaySE("Sound/item_get", 1, 1.0f);
            GameScript.StartEventMode(new string[]{
                "text 鍵があったわ！@ emily_ikari",
                "changeimagesbyflag()"
            });
        }
        else {
            GameScript.StartEventMode(new string[]{
                "textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@"
            });
        }
	}

    /// <summary>
    /// Fits the handle only when item 3 is the selected item. The item is removed from the
    /// inventory, item3Use is set and the refresh swaps handle1 for handle2. Any other selection
    /// only shows the missing-handle line.
    /// </summary>
    public static void OnClickDetail_HandleUse()
    {
        if (Globals.selectedItem == 3)
        {
            GameScript.LostItem(3);
            Globals.flags["item3Use"] = true;
            ChangeImagesByFlag();
            Sound.PlaySE("Sound/katya", 1, 1.0f);
            GameScript.StartEventMode(new string[]{"text よし！これで開けれるわ！@ emily_hohoemi"});
        }

        else{
            GameScript.StartEventMode(new string[]{
                "text この扉取っ手がなくなってる･･･@ emily_naki"
            });
        }
    }


	/// <summary>
	/// Has no checks of its own. It is reachable only through handle2, which is on stage only after
	/// item3Use is set, and the open state lasts until OnChangeRoom clears it.
	/// </summary>
	public static void OnClickDetail_DoorLeftOpen()
	{		
        Globals.flags ["doorLeftOpen"] = true;
        ChangeImagesByFlag();
        Sound.PlaySE("Sound/big_door", 1, 1.0f);
	}

    /// <summary>
    /// Same pattern as OnClickDetail_Key5Get, for item 4. Setting item4Get swaps bucket1 for
    /// bucket2.
    /// </summary>
    public static void OnClickDetail_AxGet()
    {
        if (!Globals.flags["itemAll"])
        {
            GameScript.GetItem(4);
            Globals.flags["item4Get"] = true;
            ChangeImagesByFlag();
            ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_4");
            Control.subLayouts["ItemGet"].SetActive(true);
            Sound.PlaySE("Sound/item_get", 1, 1.0f);
            GameScript.StartEventMode(new string[]{
                "text 釘抜きだわ！@ emily_ikari",
                "changeimagesbyflag()"
            });
        }
        else {
            GameScript.StartEventMode(new string[]{
                "textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@"
            });
        }
    }


    /// <summary>
    /// Same pattern as the handle, for item 26. Setting item26Use moves the helm and close-up 4 to
    /// their second state, which makes quest2 clickable.
    /// </summary>
    public static void OnClickDetail_HelmUse()
    {
        if (Globals.selectedItem == 26)
        {
            GameScript.LostItem(26);
            Globals.flags["item26Use"] = true;
            ChangeImagesByFlag();
            Sound.PlaySE("Sound/katya", 1, 1.0f);
            GameScript.StartEventMode(new string[]{"text はまった！@ emily_odoroki"});
        }

        else{
            GameScript.StartEventMode(new string[]{
                "text 変なくぼみがあるわね@ emily_komari"
            });
        }
    }
    

    /// <summary>
    /// Gives item 27 unless itemAll is set. item27Get then moves the ship off stage and switches
    /// the helm and quest views to their fourth state.
    /// </summary>
    public static void OnClickDetail_ShipGet()
    {
        if (!Globals.flags["itemAll"])
        {
            GameScript.GetItem(27);
            Globals.flags["item27Get"] = true;
            ChangeImagesByFlag();
            ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_27");
            Control.subLayouts["ItemGet"].SetActive(true);
            Sound.PlaySE("Sound/item_get", 1, 1.0f);
            GameScript.StartEventMode(new string[]{
                "text 船の模型？！いったい何に使うのよ！！@ emily_komari",
                "changeimagesbyflag()"
            });
        }
        else {
            GameScript.StartEventMode(new string[]{
                "textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@"
            });
        }
    }

    /// <summary>
    /// Clears the puzzle input while it is unsolved, setting count_button and slots 1 to 5 of order
    /// to 0. It is called on room entry and after a wrong answer; once the puzzle is cleared, the
    /// recorded order is left alone.
    /// </summary>
    public static void R2_OrderQuestSetImage()
    {
        if (!Globals.flags["R2_OrderQuestClear"])
        {
            for (int i = 1; i <= 5; i++)
            {
                count_button = 0;
                order[i] = 0;
            }
        }
    }

    /// <summary>
    /// Button 1 spins the wheel one way and button 2 the other. Each turn is recorded only when its
    /// animation finishes, so the count logged here is still the value from before this press.
    /// </summary>
    public static void R2_OrderQuestClick(int buttonNumber) {
        if (!Globals.flags["R2_OrderQuestClear"])
        {
            if (buttonNumber == 1)
            {
                Sound.PlaySE("Sound/kajiwokiru", 1, 1.0f);
                HelmLeft_Animation(1);
                
            }

            else if (buttonNumber == 2)
            {
                Sound.PlaySE("Sound/kajiwokiru", 1, 1.0f);
                HelmRight_Animation(2);
                
            }
            Debug.Log ("count_button " + count_button);
        }

    }

    /// <summary>
    /// The correct sequence is button 2, 2, 1, 1, 2, one per slot. For example, pressing 1 first
    /// puts 1 in order[1], so the check fails, the miss sound plays and all slots are cleared for
    /// another try. Fewer than five recorded turns leave zeros in order and always fail.
    /// </summary>
    public static void  R2_OrderQuestClearJudge()
    {

             
        if ( order[1] == 2 && order[2] == 2 && order[3] == 1 && order[4] == 1 && order[5] == 2)
        {

            // The flag is set first, so the refresh below shows quest3 and helm3 and close-up 6
            // opens with the ship still there.
            Globals.flags["R2_OrderQuestClear"] = true;
            GameScript.SetDetailModeArrow();
            detailLayout6.SetActive(true);
            detailLayout1.SetActive(false);
            detailLayout2.SetActive(false);
            detailLayout4.SetActive(false);
            detailLayout5.SetActive(false);
            ChangeImagesByFlag();
            Sound.PlaySE("Sound/door_down", 1, 1.0f);
            GameScript.StartEventMode(new string[]{"text 開いた！@ emily_odoroki"});
            // Sends an analytics event for the clear through the plugin.
            dornetroUnityPlugin2.sendGoogleAnalyticsEvent("director", "clear", "11");
        }
        else
        {
            Sound.PlaySE("Sound/miss", 1, 1.0f);
            R2_OrderQuestSetImage();
        }
    }

    /// <summary>
    /// Runs the angle of the close-up 5 wheel from 0 to 360 about z with linear easing under the
    /// key left, writing it on each step. On completion it stores buttonNumber in the next slot of
    /// order.
    /// </summary>
    public static void HelmLeft_Animation(int buttonNumber)
    {
        Easing.EasyStart("left",Easing.Type.Linear, 0.5f, 0, 360,(float result)=> {
            GO_detail5["room2detail5_helm"].transform.eulerAngles = new Vector3(0, 0, result);
        }, () =>
        {
            // The cap keeps count_button at 5 or less, so order[count_button] never goes past
            // index 5 of the six-slot array. A sixth or later turn still animates but is not
            // recorded.
            if (count_button >= 5) {
                return;
            }
            count_button += 1;
            order[count_button] = buttonNumber;
        });
    }

    /// <summary>
    /// Mirrors the left turn, running the angle from 0 to -360 under the key right, with the same
    /// five-turn cap on recording.
    /// </summary>
    public static void HelmRight_Animation(int buttonNumber)
    {
        Easing.EasyStart("right", Easing.Type.Linear, 0.5f, 0, -360, (float result) => {
            GO_detail5["room2detail5_helm"].transform.eulerAngles = new Vector3(0,0,result);
        }, () =>
        {
            if (count_button >= 5)
            {
                 return;
            }
            count_button += 1;
            order[count_button] = buttonNumber;
        });
    }

}
