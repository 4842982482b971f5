using UnityEngine;
using static com.dornetro.unityLibraries.LS;

/// <summary>
/// The title screen. Start loads the coin balance first; Start and Continue both enter the game,
/// which picks up where the flags say. The back key asks whether to quit.
/// </summary>
public class TitleScript : SceneryBase, ISceneryBase {
	public TitleScript(string layoutName) : base(layoutName) {}

	public void Initialize() {
		ClickEvent.SetOnClickEvent(this.Find ("title_button_start"), delegate(){
			HintPop.StartConnectConf();
		}, UIButtonMessage.Trigger.OnClick);

		// The connection-failure pop-up, shown over any screen.
		ClickEvent.SetOnClickEvent(Control.subLayouts["TitlePop"].transform.Find("titlePop_button_close"), delegate(){
			Control.subLayouts["TitlePop"].SetActive(false);
		}, UIButtonMessage.Trigger.OnClick);
	}

	public void OnChangeScenery(){
		Sound.StopBGM();
		Control.SetBackKeyEvent( delegate(){
			AppFinishTimeConfirmAd.Run();
		});
		AdManager.GetInstance().ShowSelect(new string[]{"NendBannerAd"});
	}

	public void Loop() {}

	public static void OnClick_Start(){
		Control.changeSencery("Game");
	}

	public static void OnClick_Continue(){
		Control.changeSencery("Game");
	}
}
