using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.dornetro.unityLibraries
{
	public partial class LS {
		/// <summary>
		/// The screen fade. While blackOuting is set, each LS.Loop steps the fade towards black;
		/// once it is black, blackOuting ends and the screen stays black until the settings are
		/// refreshed.
		/// </summary>
		public class Effect {
			public static bool blackOuting = false;
			public static float blackOutSeconds = 0.5f;
			static float blackness = 0f;

			public static void BlackOut(){
				blackness = Math.Min(1f, blackness + Time.deltaTime / blackOutSeconds);
				if(blackness >= 1f){
					blackOuting = false;
				}
			}

			public static bool IsBlackOut(){
				return blackness >= 1f;
			}

			public static void RefreshAllSetting(){
				blackOuting = false;
				blackness = 0f;
			}
		}

		/// <summary>
		/// The prompt that asks for a review, built like the other LS dialogs: yes opens the store
		/// page, no or the back key close it, and the ads it hid come back.
		/// </summary>
		public class FiveStarReview {
			public static bool waitingFirstLoop = false;
			public static bool displaying = false;
			static GameObject window;

			public static void display(){
				waitingFirstLoop = false;
				if(displaying){ return; }
				displaying = true;

				AdManager adManager = AdManager.GetInstance();
				List<AdBase> restoreTargetADs = adManager.GetVisibleADs();
				adManager.Hide(restoreTargetADs);

				Action backKeyEventBackUp = Control.GetBackKeyEvent();
				Action finishAction = delegate(){
					UnityEngine.Object.Destroy(window);
					Control.SetBackKeyEvent(backKeyEventBackUp);
					adManager.Show(restoreTargetADs);
					displaying = false;
				};
				Control.SetBackKeyEvent(finishAction);

				window = new GameObject("FiveStarReview");
				window.transform.parent = LS_Layout.transform;
				window.transform.localScale = new Vector3(1, 1, 1);
				window.AddComponent<UIPanel>().depth = mostFrontPositionDepth - 30;

				UISprite back_alpha = NGUITools.AddSprite(window, LS_Atlas, "alpha_gray");
				back_alpha.width = (int)dornetroUnityPlugin2.BASE_WIDTH + 4;
				back_alpha.height = (int)dornetroUnityPlugin2.BASE_HEIGHT + 4;
				NGUITools.AddWidgetCollider(back_alpha.gameObject);

				NGUITools.AddSprite(window, LS_Atlas, "fiveStarReview_text").MakePixelPerfect();
				UISprite button_yes = NGUITools.AddSprite(window, LS_Atlas, "fiveStarReview_button_yes");
				button_yes.transform.localPosition = new Vector3(-167, -200, 0);
				UISprite button_no = NGUITools.AddSprite(window, LS_Atlas, "fiveStarReview_button_no");
				button_no.transform.localPosition = new Vector3(167, -200, 0);

				ClickEvent.SetOnClickEvent(button_yes.gameObject, delegate(){
					Application.OpenURL("market://details?id=" + Globals.androidPackage);
					finishAction();
				});
				ClickEvent.SetOnClickEvent(button_no.gameObject, finishAction);
			}
		}
	}
}
