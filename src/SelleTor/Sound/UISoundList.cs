/*
 * Sound identifier enums for ambience, music and UI sounds, each with None as 0.
 */
using UnityEngine;

namespace SelleTor.Sound
{
	public enum AmbienceList
	{
		None,
		Graveyard,
		HowlingWoods
	}
	public enum MusicList
	{
		None,
		Menu,
		Mines
	}
	public enum UISoundList
	{
		None,
		Click
	}
}
