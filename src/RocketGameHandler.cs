/*
 * Runs the dodge-the-missiles match on top of the base GameHandler. After the base start sequence,
 * it resets health and starts four coroutines: hiding instructions, raising difficulty, spawning
 * missiles and counting score, the last three looping while _matchInProgress. A difficulty level
 * counter is turned into CurrentDifficulty by clamping between MinDifficulty and MaxDifficulty,
 * and missiles read that for speed. DamagePlayer removes health icons and calls GameOver once
 * health drops below zero. Pausing sets Time.timeScale to 0, which also stalls every scaled
 * WaitForSeconds loop until resume.
 */
using Holoville.HOTween;
using PathologicalGames;
using System.Collections;
using UnityEngine;

public class RocketGameHandler : GameHandler {

	#region Public Variables


	public GameObject PausePanel;
	/// <summary>
	/// Checked after each wait by the score, difficulty and spawn loops, so paused seconds are
	/// skipped.
	/// </summary>
	public bool GamePaused { get; private set; }

	//Used to define in inspector what the difference between max and min difficulty is.
	public RocketGameDifficulty MaxDifficulty;
	public RocketGameDifficulty MinDifficulty;
	public RocketGameDifficultyIncrease DifficultyIncrease;

	/// <summary>
	/// Kept so that pausing again during the 0.2 s resume fade stops the pending panel
	/// deactivation.
	/// </summary>
	private Coroutine ResumeGameCoroutine;

	public float DifficultyIncreaseDelay = 4f;
	/// <summary>
	/// Created once in Awake and updated in place, so missiles reading CurrentDifficulty see every
	/// change.
	/// </summary>
	private RocketGameDifficulty _currentDifficulty;
	public RocketGameDifficulty CurrentDifficulty
	{
		get
		{
			return _currentDifficulty;
		}
	}

	//--- Gameplay ---
	public Transform Player;
	public Transform[] MissilePrefabs;
	public Transform MaxSpawnPosition;
	public Transform MinSpawnPosition;
	public SpawnPool SpawnPool;

	public Color[] HealthColors;
	public Color[] TextColors;
	public GameObject[] HealthDisplay;
	public GameObject BackgroundSprite;
	private int _playerHealth;
	public GameObject FinalScore;
	public GameObject Instructions;

	#endregion

	#region Private Variables

	private static RocketGameHandler _instance;
	/// <summary>
	/// Falls back to a scene search only if accessed before Awake has assigned the instance.
	/// </summary>
	public static RocketGameHandler Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<RocketGameHandler>();
			}
			return _instance;
		}
	}
	protected override void Awake()
	{
		base.Awake();
		// Zero-duration tweens make the final score and pause panel transparent immediately.
		TweenAlpha.Begin(FinalScore, 0f, 0f);
		TweenAlpha.Begin(PausePanel, 0f, 0f);
		PausePanel.SetActive(false);
		for (int i = 0; i < HealthDisplay.Length; i++)
		{
			// Health icons start at zero scale and grow in when a match starts.
			TweenScale.Begin(HealthDisplay[i], 0f, Vector3.zero);
		}
		_instance = this;
		_currentDifficulty = new RocketGameDifficulty();

	}

	protected override IEnumerator RunStartGame()
	{
		// Waits for the base start sequence so that setup happens only after it finishes.
		yield return StartCoroutine(base.RunStartGame());
		UpdateDifficulty();
		Player.localScale = Vector3.one * .5f;
		// Health equals the icon count, so every icon stands for one hit the player can survive.
		_playerHealth = HealthDisplay.Length;
		for (int i = 0; i < HealthDisplay.Length; i++)
		{
			HealthDisplay[i].SetActive(true);
			TweenScale.Begin(HealthDisplay[i], 1f, Vector3.one);
		}
		StartCoroutine(HideInstructions());
		StartCoroutine(DifficultyIncreaser());
		StartCoroutine(SpawnMissiles());
		StartCoroutine(ScoreCount());
	}
	protected override IEnumerator MatchEndAnimations()
	{

		yield return StartCoroutine(base.MatchEndAnimations());

	}
	protected override void MatchEndMenuSwitch()
	{
		base.MatchEndMenuSwitch();
		Player.localScale = Vector3.one * 1f;
		TweenAlpha.Begin(FinalScore, 0f, 0f);
		TweenAlpha.Begin(Instructions, 0f, 1f);
	}


	#endregion

	public void PauseGame()
	{
		if (ResumeGameCoroutine != null)
		{
			StopCoroutine(ResumeGameCoroutine);
		}
		GamePaused = true;
		PausePanel.SetActive(true);
		TweenAlpha.Begin(PausePanel, .2f, 1f);
		// A time scale of 0 also freezes the scaled WaitForSeconds in every match coroutine.
		Time.timeScale = 0f;
	}
	public void ResumeGame()
	{
		ResumeGameCoroutine = StartCoroutine(RunResumeGame());
		GamePaused = false;
	}
	private IEnumerator RunResumeGame()
	{
		TweenAlpha.Begin(PausePanel, .2f, 0f);
		// Time is restored before the wait, because a scaled wait at time scale 0 would never end.
		Time.timeScale = 1f;
		yield return new WaitForSeconds(.2f);
		PausePanel.SetActive(false);
	}


	#region Score
	private IEnumerator HideInstructions()
	{
		yield return new WaitForSeconds(5f);
		TweenAlpha.Begin(Instructions, .5f, 0f);
	}

	private IEnumerator ScoreCount()
	{
		while (_matchInProgress)
		{
			yield return new WaitForSeconds(1);
			// A point is added once per unpaused second while the match lasts.
			if (GamePaused || !_matchInProgress)
			{
				continue;
			}
			_currentScore++;
			UpdateScoreLabels();
		}
	}

	private IEnumerator DifficultyIncreaser()
	{
		while (_matchInProgress)
		{
			yield return new WaitForSeconds(DifficultyIncreaseDelay);
			// Pausing skips the increment, but the timer keeps running only at scale 1, so paused
			// time does not count.
			if (GamePaused)
			{
				continue;
			}
			_currentDifficultyLevel++;
			UpdateDifficulty();
		}
	}

	private void UpdateDifficulty()
	{
		// The spawn interval shrinks with level but never below the max difficulty's interval: Min
		// 2, step 0.1, Max 0.5 at level 5 gives max(1.5, 0.5) = 1.5 s.
		_currentDifficulty.MissileSpawnRate = Mathf.Max(MinDifficulty.MissileSpawnRate - _currentDifficultyLevel * DifficultyIncrease.MissileSpawnRate, MaxDifficulty.MissileSpawnRate);
		_currentDifficulty.MissileSpeedMultiplier = Mathf.Min(MinDifficulty.MissileSpeedMultiplier + _currentDifficultyLevel * DifficultyIncrease.MissileSpeedMultiplier, MaxDifficulty.MissileSpeedMultiplier);
		// The float step is floored after multiplying: with Min 1, step 0.25 and Max 3, level 6
		// gives 1 + floor(1.5) = 2 types.
		_currentDifficulty.MissileTypes = Mathf.Min(MinDifficulty.MissileTypes + Mathf.FloorToInt(_currentDifficultyLevel * DifficultyIncrease.MissileTypes), MaxDifficulty.MissileTypes);
	}

	#endregion
	
	public IEnumerator SpawnMissiles()
	{
		while (_matchInProgress)
		{

			// The interval is read on each pass, so a difficulty change applies from the next
			// spawn.
			yield return new WaitForSeconds(_currentDifficulty.MissileSpawnRate);
			if (GamePaused)
			{
				continue;
			}
			if (SpawnPool == null)
			{
				// Uses the pool named "Missiles" when none is assigned in the inspector.
				SpawnPool = PoolManager.Pools["Missiles"];
			}
			Vector3 spawnPoint = new Vector3(Random.Range(MinSpawnPosition.localPosition.x, MaxSpawnPosition.localPosition.x), Random.Range(MinSpawnPosition.localPosition.y, MaxSpawnPosition.localPosition.y), Random.Range(MinSpawnPosition.localPosition.z, MaxSpawnPosition.localPosition.z));
			// The integer overload excludes 3, so side is 0, 1 or 2. The random point is moved
			// onto the top (max y), right (max x) or left (min x) face of the spawn box.
			int side = Random.Range(0, 3);
			switch (side)
			{
				case 0:
					spawnPoint.y = MaxSpawnPosition.localPosition.y;
					break;
				case 1:
					spawnPoint.x = MaxSpawnPosition.localPosition.x;
					break;
				case 2:
					spawnPoint.x = MinSpawnPosition.localPosition.x;
					break;
			}
			// The upper bound is excluded, so only the first MissileTypes prefabs can spawn.
			// MissileTypes must not exceed MissilePrefabs.Length.
			SpawnPool.Spawn(MissilePrefabs[Random.Range(0, _currentDifficulty.MissileTypes)], spawnPoint, Quaternion.identity);
		}
	}

	public void DamagePlayer()
	{
		_playerHealth--;
		// The colour arrays are indexed by health + 1, which runs from the icon count down to 0.
		// They therefore need one more entry than HealthDisplay.
		TweenColor.Begin(BackgroundSprite, .5f, HealthColors[_playerHealth + 1]);
		TweenColor.Begin(CurrentScoreLabel.gameObject, .5f, TextColors[_playerHealth + 1]);
		// With 3 icons the player survives 3 hits; the 4th takes health to -1 and ends the game.
		if (_playerHealth < 0)
		{
			TweenAlpha.Begin(FinalScore, .5f, 1f);
			GameOver();
		}
		else
		{
			StartCoroutine(RunDamagePlayer());
		}
	}

	private IEnumerator RunDamagePlayer()
	{
		// Captured so that another hit during the 0.2 s wait cannot change which icon is hidden.
		var curPlayerHealth = _playerHealth;
		// The icon index equals the new health, so icons disappear from the last one down: with 3
		// icons, the first hit hides HealthDisplay[2].
		TweenScale.Begin(HealthDisplay[curPlayerHealth], .2f, Vector3.zero);
		yield return new WaitForSeconds(.2f);
		HealthDisplay[curPlayerHealth].SetActive(false);
	}
}
