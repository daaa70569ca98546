/*
 * Inspector data: a difficulty snapshot and per-level increments. The MissileTypes increment is a
 * float so fractional steps add up across levels.
 */
using System;
using UnityEngine;
[Serializable]
public class RocketGameDifficulty
{
	public float MissileSpawnRate;
	public int MissileTypes;
	public float MissileSpeedMultiplier;
}
[Serializable]
public class RocketGameDifficultyIncrease
{
	public float MissileSpawnRate;
	public float MissileTypes;
	public float MissileSpeedMultiplier;
}
