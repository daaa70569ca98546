/*
 * Asset that holds the music and ambience dictionaries together.
 */
using UnityEngine;

namespace SelleTor.Sound
{
	public class SoundListScriptableObject : ScriptableObject
	{
		public SelleTor.Sound.MusicListDictionary MusicList;
		public SelleTor.Sound.AmbienceListDictionary AmbienceList;
	}
}
