/*
 * Runs room 6 of the game, made of a main view and five detail views that open on click.
 * Initialize fills the name-keyed object dictionaries and attaches the click handlers, so it must
 * run before anything else here touches them. Each handler sets a Globals flag or item, then calls
 * ChangeImagesByFlag, which rebuilds every visible object in the room from those flags alone. A
 * four-panel puzzle keeps its state in the static panel array; OnChangeRoom and wrong answers
 * reset it, and a correct answer sets R6_LoopQuestClear and opens the stone view.
 */
using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.LS;

public class Room6 : MonoBehaviour
{
    /// <summary>
    /// Detail views filled in by Initialize; every handler that opens one activates it and
    /// deactivates the other four, and OnChangeRoom hides all five.
    /// </summary>
    public static GameObject detailLayout1;
    public static GameObject detailLayout2;
    public static GameObject detailLayout3;
    public static GameObject detailLayout4;
    public static GameObject detailLayout5;

    /// <summary>
    /// Replaced in Initialize by the child objects of each layout, keyed by name; indexing a name
    /// that is not a child throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<string, GameObject> GO = new Dictionary<string, GameObject>();
    public static Dictionary<string, GameObject> GO_detail1 = new Dictionary<string, GameObject>();
    public static Dictionary<string, GameObject> GO_detail2 = new Dictionary<string, GameObject>();
    public static Dictionary<string, GameObject> GO_detail3 = new Dictionary<string, GameObject>();
    public static Dictionary<string, GameObject> GO_detail4 = new Dictionary<string, GameObject>();
    public static Dictionary<string, GameObject> GO_detail5 = new Dictionary<string, GameObject>();

    /// <summary>
    /// Puzzle state for panels 1 to 4 (index 0 is never used here): 0 means no segment lit, 1 to 4
    /// name the lit segment, and each click advances 0→1→2→3→4→0.
    /// </summary>
    public static int[] panel = new int[5];

    // Use this for initialization
    public static void Initialize()
    {

        // Each key must exist in Control.subLayouts, or the indexer throws before any handler is
        // attached.
        detailLayout1 = Control.subLayouts["Room6Detail1"];
        detailLayout2 = Control.subLayouts["Room6Detail2"];
        detailLayout3 = Control.subLayouts["Room6Detail3"];
        detailLayout4 = Control.subLayouts["Room6Detail4"];
        detailLayout5 = Control.subLayouts["Room6Detail5"];

        GO = GameObjectUtils.FindAllChildrenGameObject(Control.subLayouts["Room6"]);
        GO_detail1 = GameObjectUtils.FindAllChildrenGameObject(detailLayout1);
        GO_detail2 = GameObjectUtils.FindAllChildrenGameObject(detailLayout2);
        GO_detail3 = GameObjectUtils.FindAllChildrenGameObject(detailLayout3);
        GO_detail4 = GameObjectUtils.FindAllChildrenGameObject(detailLayout4);
        GO_detail5 = GameObjectUtils.FindAllChildrenGameObject(detailLayout5);

        // The first callback grants the coin and the second opens TitlePop; HintPop.UPCoin decides
        // which one runs.
        ClickEvent.SetOnClickEvent(GO["hint_coin7"], delegate(){
            HintPop.UPCoin(HintPop.coinGet, delegate(){
                HintCoin7Get();
            }, delegate(){
                Control.subLayouts["TitlePop"].SetActive(true);
            });
        },UIButtonMessage.Trigger.OnClick);

        ClickEvent.SetOnClickEvent(GO["room6_picture1"], delegate()
        {
            // Every handler that opens a detail view sets the detail arrow mode first, then shows
            // exactly one layout.
            GameScript.SetDetailModeArrow();
            detailLayout1.SetActive(true);
            detailLayout2.SetActive(false);
            detailLayout3.SetActive(false);
            detailLayout4.SetActive(false);
            detailLayout5.SetActive(false);
        }, UIButtonMessage.Trigger.OnClick);

        //detail room6_rack_door1
        ClickEvent.SetOnClickEvent(GO_detail1["room6detail1_rack_door1"], delegate()
        {
            // Opening the rack door needs item 17 selected; see OnClickDetail_Key2Use.
            OnClickDetail_Key2Use();
        }, UIButtonMessage.Trigger.OnClick);

        //detail room6_magnet
        ClickEvent.SetOnClickEvent(GO_detail1["room6detail1_magnet"], delegate()
        {
            OnClickDetail_MagnetGet();
        }, UIButtonMessage.Trigger.OnClick);

        //detail room6_rod
        ClickEvent.SetOnClickEvent(GO_detail1["room6detail1_rod"], delegate()
        {
            OnClickDetail_RotGet();
        }, UIButtonMessage.Trigger.OnClick);

        //room6_bed_front
        ClickEvent.SetOnClickEvent(GO["room6_bed_front"], delegate()
        {
            GameScript.SetDetailModeArrow();
            detailLayout2.SetActive(true);
            detailLayout1.SetActive(false);
            detailLayout3.SetActive(false);
            detailLayout4.SetActive(false);
            detailLayout5.SetActive(false);
        }, UIButtonMessage.Trigger.OnClick);

        //detail room6_bed_front room6_bed_sheet1
        ClickEvent.SetOnClickEvent(GO_detail2["room6detail2_bed_sheet1"], delegate()
        {
            OnClickDetail_SheetMove();
        }, UIButtonMessage.Trigger.OnClick);

        //detail room6_bed_front room6_bed_book
        ClickEvent.SetOnClickEvent(GO_detail2["room6detail2_bed_book"], delegate()
        {
            GameScript.SetDetailModeArrow();
            detailLayout3.SetActive(true);
            detailLayout1.SetActive(false);
            detailLayout2.SetActive(false);
            detailLayout4.SetActive(false);
            detailLayout5.SetActive(false);
        }, UIButtonMessage.Trigger.OnClick);

        //detail room6_bed_front room6_bed_quest1
        ClickEvent.SetOnClickEvent(GO_detail2["room6detail2_bed_quest1"], delegate()
        {
            GameScript.SetDetailModeArrow();
            detailLayout4.SetActive(true);
            detailLayout1.SetActive(false);
            detailLayout2.SetActive(false);
            detailLayout3.SetActive(false);
            detailLayout5.SetActive(false);
        }, UIButtonMessage.Trigger.OnClick);

        //detail room6_bed_front room6_bed_quest1 button1-4
        for (int i = 1; i <= 4; i++)
        {
            // The copy is needed because a for-loop variable is shared by all iterations;
            // capturing i directly would make every button call R6_LoopQuestClickPanel(5), and
            // panel[5] is outside the five-element array.
            int i_copy = i;
            ClickEvent.SetOnClickEvent(GO_detail4["button" + i_copy], delegate()
            {
                // Clicks after the puzzle is solved are ignored, so the panels stay showing the
                // solution.
                if (!Globals.flags["R6_LoopQuestClear"])
                {
                    R6_LoopQuestClickPanel(i_copy);
                }
            }, UIButtonMessage.Trigger.OnClick);
        }

        //detail room6_bed_front room6_bed_quest1 button_ok
        ClickEvent.SetOnClickEvent(GO_detail4["room6detail4_button_ok"], delegate()
        {
            // Judging runs only before the clear, so a solved puzzle cannot be judged again and
            // reopen the stone view.
            if (!Globals.flags["R6_LoopQuestClear"])
            {
                R6_LoopQuestClearJudge();
            }
        }, UIButtonMessage.Trigger.OnClick);

        //detail room6_bed_front room6_bed_quest2
        ClickEvent.SetOnClickEvent(GO_detail2["room6detail2_bed_quest2"], delegate()
        {
            GameScript.SetDetailModeArrow();
            detailLayout5.SetActive(true);
            detailLayout1.SetActive(false);
            detailLayout2.SetActive(false);
            detailLayout3.SetActive(false);
            detailLayout4.SetActive(false);
        }, UIButtonMessage.Trigger.OnClick);

        //detail room6_stone
        ClickEvent.SetOnClickEvent(GO_detail5["room6detail5_stone"], delegate()
        {
            OnClickDetail_StoneGet();
        }, UIButtonMessage.Trigger.OnClick);


        //detail room6_bed_book
        ClickEvent.SetOnClickEvent(GO_detail3["room6detail3_book"], delegate()
         {
             GameScript.StartEventMode(new string[] {
				    "text 「ウェールズ・メリー号の冒険」\n…船の冒険は本の中だけで充分よ…@ emily_komari"
				});
         }, UIButtonMessage.Trigger.OnClick);

    }

    // 部屋移動した時の処理
    public static void OnChangeRoom()
    {
        // Leaving the detail views closed means every visit starts on the main room view.
        detailLayout1.SetActive(false);
        detailLayout2.SetActive(false);
        detailLayout3.SetActive(false);
        detailLayout4.SetActive(false);
        detailLayout5.SetActive(false);

        // An unsolved puzzle loses any partial input on each room change; a solved one is set back
        // to its answer.
        R6_LoopQuestResetPanel();

        GameScript.SetRoomLeftNoneModeArrow();
        ChangeImagesByFlag();
    }

    void Loop()
    {
    }

    /// <summary>
    /// Depends only on the flags, so calling it again changes nothing; each group moves exactly one
    /// state object in and the rest out. Rack example: item17Use false shows rack1; item17Use true
    /// with item18Get false shows rack2; both true shows rack3.
    /// </summary>
    public static void ChangeImagesByFlag()
    {//フラグによって画像を変える
        //room6 hint_coin7
        if (Globals.coinFlags["hintCoin7Get"] == false)
        {
            // An uncollected coin is placed at a fixed spot in the room; a collected one is moved
            // to outerOfStagePosition, out of view.
            GO["hint_coin7"].transform.localPosition = new Vector3(-305, 180, 0);
        }
        else
        {
            GO["hint_coin7"].transform.localPosition = outerOfStagePosition;
        }

        //room6 rack
        if (Globals.flags["item17Use"] == false)
        {
            GameScript.ObjectMoveIn(GO["room6_rack1"]);
            GameScript.ObjectMoveOut(GO["room6_rack2"]);
            GameScript.ObjectMoveOut(GO["room6_rack3"]);
        }
        else
        {
            GameScript.ObjectMoveOut(GO["room6_rack1"]);
            if (Globals.flags["item18Get"] == false)
            {
                GameScript.ObjectMoveIn(GO["room6_rack2"]);
                GameScript.ObjectMoveOut(GO["room6_rack3"]);
            }
            else
            {
                GameScript.ObjectMoveOut(GO["room6_rack2"]);
                GameScript.ObjectMoveIn(GO["room6_rack3"]);
            }
        }

        //room6 detail1
        if (Globals.flags["item30Get"] == false)
        {
            GameScript.ObjectMoveIn(GO["room6_rod"]);
        }
        else
        {
            GameScript.ObjectMoveOut(GO["room6_rod"]);
        }

        //room6_bed_front
        if (Globals.flags["sheetMove"] == false)
        {
            GameScript.ObjectMoveIn(GO["room6_bed_sheet1"]);
            GameScript.ObjectMoveOut(GO["room6_bed_sheet2"]);
        }
        else
        {
            GameScript.ObjectMoveOut(GO["room6_bed_sheet1"]);
            GameScript.ObjectMoveIn(GO["room6_bed_sheet2"]);
        }

        //detail room6 loop quest
        if (!Globals.flags["R6_LoopQuestClear"])
        {
            GameScript.ObjectMoveIn(GO["room6_bed_quest1"]);
            GameScript.ObjectMoveOut(GO["room6_bed_quest2"]);
            GameScript.ObjectMoveOut(GO["room6_bed_quest3"]);
        }
        else
        {
            GameScript.ObjectMoveOut(GO["room6_bed_quest1"]);
            if (!Globals.flags["item15Get"])
            {
                GameScript.ObjectMoveIn(GO["room6_bed_quest2"]);
                GameScript.ObjectMoveOut(GO["room6_bed_quest3"]);
            }
            else
            {
                GameScript.ObjectMoveOut(GO["room6_bed_quest2"]);
                GameScript.ObjectMoveIn(GO["room6_bed_quest3"]);
            }
        }

        //detail1 room6_rack
        if (Globals.flags["item17Use"] == false)
        {
            GameScript.ObjectMoveIn(GO_detail1["room6detail1_rack_door1"]);
            GameScript.ObjectMoveOut(GO_detail1["room6detail1_rack_door2"]);
            GameScript.ObjectMoveOut(GO_detail1["room6detail1_magnet"]);
        }
        else
        {
            GameScript.ObjectMoveOut(GO_detail1["room6detail1_rack_door1"]);
            GameScript.ObjectMoveIn(GO_detail1["room6detail1_rack_door2"]);
            if (Globals.flags["item18Get"] == false)
            {
                GameScript.ObjectMoveIn(GO_detail1["room6detail1_magnet"]);
            }
            else
            {
                GameScript.ObjectMoveOut(GO_detail1["room6detail1_magnet"]);
            }
        }

        if (Globals.flags["item30Get"] == false)
        {
            GameScript.ObjectMoveIn(GO_detail1["room6detail1_rod"]);
        }
        else
        {
            GameScript.ObjectMoveOut(GO_detail1["room6detail1_rod"]);
        }

        //detail room6_bed_front
        if (Globals.flags["sheetMove"] == false)
        {
            GameScript.ObjectMoveIn(GO_detail2["room6detail2_bed_sheet1"]);
            GameScript.ObjectMoveOut(GO_detail2["room6detail2_bed_sheet2"]);
        }
        else
        {
            GameScript.ObjectMoveOut(GO_detail2["room6detail2_bed_sheet1"]);
            GameScript.ObjectMoveIn(GO_detail2["room6detail2_bed_sheet2"]);
        }

        //detail room6 loop quest
        if (!Globals.flags["R6_LoopQuestClear"])
        {
            GameScript.ObjectMoveIn(GO_detail2["room6detail2_bed_quest1"]);
            GameScript.ObjectMoveOut(GO_detail2["room6detail2_bed_quest2"]);
            GameScript.ObjectMoveOut(GO_detail2["room6detail2_bed_quest3"]);
        }
        else
        {
            GameScript.ObjectMoveOut(GO_detail2["room6detail2_bed_quest1"]);
            if (!Globals.flags["item15Get"])
            {
                GameScript.ObjectMoveIn(GO_detail2["room6detail2_bed_quest2"]);
                GameScript.ObjectMoveOut(GO_detail2["room6detail2_bed_quest3"]);
            }
            else
            {
                GameScript.ObjectMoveOut(GO_detail2["room6detail2_bed_quest2"]);
                GameScript.ObjectMoveIn(GO_detail2["room6detail2_bed_quest3"]);
            }
        }

        //detail5 room6 stone
        if (!Globals.flags["item15Get"])
        {
            GameScript.ObjectMoveIn(GO_detail5["room6detail5_stone"]);
        }
        else
        {
            GameScript.ObjectMoveOut(GO_detail5["room6detail5_stone"]);
        }
    }

    public static void HintCoin7Get()
    {// hint_coin7のコインを入手
        // The flag is set before the refresh at the end, so that refresh moves the coin out of
        // view.
        Globals.coinFlags["hintCoin7Get"] = true;
        Globals.coinCount["hintCoin"] += 1;
        // The shared ItemGet popup is reused, with its sprite changed to the coin image before it
        // is shown.
        ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_100");
        Control.subLayouts["ItemGet"].SetActive(true);
        Sound.PlaySE("Sound/hintcoin", 1, 1f);

        GameScript.StartEventMode(new string[] {
				"textonly ヒントコインを入手しました@"
		});

        ChangeImagesByFlag();
    }

    /// <summary>
    /// Setting sheetMove and refreshing swaps sheet1 for sheet2 in both the main view and detail
    /// view 2; an analytics event with label "6" is then sent.
    /// </summary>
    public static void OnClickDetail_SheetMove()
    {
        Globals.flags["sheetMove"] = true;
        ChangeImagesByFlag();
        Sound.PlaySE("Sound/nuno_open", 1, 1f);
        dornetroUnityPlugin2.sendGoogleAnalyticsEvent("director", "clear", "6");
    }

    /// <summary>
    /// When the itemAll flag is set, nothing is given and only the full-inventory message appears.
    /// Otherwise item 15 is added, its flag is set, the views are refreshed, and the ItemGet popup
    /// shows the stone.
    /// </summary>
    public static void OnClickDetail_StoneGet()
    { // 石 取得
        if (!Globals.flags["itemAll"])
        {
            GameScript.GetItem(15);
            Globals.flags["item15Get"] = true;
            ChangeImagesByFlag();
            ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_15");
            Control.subLayouts["ItemGet"].SetActive(true);
            Sound.PlaySE("Sound/item_get", 1, 1f);
            // The script's last entry names changeimagesbyflag(), which is handed to the event
            // runner in addition to the direct call above.
            GameScript.StartEventMode(new string[] {
			        "text この石、穴が開いているわね@ emily_komari",
                    "changeimagesbyflag()" // changeimages
			});
        }
        else
        {
            GameScript.StartEventMode(new string[] {
                "textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@"
            });
        }
    }

    public static void OnClickDetail_Key2Use()
    {
        // Only item 17 as the selected item works; any other selection gets the locked message,
        // and no flag changes.
        if (Globals.selectedItem == 17)
        {
            // The key is removed from the inventory before item17Use is set, so the refresh shows
            // the open door and the magnet.
            GameScript.LostItem(17);
            Globals.flags["item17Use"] = true;
            ChangeImagesByFlag();
            Sound.PlaySE("Sound/key_open", 1, 1f);
            GameScript.StartEventMode(new string[] {
                    "text 開いたわ！@ emily_warai"
            });
        }
        else
        {
            GameScript.StartEventMode(new string[] {
                    "text 鍵がかかってるわ…@ emily_komari"
            });
        }
    }

    /// <summary>
    /// Same flow as the stone pickup with item 18; a successful pickup also sends an analytics
    /// event with label "8".
    /// </summary>
    public static void OnClickDetail_MagnetGet()
    { // 磁石 取得
        if (!Globals.flags["itemAll"])
        {
            GameScript.GetItem(18);
            Globals.flags["item18Get"] = true;
            ChangeImagesByFlag();
            ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_18");
            Control.subLayouts["ItemGet"].SetActive(true);
            Sound.PlaySE("Sound/item_get", 1, 1f);
            GameScript.StartEventMode(new string[] {
			        "text 磁石か、どうにか使えないかしら@ emily_komari",
                    "changeimagesbyflag()" // changeimages
			});
            dornetroUnityPlugin2.sendGoogleAnalyticsEvent("director", "clear", "8");
        }
        else
        {
            GameScript.StartEventMode(new string[] {
                "textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@"
            });
        }
    }

    /// <summary>
    /// Same flow as the stone pickup with item 30, and no analytics event is sent.
    /// </summary>
    public static void OnClickDetail_RotGet()
    { // 釣竿 取得
        if (!Globals.flags["itemAll"])
        {
            GameScript.GetItem(30);
            Globals.flags["item30Get"] = true;
            ChangeImagesByFlag();
            ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_30");
            Control.subLayouts["ItemGet"].SetActive(true);
            Sound.PlaySE("Sound/item_get", 1, 1f);
            GameScript.StartEventMode(new string[] {
			        "text この釣竿、釣り針が付いてないわ…@ emily_komari",
                    "changeimagesbyflag()" // changeimages
			});
        }
        else
        {
            GameScript.StartEventMode(new string[] {
                "textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@"
            });
        }
    }

    /// <summary>
    /// Unsolved: all four panels go back to 0. Solved: the panels are set to the answer 3, 2, 1, 3
    /// so the detail view keeps showing it. Then all four are repainted.
    /// </summary>
    public static void R6_LoopQuestResetPanel()
    {
        if (Globals.flags["R6_LoopQuestClear"] == false)
        {
            panel[1] = 0;
            panel[2] = 0;
            panel[3] = 0;
            panel[4] = 0;
            
        }
        else
        { // detail 演出など特殊例外
            panel[1] = 3;
            panel[2] = 2;
            panel[3] = 1;
            panel[4] = 3;
            
        }

        for (int i = 1; i <= 4; i++)
        {
            R6_LoopQuestSetPanelImage(i);
        }
    }

    /// <summary>
    /// panelNumber is expected to be 1 to 4. Example: panel[2] at 4 is raised to 5, which is above
    /// 4, so it wraps to 0 and row 2 is repainted with every segment unlit.
    /// </summary>
    public static void R6_LoopQuestClickPanel(int panelNumber)
    {
        if (Globals.flags["R6_LoopQuestClear"] == false)
        {
            panel[panelNumber]++;
            if (panel[panelNumber] > 4)
            {
                panel[panelNumber] = 0;
            }
            Sound.PlaySE("Sound/button_tap", 1, 1f);
            R6_LoopQuestSetPanelImage(panelNumber);
        }
        else
        {
            //なにもしない
        }
    }

    /// <summary>
    /// Sprite names are built from the panel number and segment index. Example: panel 2 in state 3
    /// sets object "panel23" to "room6detail4_panel232", the lit sprite. State 0 sets "panel21"
    /// through "panel24" to their "…1" unlit sprites. Only state 0 turns segments off, so after
    /// clicking up from 0 to 3, segments 1 to 3 of that row all stay lit.
    /// </summary>
    public static void R6_LoopQuestSetPanelImage(int panelNumber)
    {
        if (panel[panelNumber] == 0)
        { // タブが押されていなかったら全て消灯
            for (int i = 1; i <= 4; i++)
            {
                ImageUtils.ChangeSprite(GO_detail4["panel" + panelNumber + i], "room6detail4_panel" + panelNumber + i + "1");
            }
        }
        else
        {
            ImageUtils.ChangeSprite(GO_detail4["panel" + panelNumber + panel[panelNumber]], "room6detail4_panel" + panelNumber + panel[panelNumber] + "2");
        }
        Debug.Log("panel " + panelNumber + " " + panel[panelNumber]);
    }

    public static void R6_LoopQuestClearJudge()
    {
        // Only the exact combination 3, 2, 1, 3 on panels 1 to 4 counts as correct.
        if (panel[1] == 3 && panel[2] == 2 && panel[3] == 1 && panel[4] == 3)
        { //正解していたら
            // After the flag is set, the stone view opens directly and the refresh swaps the quest
            // object and shows the stone. An analytics event with label "7" is sent afterwards.
            Globals.flags["R6_LoopQuestClear"] = true;
            GameScript.SetDetailModeArrow();
            detailLayout5.SetActive(true);
            detailLayout1.SetActive(false);
            detailLayout2.SetActive(false);
            detailLayout3.SetActive(false);
            detailLayout4.SetActive(false);
            ChangeImagesByFlag();
            Sound.PlaySE("Sound/answer", 1, 1f);
            GameScript.StartEventMode(new string[]{
                            "text よし！正解ね！@ emily_ikari"
                    });
            dornetroUnityPlugin2.sendGoogleAnalyticsEvent("director", "clear", "7");
        }
        else
        {
            // A wrong answer resets all four panels to 0 (the flag is still false), so the whole
            // combination has to be entered again.
            R6_LoopQuestResetPanel();
        }
    }

}
