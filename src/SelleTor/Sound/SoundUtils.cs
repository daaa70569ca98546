/*
 * Fades a MasterAudio playlist to silence over half a second, stops it, then restores full volume.
 * It must be run as a coroutine.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using UnityEngine;

namespace SelleTor.Sound
{
	public static class SoundUtils
	{
		public static IEnumerator StopPlaylist(string playlistControllerName)
		{
			MasterAudio.FadePlaylistToVolume(playlistControllerName, 0, 0.5f);
			
			yield return new WaitForSeconds(0.5f);
			
			MasterAudio.StopPlaylist(playlistControllerName);
			MasterAudio.FadePlaylistToVolume(playlistControllerName, 1, 0);
		}
	}
}
