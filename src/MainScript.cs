using UnityEngine;
using com.dornetro.unityLibraries;
using static com.dornetro.unityLibraries.LS;

/// <summary>
/// The start of the game, attached to the UI root of the scene: it sets up the bridge, the LS
/// layer and its ads, the sceneries and the sub-layouts, shows the Title, and then runs LS each
/// frame. Ids and keys are placeholders.
/// </summary>
public class MainScript : MonoBehaviour {
	static readonly string[] subLayoutPaths = {
		"Game/Room1", "Game/Room1Detail1", "Game/Room1Detail2",
		"Game/Room2", "Game/Room2Detail1", "Game/Room2Detail2", "Game/Room2Detail4", "Game/Room2Detail5", "Game/Room2Detail6",
		"Game/Room3", "Game/Room3Detail1", "Game/Room3Detail2", "Game/Room3Detail3",
		"Game/Room4", "Game/Room4Detail1", "Game/Room4Detail2", "Game/Room4Detail3", "Game/Room4Detail4", "Game/Room4Detail5", "Game/Room4Detail6",
		"Game/Room5", "Game/Room5Detail1", "Game/Room5Detail2", "Game/Room5Detail3", "Game/Room5Detail4", "Game/Room5Detail5",
		"Game/Room6", "Game/Room6Detail1", "Game/Room6Detail2", "Game/Room6Detail3", "Game/Room6Detail4", "Game/Room6Detail5",
		"Game/Room7", "Game/Room7Detail1", "Game/Room7Detail2", "Game/Room7Detail3", "Game/Room7Detail4",
		"Game/ItemGet", "Game/HintList", "Game/Hint", "Game/HintMore", "Game/HintCoin", "Game/HintPop",
		"TitlePop"
	};

	/// <summary>
	/// The player's id on the point server and the offer wall.
	/// </summary>
	static string UserId {
		get { return Globals.UUID + "_" + Globals.dornetroAppId; }
	}

	void Start () {
		dornetroUnityPlugin2.Initialize ();

		LS.Set_LS_Layout (transform.Find ("LS").gameObject);
		LS.Set_LS_AtlasFromHierarchy (GameObject.Find ("Textures/LS_Atlas").GetComponent<UIAtlas> ());

		AdManager adManager = AdManager.GetInstance ();
		adManager.Init (0);
		adManager.Add (
			new NendBannerAd.ParamSet ().Key ("NendBannerAd").APIKey ("YOUR_NEND_BANNER_API_KEY", "YOUR_NEND_BANNER_API_KEY").SpotID (0, 0),
			new NendIconAd.ParamSet ().Key ("NendIconAd_top").APIKey ("YOUR_NEND_ICON_API_KEY", "YOUR_NEND_ICON_API_KEY").SpotID (0, 0).IconSetting (),
			new NendIconAd.ParamSet ().Key ("NendIconAd_bottom").APIKey ("YOUR_NEND_ICON_API_KEY", "YOUR_NEND_ICON_API_KEY").SpotID (0, 0).IconSetting (),
			new DornetroWebViewAd.ParamSet () { key = "DornetroAd" },
			new DornetroWebViewAd.ParamSet () { key = "DornetroBannerAd" }
		);
		dornetroUnityPlugin2.initNendInterstitialAd ("YOUR_NEND_INTERSTITIAL_API_KEY", "YOUR_NEND_INTERSTITIAL_SPOT_ID", "YOUR_NEND_INTERSTITIAL_API_KEY", "YOUR_NEND_INTERSTITIAL_SPOT_ID");
		dornetroUnityPlugin2.initialize_metaps (UserId, "YOUR_METAPS_APP_ID", "YOUR_METAPS_APP_KEY", false);
		dornetroUnityPlugin2.startGoogleAnalytics ("YOUR_TRACKING_ID");

		new TitleScript ("Title");
		new GameScript ("Game");
		new ClearScript ("Clear");
		new GameOverScript ("GameOver");
		foreach (string path in subLayoutPaths) {
			Transform subLayout = transform.Find (path);
			Control.subLayouts [subLayout.name] = subLayout.gameObject;
		}

		Control.gameFirstSencery = "Title";
		LS.GameStart ();
	}

	void Update () {
		LS.Loop ();
	}

	public static void launchOfferWall_metaps () {
		dornetroUnityPlugin2.launchOfferWall_metaps (UserId, "YOUR_METAPS_SCENARIO");
	}
}
