// Stand-in for the Master Audio plug-in (DarkTonic.MasterAudio): mute state and playlist volumes,
// faded by the scene component's Update; there is no sound device, so nothing is played.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class AudioEventGroup
	{
	}

	public class MasterAudio : MonoBehaviour
	{
		// Name under which the main playlist's volume is kept.
		public const string MainPlaylist = "";

		private static readonly Dictionary<string, float> _volumes = new Dictionary<string, float>();
		private static readonly Dictionary<string, float> _targets = new Dictionary<string, float>();
		private static readonly Dictionary<string, float> _rates = new Dictionary<string, float>();
		private static MasterAudio _instance;

		public static bool IsMuted { get; private set; }

		static MasterAudio()
		{
			Engine.Resetting += () =>
			{
				_volumes.Clear();
				_targets.Clear();
				_rates.Clear();
				_instance = null;
				IsMuted = false;
			};
		}

		public static float GetPlaylistVolume(string playlistControllerName = MainPlaylist)
		{
			float volume;
			return _volumes.TryGetValue(playlistControllerName, out volume) ? volume : 1f;
		}

		public static void MuteEverything()
		{
			IsMuted = true;
			Debug.Log("MasterAudio: muted");
		}

		public static void UnmuteEverything()
		{
			IsMuted = false;
			Debug.Log("MasterAudio: unmuted");
		}

		public static void FadePlaylistToVolume(float targetVolume, float fadeTime)
		{
			Fade(MainPlaylist, targetVolume, fadeTime);
			Debug.Log("MasterAudio: playlist volume " + targetVolume + " over " + fadeTime + " s");
		}

		public static void FadePlaylistToVolume(string playlistControllerName, float targetVolume, float fadeTime)
		{
			Fade(playlistControllerName, targetVolume, fadeTime);
			Debug.Log("MasterAudio: playlist " + playlistControllerName + " volume " + targetVolume + " over " + fadeTime + " s");
		}

		public static void StopPlaylist(string playlistControllerName)
		{
			// Stopping here only cancels the playlist's pending fade and keeps its volume where it
			// is, whereas Master Audio stops the playlist's music.
			_targets.Remove(playlistControllerName);
			Debug.Log("MasterAudio: playlist " + playlistControllerName + " stopped");
		}

		private static void Fade(string name, float target, float seconds)
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<MasterAudio>();
			}
			if (seconds <= 0f || _instance == null)
			{
				_targets.Remove(name);
				_volumes[name] = target;
				return;
			}
			_targets[name] = target;
			_rates[name] = Mathf.Abs(target - GetPlaylistVolume(name)) / seconds;
		}

		// Audio fades run on unscaled time, so a paused game still fades its music.
		private void Update()
		{
			if (_instance == null)
			{
				_instance = this;
			}
			if (_instance != this)
			{
				return;
			}
			foreach (var name in new List<string>(_targets.Keys))
			{
				float volume = Mathf.MoveTowards(GetPlaylistVolume(name), _targets[name], _rates[name] * Time.unscaledDeltaTime);
				_volumes[name] = volume;
				if (volume == _targets[name])
				{
					_targets.Remove(name);
				}
			}
		}
	}
}
