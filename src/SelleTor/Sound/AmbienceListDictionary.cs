/*
 * Inspector-serializable mapping from AmbienceList keys to string values.
 */
using System;
using UnityEngine;

namespace SelleTor.Sound
{
	[Serializable]
	public class AmbienceListDictionary : SerializableDictionary<SelleTor.Sound.AmbienceList, string>
	{
		// Nothing to add..
	}
}
