using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.dornetro.unityLibraries
{
	public partial class LS {
		/// <summary>
		/// A tap on the object sends it NGUI's OnClick message, which runs the action set for that
		/// trigger. Setting an action again for the same object and trigger replaces it.
		/// </summary>
		public class ClickEvent {
			static List<Listener> listeners = new List<Listener>();

			public class Listener : MonoBehaviour {
				public Dictionary<UIButtonMessage.Trigger, Action> actions = new Dictionary<UIButtonMessage.Trigger, Action>();

				void OnClick(){
					Action action;
					if(actions.TryGetValue(UIButtonMessage.Trigger.OnClick, out action)){
						action();
					}
				}
			}

			public static void SetOnClickEvent(GameObject target, Action action, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick){
				Listener listener = target.GetComponent<Listener>();
				if(listener == null){
					listener = target.AddComponent<Listener>();
					listeners.Add(listener);
				}
				listener.actions[trigger] = action;
			}

			public static void SetOnClickEvent(Transform target, Action action, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick){
				SetOnClickEvent(target.gameObject, action, trigger);
			}

			public static void RefreshAllSetting(){
				foreach(Listener listener in listeners){
					UnityEngine.Object.Destroy(listener);
				}
				listeners.Clear();
			}
		}
	}
}
