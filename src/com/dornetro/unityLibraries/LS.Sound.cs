using System.Collections.Generic;
using UnityEngine;

namespace com.dornetro.unityLibraries
{
	public partial class LS {
		/// <summary>
		/// One music channel and numbered sound-effect channels (0 voice, 1 effects), each an audio
		/// source on the "LS_Sound" object. Clips come from Resources by path.
		/// </summary>
		public class Sound {
			const int BGM = -1;
			static GameObject speaker;
			static Dictionary<int, AudioSource> sources = new Dictionary<int, AudioSource>();

			static AudioSource Source(int channel){
				if(speaker == null){
					speaker = new GameObject("LS_Sound");
					UnityEngine.Object.DontDestroyOnLoad(speaker);
				}
				AudioSource source;
				if(!sources.TryGetValue(channel, out source)){
					source = speaker.AddComponent<AudioSource>();
					sources[channel] = source;
				}
				return source;
			}

			static void Play(AudioSource source, string resource, bool loop, float volume){
				source.clip = Resources.Load<AudioClip>(resource);
				source.loop = loop;
				source.volume = volume;
				source.Play();
			}

			/// <summary>
			/// The clip already playing goes on undisturbed, so this can be called every frame.
			/// </summary>
			public static void PlayBGM(string resource, bool loop, float volume = 1){
				AudioSource source = Source(BGM);
				if(source.isPlaying && source.clip.name == resource){
					return;
				}
				Play(source, resource, loop, volume);
			}

			public static void StopBGM(){
				Source(BGM).Stop();
			}

			public static void PlaySE(string resource, int channel, float volume = 1){
				Play(Source(channel), resource, false, volume);
			}

			public static void StopSE(int channel){
				Source(channel).Stop();
			}

			public static void RefreshAllSetting(){
				foreach(AudioSource source in sources.Values){
					source.Stop();
				}
			}
		}
	}
}
