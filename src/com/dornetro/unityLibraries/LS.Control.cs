using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.dornetro.unityLibraries
{
	public partial class LS {
		/// <summary>
		/// The sceneries (whole screens, one shown at a time) and the sub-layouts that the screens
		/// switch on and off. A scenery change asked for with changeSencery happens on the next
		/// LS.Loop.
		/// </summary>
		public class Control {
			public static Dictionary<string, GameObject> layouts = new Dictionary<string, GameObject>();
			public static Dictionary<string, GameObject> subLayouts = new Dictionary<string, GameObject>();
			public static Dictionary<string, ISceneryBase> scripts = new Dictionary<string, ISceneryBase>();
			public static string activeLayout = string.Empty;
			public static string gameFirstSencery = string.Empty;
			public static bool changingScenery = false;
			public static string changingSceneryName = string.Empty;
			static Action backKeyEvent;

			public static void changeSencery(string layoutName){
				changingSceneryName = layoutName;
				changingScenery = true;
			}

			/// <summary>
			/// Shows that layout, hides the other layouts, and lets its scenery take over.
			/// </summary>
			public static void SetActiveLayout(string layoutName){
				changingScenery = false;
				foreach(KeyValuePair<string, GameObject> pair in layouts){
					pair.Value.SetActive(pair.Key == layoutName);
				}
				activeLayout = layoutName;
				scripts[layoutName].OnChangeScenery();
			}

			public static void CallAllSceneryInitialize(){
				foreach(ISceneryBase scenery in scripts.Values){
					scenery.Initialize();
				}
			}

			public static void SetBackKeyEvent(Action backKeyEvent){
				Control.backKeyEvent = backKeyEvent;
			}

			public static Action GetBackKeyEvent(){
				return backKeyEvent;
			}

			//戻るキーが押されたフレームで、登録された処理を行う
			public static void BackKey(){
				if(UnityEngine.Input.GetKeyDown(KeyCode.Escape) && backKeyEvent != null){
					backKeyEvent();
				}
			}

			public static void RefreshAllSetting(){
				changingScenery = false;
				changingSceneryName = string.Empty;
				backKeyEvent = null;
			}
		}

		public interface ISceneryBase {
			void Initialize();
			void OnChangeScenery();
			void Loop();
		}

		/// <summary>
		/// A scenery is made once with the name of its layout object, which it finds in the scene
		/// and registers, together with itself, under that name.
		/// </summary>
		public class SceneryBase {
			protected GameObject selfLayout;

			public SceneryBase(string layoutName){
				selfLayout = GameObject.Find(layoutName);
				Control.layouts[layoutName] = selfLayout;
				Control.scripts[layoutName] = (ISceneryBase)this;
			}

			public GameObject Find(string path){
				return selfLayout.transform.Find(path).gameObject;
			}
		}

		public class SceneControl {
			public static bool changingScene = false;
			public static string loadingSceneName = string.Empty;
		}
	}
}
