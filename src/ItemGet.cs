/*
 * Runs the item-get window. Initialize caches the children of the "ItemGet" sub-layout in GO and
 * wires two buttons. The close button starts event mode with a bare "text" command and hides the
 * window. The item button reads the item id in the bag slot GameScript.selectItemNum and starts
 * event mode with a line for that item. Four pairs combine when the other item of the pair is
 * Globals.selectedItem: 5 with 6, 8 with 15, 18 with 30, and 21 with 22.
 */
using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.LS;

public class ItemGet {

	//オブジェクト格納用
	public static Dictionary<string, GameObject> GO = new Dictionary<string, GameObject>();

	//初期化処理
	public static void Initialize(){

		//検索したオブジェクトを全て格納
		GO = GameObjectUtils.FindAllChildrenGameObject(Control.subLayouts["ItemGet"]);

		//アイテムを取得ウィンドウを閉じるボタン
		ClickEvent.SetOnClickEvent(
			GO["item_get_batsu"],
			() => {
				// Event mode starts before the window is hidden.
				GameScript.StartEventMode("text");
				Control.subLayouts["ItemGet"].SetActive(false);
			},
			UIButtonMessage.Trigger.OnClick
			);

		//アイテムを取得ウィンドウ内のアイテムボタン
		ClickEvent.SetOnClickEvent(
			GO["item"],
			() => {
				// The id comes from the bag slot at selectItemNum, not from selectedItem. An id
				// outside 1 to 30 matches no case, so the click does nothing.
				switch(Globals.itemBag[GameScript.selectItemNum]){
				case 1:
					GameScript.StartEventMode("text 必ず皆を助けましょう！@ slime_sailor");
					break;
				case 2:
					GameScript.StartEventMode("text リボンつきの鍵だわ@ emily_ikari");
					break;
				case 3:
					GameScript.StartEventMode("text どこに使うのかしら@ emily_komari");
					break;
				case 4:
					GameScript.StartEventMode("text 釘抜きです@ emily_hohoemi");
					break;
				case 5:
					// Checking the combining partner: with 5 shown and 6 selected, both are
					// removed and 7 is added. Without the partner only a plain line is shown, and
					// the bag does not change.
					if(Globals.selectedItem == 6){
						GameScript.LostItem(5);
						GameScript.LostItem(6);
						GameScript.GetItem(7);
						// Swaps the window's item image to the combined item so it no longer shows
						// the consumed one.
						ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_7");
						Sound.PlaySE("Sound/item_get",1,1);
						GameScript.StartEventMode("text これで使えるようになったわ@ emily_hohoemi");
					}else{
						GameScript.StartEventMode("text マッチ棒ね、これだけじゃ使えないわ…@ emily_komari");
					}
					break;
				case 6:
					// Mirrors case 5, so the combination works whichever of the two is shown and
					// whichever is selected.
					if(Globals.selectedItem == 5){
						GameScript.LostItem(5);
						GameScript.LostItem(6);
						GameScript.GetItem(7);
						ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_7");
						Sound.PlaySE("Sound/item_get",1,1);
						GameScript.StartEventMode("text これで使えるようになったわ@ emily_hohoemi");
					}else{
						GameScript.StartEventMode("text マッチ箱ね、これだけじゃ使えないわ…@ emily_komari");
					}
					break;
				case 7:
					GameScript.StartEventMode("text 暗いところも照らせるわ@ emily_hohoemi");
					break;
				case 8:
					// 8 with 15 gives 16. Case 15 mirrors this, so shown 15 with selected 8 also
					// removes both and adds 16.
					if(Globals.selectedItem == 15){
						GameScript.LostItem(8);
						GameScript.LostItem(15);
						GameScript.GetItem(16);
						ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_16");
						Sound.PlaySE("Sound/item_get",1,1);
						GameScript.StartEventMode("text ちょうどはまったわ！@ emily_warai");
					}else{
						GameScript.StartEventMode("text ひのきの棒です@ emily_ikari");
					}
					break;
				case 9:
					GameScript.StartEventMode("text 綺麗なボタンです@ emily_hohoemi");
					break;
				case 10:
					GameScript.StartEventMode("text 綺麗な銀のフレームです@ emily_hohoemi");
					break;
				case 11:
					GameScript.StartEventMode("text 銀縁の金ボタンです@ emily_hohoemi");
					break;
				case 12:
					GameScript.StartEventMode("text 使い勝手のよさそうな果物ナイフです@ emily_ikari");
					break;
				case 13:
					GameScript.StartEventMode("text 鍵です@ emily_hohoemi");
					break;
				case 14:
					// The \n splits this line of text over two rows.
					GameScript.StartEventMode("text お父さんの形見の\n「鉄のキバ」を探したいぷるん…！@ slime_child");
					break;
				case 15:
					if(Globals.selectedItem == 8){
						GameScript.LostItem(8);
						GameScript.LostItem(15);
						GameScript.GetItem(16);
						ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_16");
						Sound.PlaySE("Sound/item_get",1,1);
						GameScript.StartEventMode("text ちょうどはまったわ！@ emily_warai");
					}else{
						GameScript.StartEventMode("text 穴の開いた石ですね@ emily_komari");
					}
					break;
				case 16:
					GameScript.StartEventMode("text 石のハンマーです@ emily_hohoemi");
					break;
				case 17:
					GameScript.StartEventMode("text 鍵です@ emily_hohoemi");
					break;
				case 18:
					// 18 with 30 gives 19. Unlike the other combinations, this one also sends an
					// analytics "clear" event with label "9". Case 30 does the same.
					if(Globals.selectedItem == 30){
						GameScript.LostItem(18);
						GameScript.LostItem(30);
						GameScript.GetItem(19);
						ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_19");
						Sound.PlaySE("Sound/item_get",1,1);
						GameScript.StartEventMode("text これを使えば！@ emily_ikari");
						dornetroUnityPlugin2.sendGoogleAnalyticsEvent("director", "clear", "9");
					}else{
						GameScript.StartEventMode("text 磁石です@ emily_hohoemi");
					}
					break;
				case 19:
					GameScript.StartEventMode("text 磁石つきの釣り竿です@ emily_hohoemi");
					break;
				case 20:
					GameScript.StartEventMode("text 鉄のキバ@ emily_hohoemi");
					break;
				case 21:
					// 21 with 22 gives 23, and case 22 mirrors it. Without the partner, cases 21
					// and 22 each show a different line.
					if(Globals.selectedItem == 22){
						GameScript.LostItem(21);
						GameScript.LostItem(22);
						GameScript.GetItem(23);
						ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_23");
						Sound.PlaySE("Sound/item_get",1,1);
						GameScript.StartEventMode("text ドライバーになったわ！@ emily_warai");
					}else{
						GameScript.StartEventMode("text 折れちゃったわ…@ emily_komari");
					}
					break;
				case 22:
					if(Globals.selectedItem == 21){
						GameScript.LostItem(21);
						GameScript.LostItem(22);
						GameScript.GetItem(23);
						ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_23");
						Sound.PlaySE("Sound/item_get",1,1);
						GameScript.StartEventMode("text ドライバーになったわ！@ emily_warai");
					}else{
						GameScript.StartEventMode("text これじゃ使えないわ…@ emily_komari");
					}
					break;
				case 23:
					GameScript.StartEventMode("text ドライバーです@ emily_hohoemi");
					break;
				case 24:
					GameScript.StartEventMode("text 早くスライム君のところに行かなきゃ！@ emily_ikari");
					break;
				case 25:
					GameScript.StartEventMode("text 大丈夫よ、絶対一緒に逃げ出しましょう！@ emily_ikari");
					break;
				case 26:
					GameScript.StartEventMode("text 舵輪の形をしているわ@ emily_ikari");
					break;
				case 27:
					GameScript.StartEventMode("text 小さな赤い船の模型です@ emily_ikari");
					break;
				case 28:
					GameScript.StartEventMode("text 鍵です@ emily_hohoemi");
					break;
				case 29:
					GameScript.StartEventMode("text 早く脱出しなくちゃ！！@ emily_ikari");
					break;
				case 30:
					// Same as case 18 with the roles swapped, including the analytics event, so
					// the event is sent by whichever order the player combines in.
					if(Globals.selectedItem == 18){
						GameScript.LostItem(18);
						GameScript.LostItem(30);
						GameScript.GetItem(19);
						ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_19");
						Sound.PlaySE("Sound/item_get",1,1);
						GameScript.StartEventMode("text これを使えば！@ emily_ikari");
						dornetroUnityPlugin2.sendGoogleAnalyticsEvent("director", "clear", "9");
					}else{
						GameScript.StartEventMode("text この釣竿、釣り針が付いてないわ…@ emily_komari");
					}
					break;

				}
			},
			UIButtonMessage.Trigger.OnClick
			);

	}

}
