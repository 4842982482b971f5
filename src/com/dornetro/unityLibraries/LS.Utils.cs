using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.dornetro.unityLibraries
{
	public partial class LS {
		public interface IAdParamSet {
			string key { get; set; }
			AdBase GenerateAd();
		}

		public class WebViewManager {
			static int latestPluginIndex = 0;

			//WebViewごとに新しい番号を振る
			public static int GetPluginIndex(){
				return latestPluginIndex++;
			}
		}

		public class GameObjectUtils {
			/// <summary>
			/// Every object below root, by name. Where two share a name, the first one met going
			/// down the tree is kept.
			/// </summary>
			public static Dictionary<string, GameObject> FindAllChildrenGameObject(GameObject root){
				return FindAllChildrenGameObject(root.transform);
			}

			public static Dictionary<string, GameObject> FindAllChildrenGameObject(Transform root){
				Dictionary<string, GameObject> children = new Dictionary<string, GameObject>();
				AddChildren(root, children);
				return children;
			}

			static void AddChildren(Transform parent, Dictionary<string, GameObject> children){
				foreach(Transform child in parent){
					if(!children.ContainsKey(child.name)){
						children[child.name] = child.gameObject;
					}
					AddChildren(child, children);
				}
			}
		}

		public class ImageUtils {
			public static void ChangeSprite(GameObject target, string spriteName){
				target.GetComponent<UISprite>().spriteName = spriteName;
			}

			public static void ChangeSprite(Transform target, string spriteName){
				ChangeSprite(target.gameObject, spriteName);
			}

			/// <summary>
			/// Loads the atlas material and its sprite list (the atlas JSON) into the object's atlas.
			/// </summary>
			public static void ChangeAtlasTexture(GameObject atlasHolder, string materialResource, string textResource){
				UIAtlas atlas = atlasHolder.GetComponent<UIAtlas>();
				atlas.spriteMaterial = Resources.Load<Material>(materialResource);
				NGUIJson.LoadSpriteData(atlas, Resources.Load<TextAsset>(textResource));
			}

			/// <summary>
			/// Puts the number on digit sprites "number0".."number9": digits[0] takes the ones,
			/// digits[1] the tens and so on, with leading zeros. Digits beyond the last are cut off.
			/// </summary>
			public static void SetImageNumbers(int value, Transform[] digits){
				int rest = Math.Abs(value);
				foreach(Transform digit in digits){
					ChangeSprite(digit, "number" + (rest % 10));
					rest /= 10;
				}
			}
		}

		public class Input {
			/// <summary>
			/// The finger's screen position in LS's base coordinates: the 720x1120 stage fitted to
			/// the screen, origin at the centre, y up.
			/// </summary>
			public static Vector3 GetMousePosition(){
				float scale = Math.Min(Screen.width / dornetroUnityPlugin2.BASE_WIDTH, Screen.height / dornetroUnityPlugin2.BASE_HEIGHT);
				Vector3 mouse = UnityEngine.Input.mousePosition;
				return new Vector3((mouse.x - Screen.width / 2f) / scale, (mouse.y - Screen.height / 2f) / scale, 0);
			}
		}
	}
}
