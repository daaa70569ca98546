/*
 * Inspector-serializable mapping from MusicList keys to string values.
 */
using System;
using UnityEngine;

namespace SelleTor.Sound
{
	[Serializable]
	public class MusicListDictionary : SerializableDictionary<SelleTor.Sound.MusicList, string>
	{
		// Nothing to add..
	}

}
