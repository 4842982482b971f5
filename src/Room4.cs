/*
 * Room4 drives one room screen and its six detail views, and redraws their objects from global
 * progress flags. All members are static, so Initialize must run before OnChangeRoom or
 * ChangeImagesByFlag, which read the layouts and name-indexed dictionaries it fills. Click
 * handlers either open one detail layout while hiding the other five, or call an item method. An
 * item method checks Globals.selectedItem or the itemAll flag, updates Globals.flags, then calls
 * ChangeImagesByFlag. ChangeImagesByFlag moves each object in or out from the item13Use,
 * item1Use_Slime, item6Get, item7Use, item11Get and hintCoin5Get flags.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.LS;

/// <summary>
/// Every member is static, so the layouts, dictionaries and handlers are one shared copy however
/// many Room4 components exist.
/// </summary>
public class Room4 : MonoBehaviour {

  // --------------------------------------
  // オブジェクトのフィールド
  // --------------------------------------
  public static GameObject detailLayout1; // 詳細画面1
  public static GameObject detailLayout2; // 詳細画面2
  public static GameObject detailLayout3; // 詳細画面3
  public static GameObject detailLayout4; // 詳細画面4
  public static GameObject detailLayout5; // 詳細画面5
  public static GameObject detailLayout6; // 詳細画面6

  /// <summary>
  /// Initialize replaces this empty dictionary with the children of the Room4 layout keyed by name;
  /// any lookup before then throws KeyNotFoundException.
  /// </summary>
  public static System.Collections.Generic.Dictionary <string, GameObject> GO = new System.Collections.Generic.Dictionary<string, GameObject>();
  /// <summary>
  /// GO_detail1 to GO_detail6 index the children of detailLayout1 to detailLayout6 in the same
  /// numbering.
  /// </summary>
  public static System.Collections.Generic.Dictionary <string, GameObject> GO_detail1 = new System.Collections.Generic.Dictionary<string, GameObject>();
  public static System.Collections.Generic.Dictionary <string, GameObject> GO_detail2 = new System.Collections.Generic.Dictionary<string, GameObject>();
  public static System.Collections.Generic.Dictionary <string, GameObject> GO_detail3 = new System.Collections.Generic.Dictionary<string, GameObject>();
  public static System.Collections.Generic.Dictionary <string, GameObject> GO_detail4 = new System.Collections.Generic.Dictionary<string, GameObject>();
  public static System.Collections.Generic.Dictionary <string, GameObject> GO_detail5 = new System.Collections.Generic.Dictionary<string, GameObject>();
  public static System.Collections.Generic.Dictionary <string, GameObject> GO_detail6 = new System.Collections.Generic.Dictionary<string, GameObject>();


  // --------------------------------------
  // 初期化
  // --------------------------------------
  public static void Initialize() {
    // Each key must exist in Control.subLayouts, otherwise the indexer throws and the rest of
    // Initialize, including every click registration, is skipped.
    detailLayout1 = Control.subLayouts["Room4Detail1"];
    detailLayout2 = Control.subLayouts["Room4Detail2"];
    detailLayout3 = Control.subLayouts["Room4Detail3"];
    detailLayout4 = Control.subLayouts["Room4Detail4"];
    detailLayout5 = Control.subLayouts["Room4Detail5"];
    detailLayout6 = Control.subLayouts["Room4Detail6"];

    // Child names are looked up when each handler is registered, so a renamed child fails here at
    // startup rather than on a click.
    GO = GameObjectUtils.FindAllChildrenGameObject(Control.subLayouts["Room4"]);
    GO_detail1 = GameObjectUtils.FindAllChildrenGameObject(detailLayout1);
    GO_detail2 = GameObjectUtils.FindAllChildrenGameObject(detailLayout2);
    GO_detail3 = GameObjectUtils.FindAllChildrenGameObject(detailLayout3);
    GO_detail4 = GameObjectUtils.FindAllChildrenGameObject(detailLayout4);
    GO_detail5 = GameObjectUtils.FindAllChildrenGameObject(detailLayout5);
    GO_detail6 = GameObjectUtils.FindAllChildrenGameObject(detailLayout6);

    // ヒントコイン５　クリック
    ClickEvent.SetOnClickEvent (GO["hint_coin5"], () => {
        // UPCoin receives two callbacks: one grants the coin through HintCoin5Get, the other
        // activates the TitlePop layout; which one runs is decided inside HintPop.
        HintPop.UPCoin (HintPop.coinGet, () => {
          HintCoin5Get();
        }, () => {
          Control.subLayouts["TitlePop"].SetActive(true);
        });
    });


    // ドア
    for(var i=1; i<=2; i++){
      // The loop variable only builds the keys room4_door1 and room4_door2 at registration and is
      // never read inside the handler, so both doors open detail 1.
      ClickEvent.SetOnClickEvent (GO["room4_door"+i], () => {
          // Every detail-opening handler follows this order: switch the arrows to detail mode,
          // activate one layout, deactivate the other five, so only one detail view is ever
          // visible.
          GameScript.SetDetailModeArrow();
          detailLayout1.SetActive(true);
          detailLayout2.SetActive(false);
          detailLayout3.SetActive(false);
          detailLayout4.SetActive(false);
          detailLayout5.SetActive(false);
          detailLayout6.SetActive(false);
      });
    }
    // 詳細キーの鍵穴　鍵[13]
    ClickEvent.SetOnClickEvent (GO_detail1["room4detail1_key_hole"], () => {
        // Selecting key 13 and tapping this hole unlocks the door; OnClickDetail_Key1Use holds the
        // item check.
        OnClickDetail_Key1Use();
    });

    // 詳細ボート　ゲームスタート
    ClickEvent.SetOnClickEvent (GO_detail1["room4detail1_boat"], () => {
        // The boat is only on stage after item13Use and before item1Use_Slime, so this tap can
        // only happen in that window.
        OnClickDetail_BoatTap();
    });


    // 木樽　右
    ClickEvent.SetOnClickEvent (GO["room4_barrel_right"], () => {
        // The right barrel opens detail 2, which holds the match box.
        GameScript.SetDetailModeArrow();
        detailLayout2.SetActive(true);
        detailLayout1.SetActive(false);
        detailLayout3.SetActive(false);
        detailLayout4.SetActive(false);
        detailLayout5.SetActive(false);
        detailLayout6.SetActive(false);
    });

    // 詳細マッチ箱　マッチ箱[6]
    ClickEvent.SetOnClickEvent (GO_detail2["room4detail2_box_match"], () => {
        OnClickDetail_BoxMatchGet();
    });


    // 木樽　左
    ClickEvent.SetOnClickEvent (GO["room4_barrel_left"], () => {
        // The left barrel opens detail 3, whose ship picture leads on to detail 6.
        GameScript.SetDetailModeArrow();
        detailLayout3.SetActive(true);
        detailLayout1.SetActive(false);
        detailLayout2.SetActive(false);
        detailLayout4.SetActive(false);
        detailLayout5.SetActive(false);
        detailLayout6.SetActive(false);
    });

    // 詳細鍵穴　開く
    ClickEvent.SetOnClickEvent (GO_detail1["room4detail1_door_hole"], () => {
      // Once item 11 has been taken this tap does nothing, so detail 4 can no longer be reopened
      // from here.
      if(Globals.flags["item11Get"]){
        return;
      }
      GameScript.SetDetailModeArrow();
      detailLayout4.SetActive(true);
      detailLayout1.SetActive(false);
      detailLayout2.SetActive(false);
      detailLayout3.SetActive(false);
      detailLayout5.SetActive(false);
      detailLayout6.SetActive(false);
    });

    // 詳細鍵穴　ライター[7]
    ClickEvent.SetOnClickEvent (GO_detail4["room4detail4_hole1"], () => {
        // The lighter is used on this hole; OnClickDetail_FireUse checks that item 7 is selected.
        OnClickDetail_FireUse();
    });
    // 詳細ライト　押す
    ClickEvent.SetOnClickEvent (GO_detail4["room4detail4_light"], () => {
        // The light is only moved in after item 7 is used, and OnClickDetail_ButtonGoldGet further
        // requires item 8 to be selected.
        OnClickDetail_ButtonGoldGet();
    });

    // 絵台　りんご1
    ClickEvent.SetOnClickEvent (GO["room4_picture_fruit1"], () => {
        // The fruit picture opens detail 5; no handlers are registered on GO_detail5's children
        // here.
        GameScript.SetDetailModeArrow();
        detailLayout5.SetActive(true);
        detailLayout1.SetActive(false);
        detailLayout2.SetActive(false);
        detailLayout3.SetActive(false);
        detailLayout4.SetActive(false);
        detailLayout6.SetActive(false);
    });

    // 詳細絵　船の絵
    ClickEvent.SetOnClickEvent (GO_detail3["room4detail3_picture_ship"], () => {
        // Opening detail 6 from detail 3 deactivates detail 3 as well, following the one-visible
        // rule.
        GameScript.SetDetailModeArrow();
        detailLayout6.SetActive(true);
        detailLayout1.SetActive(false);
        detailLayout2.SetActive(false);
        detailLayout3.SetActive(false);
        detailLayout4.SetActive(false);
        detailLayout5.SetActive(false);
    });

    // 詳細ドア　引く
    ClickEvent.SetOnClickEvent (GO_detail1["room4detail1_door1"], () => {
      // StartEventMode takes a script string whose first word picks the event kind and whose text
      // ends at @, followed by an expression name.
      GameScript.StartEventMode( "text くっここも開かないわ…@ emily_naki" );
    });

    // 詳細絵　船のエンブレム
    ClickEvent.SetOnClickEvent (GO_detail6["room4detail6_picture_ship"], () => {
      // This only shows a line of text and changes no flags.
      GameScript.StartEventMode( "text Eagle　eye号？\nこれも船の名前かしら@ emily_hohoemi" );
    });








  }


  // --------------------------------------
  // 部屋が切り替わった時
  // --------------------------------------
  public static void OnChangeRoom() {
    // 詳細画面 非表示
    detailLayout1.SetActive(false);
    // All six detail layouts are hidden on entry, so a view left open in another room never
    // carries over.
    detailLayout2.SetActive(false);
    detailLayout3.SetActive(false);
    detailLayout4.SetActive(false);
    detailLayout5.SetActive(false);
    detailLayout6.SetActive(false);

    // The arrow mode is reset to the room view after the detail mode set by the handlers.
    GameScript.SetRoomLeftNoneModeArrow ();

    // Redrawing here lets flags changed elsewhere show up whenever the room is entered.
    ChangeImagesByFlag();
  }


  void Loop () {
  }




  // --------------------------------------
  // フラグによって画像変更
  // --------------------------------------
  public static void ChangeImagesByFlag(){

    // The coin is parked at outerOfStagePosition instead of being deactivated, so its handler
    // stays registered but cannot be reached once collected.
    if (!Globals.coinFlags["hintCoin5Get"]) {
      GO ["hint_coin5"].transform.localPosition = new Vector3 (290f, 150f, 0f);
    } else {
      GO ["hint_coin5"].transform.localPosition = outerOfStagePosition;
    }

    // door1 and door2 are swapped by item13Use alone, and the boat is always hidden while the key
    // is unused.
    if(!Globals.flags["item13Use"]){ // 鍵開けてなかったら
        GameScript.ObjectMoveIn(GO["room4_door1"]);
        GameScript.ObjectMoveOut(GO["room4_door2"]);
        GameScript.ObjectMoveOut(GO["room4_boat"]);
    }else{ // 鍵開けた
        GameScript.ObjectMoveOut(GO["room4_door1"]);
        GameScript.ObjectMoveIn(GO["room4_door2"]);
        // With item13Use true and item1Use_Slime false the boat moves in; when item1Use_Slime
        // becomes true it moves out again.
        if(!Globals.flags["item1Use_Slime"]){
          GameScript.ObjectMoveIn(GO["room4_boat"]);
        }else{
          GameScript.ObjectMoveOut(GO["room4_boat"]);
        }
    }
    // マッチ箱　マッチ箱[6]
    if(!Globals.flags["item6Get"]){// 取っていなかったら
      // The match box in the room view mirrors the same item6Get flag as the one in detail 2.
      GameScript.ObjectMoveIn( GO["room4_box_match"] );
    }else{ // 取っていたら
      GameScript.ObjectMoveOut( GO["room4_box_match"] );
    }


    // 詳細
    if(!Globals.flags["item13Use"]){ // 鍵開けなかったら
        // The detail views repeat the room's key state: key hole and door hole disappear and door1
        // swaps to door2 in details 1, 2 and 3.
        GameScript.ObjectMoveIn(GO_detail1["room4detail1_key_hole"]);
        GameScript.ObjectMoveIn(GO_detail1["room4detail1_door_hole"]);
        GameScript.ObjectMoveOut(GO_detail1["room4detail1_boat"]);
        GameScript.ObjectMoveIn(GO_detail1["room4detail1_door1"]);
        GameScript.ObjectMoveOut(GO_detail1["room4detail1_door2"]);

        GameScript.ObjectMoveIn(GO_detail2["room4detail2_door1"]);
        GameScript.ObjectMoveOut(GO_detail2["room4detail2_door2"]);
        GameScript.ObjectMoveIn(GO_detail3["room4detail3_door1"]);
        GameScript.ObjectMoveOut(GO_detail3["room4detail3_door2"]);
    }else{ // 鍵開けた
        GameScript.ObjectMoveOut(GO_detail1["room4detail1_key_hole"]);
        GameScript.ObjectMoveOut(GO_detail1["room4detail1_door_hole"]);
        // This boat in detail 1 uses the same item1Use_Slime rule as the room view.
        if(!Globals.flags["item1Use_Slime"]){
          GameScript.ObjectMoveIn(GO_detail1["room4detail1_boat"]);
        }else{
          GameScript.ObjectMoveOut(GO_detail1["room4detail1_boat"]);
        }
        GameScript.ObjectMoveOut(GO_detail1["room4detail1_door1"]);
        GameScript.ObjectMoveIn(GO_detail1["room4detail1_door2"]);

        GameScript.ObjectMoveOut(GO_detail2["room4detail2_door1"]);
        GameScript.ObjectMoveIn(GO_detail2["room4detail2_door2"]);
        GameScript.ObjectMoveOut(GO_detail3["room4detail3_door1"]);
        GameScript.ObjectMoveIn(GO_detail3["room4detail3_door2"]);
    }


    // 詳細マッチ箱　マッチ箱[6]
    if(!Globals.flags["item6Get"]){ // 取ってなかったら
        GameScript.ObjectMoveIn(GO_detail2["room4detail2_box_match"]);
    }else{ // 取ってたら
        GameScript.ObjectMoveOut(GO_detail2["room4detail2_box_match"]);
    }
    // 詳細鍵穴　ライター[7]
    if(!Globals.flags["item7Use"]){ // ライター使ってなかったら
        // Before the lighter is used only hole1 is shown; afterwards hole2 and the match appear
        // instead.
        GameScript.ObjectMoveIn(GO_detail4["room4detail4_hole1"]);
        GameScript.ObjectMoveOut(GO_detail4["room4detail4_hole2"]);
        GameScript.ObjectMoveOut(GO_detail4["room4detail4_match"]);
        GameScript.ObjectMoveOut(GO_detail4["room4detail4_light"]);
    }else{ // 使っていたら
        GameScript.ObjectMoveOut(GO_detail4["room4detail4_hole1"]);
        GameScript.ObjectMoveIn(GO_detail4["room4detail4_hole2"]);
        GameScript.ObjectMoveIn(GO_detail4["room4detail4_match"]);
        // The light is visible only between item7Use and item11Get; for example, item7Use true and
        // item11Get false shows it.
        if(!Globals.flags["item11Get"]){
            GameScript.ObjectMoveIn(GO_detail4["room4detail4_light"]);
        }else{
            GameScript.ObjectMoveOut(GO_detail4["room4detail4_light"]);
        }
    }
  }



  // --------------------------------------
  // ヒントコイン５: ゲット
  // --------------------------------------
  public static void HintCoin5Get(){
    // The flag is set before the count is raised, and ChangeImagesByFlag then moves the coin off
    // stage so it cannot be collected twice.
    Globals.coinFlags["hintCoin5Get"] = true;
    Globals.coinCount["hintCoin"]++;

    // The ItemGet popup's child named item gets its sprite swapped before the popup is activated.
    ImageUtils.ChangeSprite( Control.subLayouts["ItemGet"].transform.Find("item"),"item_get_100" );
    Control.subLayouts["ItemGet"].SetActive(true);

    // SE(硬貨ゲット音)
    Sound.PlaySE( "Sound/hintcoin", 1, 1 );

    GameScript.StartEventMode( "textonly ヒントコインを入手しました@" );

    // The redraw runs last, after the flag is already set.
    ChangeImagesByFlag();
  }



  // --------------------------------------
  // 詳細マッチ箱 : マッチ箱[6]を取る
  // --------------------------------------
  public static void OnClickDetail_BoxMatchGet(){
    // itemAll is treated as a full inventory: nothing is granted and only a notice is shown.
    if(!Globals.flags["itemAll"]){
      // The flag is set after GetItem and before the redraw, so ChangeImagesByFlag removes the
      // match box from both views.
      GameScript.GetItem(6);
      Globals.flags["item6Get"] = true;
      ChangeImagesByFlag();
      ImageUtils.ChangeSprite( Control.subLayouts["ItemGet"].transform.Find("item"),"item_get_6" );
      Control.subLayouts["ItemGet"].SetActive(true);
      // SE(アイテムゲット音)
      Sound.PlaySE( "Sound/item_get", 1, 1 );
      GameScript.StartEventMode( "text これだけじゃ使えないけど…\n一応持っていこう@ emily_komari", "changeimagesbyflag()" );
    }else{
      GameScript.StartEventMode( "textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@" );
    }
  }

  // --------------------------------------
  // 詳細鍵穴 : ライター[7]を使う
  // --------------------------------------
  public static void OnClickDetail_FireUse(){
    // Only selected item 7 works; it is removed, and item7Use reveals hole2, the match and the
    // light in detail 4.
    if(Globals.selectedItem == 7){
      GameScript.LostItem(7);
      Globals.flags["item7Use"] = true;
      ChangeImagesByFlag();

      // SE(火をつける音)
      Sound.PlaySE( "Sound/lighting_match", 1, 1 );
      GameScript.StartEventMode( "text 少し見やすくなったわ@ emily_hohoemi" );

      // 「【ディレクター】ステージ３クリア」
      dornetroUnityPlugin2.sendGoogleAnalyticsEvent("director","clear","3");

    }else{
      GameScript.StartEventMode( "text 暗くて見えないわ…@ emily_komari" );
    }
  }

  // --------------------------------------
  // 詳細ライト : ボタンゴールド[11]を取る
  // --------------------------------------
  public static void OnClickDetail_ButtonGoldGet(){
    // Two gates apply in order: item 8 must be selected, then the inventory must not be full; for
    // example, item 8 selected with itemAll false grants item 11.
    if(Globals.selectedItem == 8){
      if(!Globals.flags["itemAll"]){
        GameScript.GetItem(11);
        // item11Get hides the light and also makes the door-hole handler in detail 1 ignore taps.
        Globals.flags["item11Get"] = true;
        ChangeImagesByFlag();
        ImageUtils.ChangeSprite( Control.subLayouts["ItemGet"].transform.Find("item"),"item_get_11" );
        Control.subLayouts["ItemGet"].SetActive(true);
        // SE(アイテムゲット音)
        Sound.PlaySE( "Sound/item_get", 1, 1 );
        GameScript.StartEventMode( "text 取れたわ@ emily_warai", "changeimagesbyflag()" );
      }else{
        GameScript.StartEventMode( "textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@" );
      }
    }else{
      GameScript.StartEventMode( "text 何か光っているけど\n手が届かないわね@ emily_komari" );
    }
  }

  // --------------------------------------
  // ボートの鍵穴 : 鍵[13]を使う
  // --------------------------------------
  public static void OnClickDetail_Key1Use(){
    // Only selected item 13 unlocks; it is removed, and item13Use swaps the doors and brings in
    // the boat in the room and details 1 to 3.
    if(Globals.selectedItem == 13){
      GameScript.LostItem(13);
      Globals.flags["item13Use"] = true;
      ChangeImagesByFlag();

      // SE(鍵開けた音)
      Sound.PlaySE( "Sound/key_open", 1, 1 );
      GameScript.StartEventMode( "text ここね！@ emily_ikari" );

    }else{
       GameScript.StartEventMode( "text くっここも開かないわ…@ emily_naki" );
    }
  }

  // --------------------------------------
  // 詳細ボート : ゲームスタート
  // --------------------------------------
  public static void OnClickDetail_BoatTap(){
      // No precondition is checked here; the tap is reachable only while the boat is moved in, and
      // room1Off is cleared on every tap.
      Globals.flags["boatTap"] = true;
      Globals.flags["room1Off"] = false;
      ChangeImagesByFlag();
      // seOff1 lets the discovery sound play on the first tap only, while the text is shown every
      // time.
      if(!Globals.flags["seOff1"]){
        // SE(発見音)
        Sound.PlaySE( "Sound/discovery", 1, 1 );
        Globals.flags["seOff1"] = true;
      }
      GameScript.StartEventMode( "text 救命ボートだわ！！\n早く皆のところに行かなきゃ！@ emily_warai" );
  }

}
