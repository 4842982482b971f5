/*
 * Keeps running tweens in one dictionary keyed by name. Loop is meant to be called once per frame:
 * it advances each tween, passes the interpolated value to onUpdate, and drops the tween when it
 * finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.dornetro.unityLibraries
{
	public partial class LS {
		/// <summary>
		/// Named tweens that LS.Loop advances by Time.deltaTime. A new start under a running name
		/// replaces that tween, whose onComplete then never runs.
		/// </summary>
		public class Easing {
			/// <summary>
			/// Loop interpolates linearly whatever type EasyStart receives.
			/// </summary>
			public enum Type { Linear }

			class Tween {
				public float duration, from, to, time;
				public Action<float> onUpdate;
				public Action onComplete;
			}

			static Dictionary<string, Tween> tweens = new Dictionary<string, Tween>();

			public static void EasyStart(string name, Type type, float duration, float from, float to, Action<float> onUpdate, Action onComplete){
				tweens[name] = new Tween{ duration = duration, from = from, to = to, onUpdate = onUpdate, onComplete = onComplete };
			}

			public static void Loop(){
				// Loop walks a copy, so callbacks can start or replace tweens without breaking the
				// enumeration. The check skips entries removed or replaced earlier in this pass,
				// so a replacement starts advancing on the next frame.
				foreach(KeyValuePair<string, Tween> pair in tweens.ToList()){
					Tween tween;
					if(!tweens.TryGetValue(pair.Key, out tween) || tween != pair.Value){
						continue;
					}
					tween.time += Time.deltaTime;
					// With duration 0.5 going from 0 to 10, after 0.2 s the rate is 0.4 and
					// onUpdate gets 4. The clamp makes the final call exactly to.
					float rate = Math.Min(tween.time / tween.duration, 1f);
					tween.onUpdate(tween.from + (tween.to - tween.from) * rate);
					if(rate >= 1f){
						// The tween is removed before onComplete runs, so a callback that restarts
						// the same name keeps its new tween.
						tweens.Remove(pair.Key);
						tween.onComplete();
					}
				}
			}
		}
	}
}
