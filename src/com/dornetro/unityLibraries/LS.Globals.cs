/*
 * Holds the game's static state: app ids, the persistent UUID and start count, and flag and
 * counter dictionaries built from fixed key lists. The static initializers run once, when Globals
 * is first initialized, and that is when PlayerPrefs is read and written. Other classes read and
 * change these dictionaries directly by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.dornetro.unityLibraries
{
	public partial class LS {
		/// <summary>
		/// The app's settings and the game's state. Every flag and counter key the game reads is
		/// here from the start, false or 0. UUID is made once and kept in PlayerPrefs;
		/// appStartCount counts this start too.
		/// </summary>
		public class Globals {
			public static string androidPackage = "YOUR_ANDROID_PACKAGE";
			public static string appAppleId = "YOUR_APPLE_ID";
			public static string dornetroAppId = "YOUR_APP_ID";
			public static string dornetroAppId_iOS = "YOUR_IOS_APP_ID";
			public static string dornetroAppId_android = "YOUR_ANDROID_APP_ID";
			public static string dornetroAppCategory = "YOUR_APP_CATEGORY";

			/// <summary>
			/// An empty stored value counts as absent, and a new Guid string is stored in its
			/// place. MainScript's UserId joins this value with dornetroAppId.
			/// </summary>
			public static string UUID = LoadUUID();
			public static int appStartCount = CountStart();

			/// <summary>
			/// The keys are the exact strings the game looks up; Numbered("itemBox", 5) adds
			/// itemBox1 through itemBox5. ToDictionary throws on a duplicate key, so a name listed
			/// twice stops Globals from initializing.
			/// </summary>
			public static Dictionary<string, bool> flags = AllFalse(new string[]{
				"blackBack", "boatTap", "changeBackground", "countdown", "countdownStart", "doorFirstText",
				"doorLeftOpen", "doorOpenR1", "floorDoorOpen", "GameStarted", "item1Get", "item1Use_Slime",
				"item2Get", "item2Use", "item3Get", "item3Use", "item4Get", "item4Use", "item5Get", "item6Get",
				"item7Use", "item8Get", "item11Get", "item11Use", "item13Get", "item13Use", "item14Get",
				"item15Get", "item16Use", "item17Get", "item17Use", "item18Get", "item19Use", "item21Get",
				"item22Get", "item23Use", "item24Get", "item24Use", "item25Get", "item26Get", "item26Use",
				"item27Get", "item27Use", "item28Get", "item28Use", "item29Get", "item29Use", "item30Get",
				"itemAll", "openingEvent", "R2_OrderQuestClear", "R5_OrderQuestClear", "R6_LoopQuestClear",
				"R7_LoopQuestClear", "room1Off", "seOff1", "sheetMove", "slimeFall", "slimeText",
				"storyEvent3", "tutorialFinish", "tutorialStart"
			}.Concat(Numbered("itemBox", 5)));
			/// <summary>
			/// These keys are coinUse_Hint1 to coinUse_Hint16, coinUse_HintMore1 to
			/// coinUse_HintMore13, and hintCoin1Get to hintCoin8Get, with the suffix placed after
			/// the number.
			/// </summary>
			public static Dictionary<string, bool> coinFlags = AllFalse(Numbered("coinUse_Hint", 16)
				.Concat(Numbered("coinUse_HintMore", 13))
				.Concat(Numbered("hintCoin", 8).Select(key => key + "Get")));
			public static Dictionary<string, bool> analytics = AllFalse(Numbered("hint", 13).Concat(Numbered("hintMore", 13)));
			public static Dictionary<string, int> count = new Dictionary<string, int>{ {"parcentage", 0}, {"questButton", 0} };
			public static Dictionary<string, int> coinCount = new Dictionary<string, int>{ {"hintCoin", 0} };

			public static int[] itemBag = new int[6];
			public static int selectedItem = 0;
			public static int nowRoom = 1;
			public static int nowArea = 1;

			/// <summary>
			/// Numbering runs from 1 to last inclusive, and a last of 0 gives no keys.
			/// </summary>
			static IEnumerable<string> Numbered(string prefix, int last){
				return Enumerable.Range(1, last).Select(i => prefix + i);
			}

			static Dictionary<string, bool> AllFalse(IEnumerable<string> keys){
				return keys.ToDictionary(key => key, key => false);
			}

			static string LoadUUID(){
				string uuid = PlayerPrefs.GetString("LS_UUID", string.Empty);
				if(uuid == string.Empty){
					uuid = Guid.NewGuid().ToString();
					PlayerPrefs.SetString("LS_UUID", uuid);
				}
				return uuid;
			}

			static int CountStart(){
				// The count is stored as a string, and int.Parse throws on stored text that is not
				// a number. On the first start "0" is read and "1" is stored; on the third start 3
				// is returned.
				int count = int.Parse(PlayerPrefs.GetString("LS_appStartCount", "0")) + 1;
				PlayerPrefs.SetString("LS_appStartCount", count.ToString());
				return count;
			}
		}
	}
}
