/*
 * Builds the first room of a point-and-click scene from named child objects and keeps what is
 * shown in step with the shared Globals flag tables. Initialize resolves the main view and two
 * close-up views, then wires each clickable child to a handler. Handlers change flags, start
 * scripted event sequences through GameScript.StartEventMode, and call ChangeImagesByFlag. That
 * method moves each object in or out of view from the current flags. OnChangeRoom runs the
 * one-time opening sequence and the sailor sequence when their flags require it.
 */
using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.LS;

public class Room1 : MonoBehaviour
{
	/// <summary>
	/// Close-up layouts opened from the main view; OnChangeRoom hides both whenever the room is
	/// entered.
	/// </summary>
	public static GameObject detailLayout1;
	public static GameObject detailLayout2;
	
	/// <summary>
	/// Each map is keyed by child name and filled by Initialize. Until then the maps are empty, so
	/// any lookup throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<string, GameObject> GO = new Dictionary<string, GameObject>();
	public static Dictionary<string, GameObject> GO_detail1 = new Dictionary<string, GameObject>();
	public static Dictionary<string, GameObject> GO_detail2 = new Dictionary<string, GameObject>();

	/// <summary>
	/// Needs Control.subLayouts to already hold the Room1, Room1Detail1 and Room1Detail2 layouts.
	/// The three maps must be filled before the handlers are wired, because every SetOnClickEvent
	/// call looks its target up in them.
	/// </summary>
	public	static	void	Initialize()
	{
		detailLayout1 = Control.subLayouts["Room1Detail1"];
		detailLayout2 = Control.subLayouts["Room1Detail2"];
		GO = GameObjectUtils.FindAllChildrenGameObject(Control.subLayouts["Room1"]);
		GO_detail1 = GameObjectUtils.FindAllChildrenGameObject(detailLayout1);
		GO_detail2 = GameObjectUtils.FindAllChildrenGameObject(detailLayout2);

		// HintCoin1Get and the callback that shows TitlePop are both passed to HintPop.UPCoin
		// along with HintPop.coinGet; which of them runs is decided inside UPCoin.
		ClickEvent.SetOnClickEvent(GO["hint_coin1"], () => {HintPop.UPCoin(HintPop.coinGet, () => HintCoin1Get(), () => Control.subLayouts["TitlePop"].SetActive(true));}, UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO_detail2["hint_coin2"], () => {HintPop.UPCoin(HintPop.coinGet, () => HintCoin2Get(), () => Control.subLayouts["TitlePop"].SetActive(true));}, UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(GO["tutorial1"], () => OnClick_TutorialStart(), UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO["tutorial2"], () => OnClick_TutorialFinish(), UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(GO["room1_door2"], () => OnClick_MoveRoom2(), UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO["room1_slime_sailor"], () => OnClick_SlimeSailorGet(), UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO["room1_slime_child"], () => OnClick_SlimeChildGet(), UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO["room1_door1"], () => OnClick_DoorOpen(), UIButtonMessage.Trigger.OnClick);
		// The table and room1_slime4 both open close-up 1, with the arrow switched to detail mode
		// first.
		ClickEvent.SetOnClickEvent(GO["room1_table"], () => {GameScript.SetDetailModeArrow();detailLayout1.SetActive(true);}, UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(GO["room1_slime4"], () => {GameScript.SetDetailModeArrow();detailLayout1.SetActive(true);}, UIButtonMessage.Trigger.OnClick);


		ClickEvent.SetOnClickEvent(GO_detail1["room1detail1_key1"], () => OnClickDetail_HammerUse(), UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO_detail1["room1detail1_key2"], () => OnClickDetail_Kyey2Get(), UIButtonMessage.Trigger.OnClick);
		// Clicking the table inside close-up 1 replaces that view with close-up 2 rather than
		// stacking them.
		ClickEvent.SetOnClickEvent(GO_detail1["room1detail1_table"], () => {GameScript.SetDetailModeArrow();detailLayout1.SetActive(false);detailLayout2.SetActive(true);}, UIButtonMessage.Trigger.OnClick);


		// Each string is one event step; its first word names the step kind, as with the "flag"
		// and "changeimagesbyflag()" steps used elsewhere here.
		ClickEvent.SetOnClickEvent(GO["room1_slime1"], () => GameScript.StartEventMode(new string[]{"text な、何が起こったプル！？@ slime_green"}), UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO["room1_slime2"], () => GameScript.StartEventMode(new string[]{"text 何かイベントでも始まったのかな？@ slime_orange"}), UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO["room1_slime3"], () => GameScript.StartEventMode(new string[]{"text 船員は何をやってるプル！？@ slime_pink"}), UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO_detail1["room1detail1_slime"], () => GameScript.StartEventMode(new string[]{"text あああ、せっかくの旅行が…@ slime_purple"}), UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO["room1_slime6"], () => GameScript.StartEventMode(new string[]{"text すごい揺れ…！\nプルプル…@ slime_yellow"}), UIButtonMessage.Trigger.OnClick);


		ClickEvent.SetOnClickEvent(GO_detail1["room1detail1_horse2"], () => GameScript.StartEventMode(new string[]{"text 見事に真っ二つね…@ emily_komari"}), UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GO_detail2["background"], () => GameScript.StartEventMode(new string[]{"text さっきまであんなに楽しかったのに…@ emily_komari"}), UIButtonMessage.Trigger.OnClick);
	}

	/// <summary>
	/// The event sequences only queue flag changes. Their "flag ... true" steps are what stop each
	/// sequence from starting again on the next room entry.
	/// </summary>
	public	static	void	OnChangeRoom()
	{
		detailLayout1.SetActive(false);
		detailLayout2.SetActive(false);
		
		// Plays once, after boatTap is set. The script sets item1Use_Slime, removes item 1 and
		// sets slimeText, and its final changeimagesbyflag() clears the crowd slimes.
		if(Globals.flags["boatTap"] && !Globals.flags["slimeText"])
		{
			GameScript.StartEventMode(new string[]{
				"text 皆様！救命ボートの準備が整いました！@ slime_sailor",
				"text 今から私が誘導しますので、どうか落ち着いて行動してください！@ slime_sailor",
				"flag item1Use_Slime true",
				"itemlost 1",
				"flag slimeText true",
				"changeimagesbyflag()"
			});
		}

		GameScript.SetArrowOff();
		ChangeImagesByFlag();
		Globals.flags["GameStarted"] = true;
		if(!Globals.flags["openingEvent"])
		{
			// With changeBackground false, the ChangeImagesByFlag call below shows
			// story_background for the opening text. The script then sets the flag partway through
			// and refreshes, which hides the background again.
			Globals.flags["changeBackground"] = false;
			ChangeImagesByFlag();
			GameScript.StartEventMode(
				new string[]{
					"textareaout オープニング1@ opening_text1",
					"textareaout オープニング2@ opening_text2",
					"textareaout オープニング3@ opening_text3",
					"textareaout オープニング4@ opening_text4",
					"flag changeBackground true",
					"changeimagesbyflag()",
					"se story_se",
					"voice 01",
					"textbig きゃーー！！@ emily_odoroki",
					"voice 02",
					"textbig 何？？@ emily_ikari",
					"voice 03",
					"textbig 何が起こったの？？@ emily_odoroki",
					"se story_se",
					"voice 04",
					"textbig きゃー！@ emily_komari",
					"voice 05",
					"textbig いったい何が起こったの？@ emily_naki",
					"flag openingEvent true",
					"changeimagesbyflag()"
				}
			);
		}
	}

	void Loop()
	{
	}

	/// <summary>
	/// Reads only flags and moves objects, so it can be called any number of times. Every handler
	/// calls it after changing a flag, and event scripts trigger it with their
	/// "changeimagesbyflag()" step.
	/// </summary>
	public	static	void	ChangeImagesByFlag()
	{
		// The tutorial prompts follow three flags. Before the opening event, both are hidden.
		// After it, tutorial1 shows until tutorialStart is set. Then tutorial2 shows until
		// tutorialFinish is set, and after that both are hidden.
		if(!Globals.flags["openingEvent"])
		{
			GameScript.ObjectMoveOut(GO["tutorial1"]);
			GameScript.ObjectMoveOut(GO["tutorial2"]);
		}
		else if(!Globals.flags["tutorialStart"])
		{
			GameScript.ObjectMoveIn(GO["tutorial1"]);
			GameScript.ObjectMoveOut(GO["tutorial2"]);
		}
		else
		{
			GameScript.ObjectMoveOut(GO["tutorial1"]);
			if(!Globals.flags["tutorialFinish"])
			{
				GameScript.ObjectMoveIn(GO["tutorial2"]);
			}
			else
			{
				GameScript.ObjectMoveOut(GO["tutorial2"]);
			}
		}

		//ヒントコイン配置
		if(!Globals.coinFlags["hintCoin1Get"]){
			// Coins not yet taken sit at fixed local positions. A taken coin is parked at
			// outerOfStagePosition, which keeps it from being clicked again.
			GO["hint_coin1"].transform.localPosition = new Vector3(-330, 50, 0);
		}else{
			GO["hint_coin1"].transform.localPosition = outerOfStagePosition;
		}
		
		if(!Globals.coinFlags["hintCoin2Get"]){
			GO_detail2["hint_coin2"].transform.localPosition = new Vector3(-325, -55, 0);
		}else{
			GO_detail2["hint_coin2"].transform.localPosition = outerOfStagePosition;
		}

		if(!Globals.flags["changeBackground"])
		{
			GameScript.ObjectMoveIn(GO["story_background"]);
		}
		else
		{
			GameScript.ObjectMoveOut(GO["story_background"]);
		}

		if(!Globals.flags["doorOpenR1"])
		{
			GameScript.ObjectMoveIn(GO["room1_door1"]);
			GameScript.ObjectMoveOut(GO["room1_door2"]);
		}
		else
		{
			GameScript.ObjectMoveOut(GO["room1_door1"]);
			GameScript.ObjectMoveIn(GO["room1_door2"]);
		}
		// The sailor slime leaves once item1Get is set by the OnClick_SlimeSailorGet script.
		if(!Globals.flags["item1Get"])
		{
			GameScript.ObjectMoveIn(GO["room1_slime_sailor"]);
		}
		else
		{
			GameScript.ObjectMoveOut(GO["room1_slime_sailor"]);
		}
		if(!Globals.flags["item14Get"])
		{
			GameScript.ObjectMoveIn(GO["room1_slime_child"]);
		}
		else
		{
			GameScript.ObjectMoveOut(GO["room1_slime_child"]);
		}
		// item1Use_Slime is set only by the sailor sequence in OnChangeRoom. It clears these crowd
		// slimes here and the close-up slime further down.
		if(!Globals.flags["item1Use_Slime"])
		{
			GameScript.ObjectMoveIn(GO["room1_slime1"]);
			GameScript.ObjectMoveIn(GO["room1_slime2"]);
			GameScript.ObjectMoveIn(GO["room1_slime3"]);
			GameScript.ObjectMoveIn(GO["room1_slime4"]);
			GameScript.ObjectMoveIn(GO["room1_slime6"]);
		}
		else
		{
			GameScript.ObjectMoveOut(GO["room1_slime1"]);
			GameScript.ObjectMoveOut(GO["room1_slime2"]);
			GameScript.ObjectMoveOut(GO["room1_slime3"]);
			GameScript.ObjectMoveOut(GO["room1_slime4"]);
			GameScript.ObjectMoveOut(GO["room1_slime6"]);

		}
		// The horse has three states. Before item16Use, horse1 shows. After item16Use but before
		// item17Get, horse2 shows. After item17Get, horse3 shows.
		if(!Globals.flags["item16Use"])
		{
			GameScript.ObjectMoveIn(GO["room1_horse1"]);
			GameScript.ObjectMoveOut(GO["room1_horse2"]);
			GameScript.ObjectMoveOut(GO["room1_horse3"]);
		}
		else
		{
			GameScript.ObjectMoveOut(GO["room1_horse1"]);
			if(!Globals.flags["item17Get"])
			{
				GameScript.ObjectMoveIn(GO["room1_horse2"]);
				GameScript.ObjectMoveOut(GO["room1_horse3"]);
			}
			else
			{
				GameScript.ObjectMoveOut(GO["room1_horse2"]);
				GameScript.ObjectMoveIn(GO["room1_horse3"]);
			}
		}

		// The close-up mirrors the main view. key1 shows until the hammer is used, key2 shows from
		// then until the key is taken, and key2 is hidden for good once item17Get is set.
		if(!Globals.flags["item16Use"])
		{
			GameScript.ObjectMoveIn(GO_detail1["room1detail1_horse1"]);
			GameScript.ObjectMoveOut(GO_detail1["room1detail1_horse2"]);
			GameScript.ObjectMoveIn(GO_detail1["room1detail1_key1"]);
			GameScript.ObjectMoveOut(GO_detail1["room1detail1_key2"]);
		}
		else
		{
			GameScript.ObjectMoveOut(GO_detail1["room1detail1_horse1"]);
			GameScript.ObjectMoveIn(GO_detail1["room1detail1_horse2"]);
			GameScript.ObjectMoveOut(GO_detail1["room1detail1_key1"]);
			if(!Globals.flags["item17Get"])
			{
				GameScript.ObjectMoveIn(GO_detail1["room1detail1_key2"]);
			}
			else
			{
				GameScript.ObjectMoveOut(GO_detail1["room1detail1_key2"]);
			}
		}
		if(!Globals.flags["item1Use_Slime"])
		{
			GameScript.ObjectMoveIn(GO_detail1["room1detail1_slime"]);
		}
		else
		{
			GameScript.ObjectMoveOut(GO_detail1["room1detail1_slime"]);
		}
	}

	//操作(ここから)
	public	static	void	HintCoin1Get()
	{
		// The count rises once per collected coin only because the refresh at the end moves the
		// coin off-stage, so it cannot be clicked a second time.
		Globals.coinFlags["hintCoin1Get"] = true;
		Globals.coinCount["hintCoin"]++;
		
		//取得演出
		ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_100");
		Control.subLayouts["ItemGet"].SetActive(true);
		Sound.PlaySE("Sound/hintcoin", 1, 1);
		GameScript.StartEventMode(new string[]{"textonly ヒントコインを入手しました@"} );

		ChangeImagesByFlag();
	}

	/// <summary>
	/// Same as HintCoin1Get, for the coin placed in close-up 2.
	/// </summary>
	public	static	void	HintCoin2Get()
	{
		Globals.coinFlags["hintCoin2Get"] = true;
		Globals.coinCount["hintCoin"]++;
		
		//取得演出
		ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_100");
		Control.subLayouts["ItemGet"].SetActive(true);
		Sound.PlaySE("Sound/hintcoin", 1, 1);
		GameScript.StartEventMode(new string[]{"textonly ヒントコインを入手しました@"} );
		
		ChangeImagesByFlag();
	}

	/// <summary>
	/// Each tutorial click sets its flag and refreshes, which advances the prompt states described
	/// in ChangeImagesByFlag.
	/// </summary>
	public	static	void	OnClick_TutorialStart()
	{
		Globals.flags["tutorialStart"] = true;
		ChangeImagesByFlag();
	}
	public	static	void	OnClick_TutorialFinish()
	{
		Globals.flags["tutorialFinish"] = true;
		ChangeImagesByFlag();
	}

	public	static	void	OnClick_MoveRoom2()
	{
		// The area and room are set before ChangeTexture and SetActiveRoomLayout, which run next
		// and come before the refresh and blackout.
		Globals.nowArea = 2;
		Globals.nowRoom = 2;
		GameScript.ChangeTexture();
		GameScript.SetActiveRoomLayout();
		ChangeImagesByFlag();
		GameScript.BlackOut();
		// room1Off is set only when leaving before boatTap; later exits leave it unchanged.
		if(!Globals.flags["boatTap"])
		{
			Globals.flags["room1Off"] = true;
		}
	}

	public	static	void	OnClick_SlimeSailorGet()
	{
		// A full item bar blocks the whole conversation. Inside the script, item1Get is set before
		// the last line, and the closing refresh then removes the sailor and unlocks
		// OnClick_DoorOpen.
		if(!Globals.flags["itemAll"])
		{
			GameScript.StartEventMode(new string[]{
				"text 一体何が起こっているの？！@ emily_komari",
				"text それが私にも何が何だか…\nでも必ず皆さんを助けます！@ slime_sailor",
				"text 私は救命ボートを探しにいきますので、皆さんは安全な場所に待機していてください！@ slime_sailor",
				"text 待って！？もしかしてあなただけで行くつもり！？@ emily_odoroki",
				"text 危ないに決まっているでしょう！私も行くわ！！@ emily_ikari",
				"text ですがお客様にそんなこと…@ slime_sailor",
				"flag item1Get true",
				"text こうなったら客も何も関係ないわ！二人で皆を助けましょう！@ emily_ikari",
				"changeimagesbyflag()"
			});
		}
		else
		{
			GameScript.StartEventMode(new string[]{"textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@"} );
		}
	}

	public	static	void	OnClick_DoorOpen()
	{
		// Nothing happens until item1Get is set. Once it is, the script opens the door by setting
		// doorOpenR1, which swaps door1 for door2 and makes the OnClick_MoveRoom2 exit clickable.
		// An analytics event tagged "1" is sent as soon as the sequence starts.
		if(Globals.flags["item1Get"])
		{
			GameScript.StartEventMode(new string[]{
				"voice 06",
				"textbig 原因は分からないけど@ emily_ikari",
				"voice 07",
				"textbig この船は沈没する…@ emily_naki",
				"voice 08",
				"textbig 急いで海に飛び込むか、救命ボートを探すか@ emily_komari",
				"voice 09",
				"textbig 落ちついて脱出経路を探そう@ emily_ikari",
				"se big_door",
				"flag doorOpenR1 true",
				"changeimagesbyflag()",
				"textareaout @"
			});
			dornetroUnityPlugin2.sendGoogleAnalyticsEvent("director", "clear", "1");
		}
	}

	public	static	void	OnClick_SlimeChildGet()
	{
		// Before boatTap, only a single lament line plays. Afterwards, a free item slot is
		// required. The script sets item14Get, and its closing refresh hides the child slime.
		if(Globals.flags["boatTap"])
		{
			if(!Globals.flags["itemAll"])
			{
				GameScript.StartEventMode(new string[]{
					"text あなた何してるの！？早く逃げなきゃ！！@ emily_ikari",
					"text だめプルン！\nお父さんの…お父さんの形見がどこかに…@ slime_child",
					"text えっ！？でも、早く行かないとあなたの命が危ないわ！@ emily_odoroki",
					"text だめプルン！\nあれは…あれだけは…お父さんの…@ slime_child",
					"flag item14Get true",
					"text っ！！\n分かったわ！私も行く！！@ emily_ikari",
					"changeimagesbyflag()"
				});
				dornetroUnityPlugin2.sendGoogleAnalyticsEvent("director", "clear", "5");
			}
			else
			{
				GameScript.StartEventMode(new string[]{"textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@"} );
			}
		}
		else
		{
			GameScript.StartEventMode(new string[]{
				"text ない…どうしよう…あれがなきゃ…@ slime_child"
			});
		}

	}

	/// <summary>
	/// Only item 16 does anything here. It is removed from the inventory and item16Use is set, and
	/// the refresh breaks the horse open, hides key1 and exposes key2. Item 8 and all other
	/// selections only show a line of text.
	/// </summary>
	public	static	void	OnClickDetail_HammerUse()
	{
		if(Globals.selectedItem == 16)
		{
			GameScript.LostItem(16);
			Globals.flags["item16Use"] = true;

			ChangeImagesByFlag();
			Sound.PlaySE("Sound/broken_stone", 1, 1);
			GameScript.StartEventMode(new string[]{
				"text えいっ！@ emily_ikari"
			});
		}
		else if(Globals.selectedItem == 8)
		{
			GameScript.StartEventMode(new string[]{
				"text 隙間が狭くて、この棒じゃ入らないわ@ emily_komari"
			});
		}
		else
		{
			GameScript.StartEventMode(new string[]{
				"text 割れてしまってるわ…\nあれ？中に何か見えるけど、\n取れないわ…@ emily_komari"
			});
		}
	}

	/// <summary>
	/// Requires a free slot. The item is added and flagged before the refresh, so key2 disappears
	/// and horse3 appears before the "item_get_17" popup and the event start.
	/// </summary>
	public	static	void	OnClickDetail_Kyey2Get()
	{
		if(!Globals.flags["itemAll"])
		{
			GameScript.GetItem(17);
			Globals.flags["item17Get"] = true;
			ChangeImagesByFlag();

			ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_17");
			Control.subLayouts["ItemGet"].SetActive(true);
			Sound.PlaySE("Sound/item_get", 1, 1);
			GameScript.StartEventMode(new string[]{
				"text やっぱり！鍵が入っていたのね！@ emily_ikari",
				"changeimagesbyflag()"
			});
		}
		else
		{
			GameScript.StartEventMode(new string[]{"textonly ！アイテム欄がいっぱいです。今あるアイテムを使って下さい。@"} );
		}
	}

	//操作(ここまで)
}
