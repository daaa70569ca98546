/*
 * Drives the rocket scene through simulated touches, frame steps and typed command lines, then
 * reads back the handler's flags, labels, colours and saved prefs. Each test builds a fresh scene
 * with RocketScene.Build. StartMatch adds a held touch at the world origin and waits for
 * MatchInProgress. ScreenAt turns world points into the pixels EasyTouch takes, and Until polls
 * for at most seconds times 60 frames.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The rocket scene: a match, the pause, the homing missile, the typed commands, and the rules under them.
public class RocketTests : SceneTest
{
	// The screen point over a world point: the camera shows world y -10..10 on 1280 pixels.
	static Vector2 ScreenAt(float x, float y)
	{
		// At 64 pixels per world unit, world (1, 1) maps to (424, 704) and the origin to (360,
		// 640).
		return new Vector2(360 + x * 64, 640 + y * 64);
	}

	// Holds the finger on the player until the match is on; missiles come every spawnRate seconds.
	static RocketGameHandler StartMatch(float spawnRate)
	{
		RocketGameHandler game = RocketScene.Build();
		// The rate is set before the touch, so it is already in place when the held finger starts
		// the match.
		game.MinDifficulty.MissileSpawnRate = spawnRate;
		EasyTouch.Touch(ScreenAt(0, 0));
		// Fails the test if 120 frames pass without the match starting.
		Assert.True(Until(() => game.MatchInProgress, 2));
		Host.Wait(0.3f);
		return game;
	}

	[Fact]
	public void HoldingThePlayerStartsAMatchThatMissilesEndAndTheHighScoreStays()
	{
		UnityEngine.Random.InitState(1);
		RocketGameHandler game = RocketScene.Build();
		UISprite fill = Host.Find("PlayButton").GetComponent<UISprite>();
		EasyTouch.Touch(ScreenAt(0, 0));
		Host.Wait(0.5f);
		// Half a second of holding fills the button past 0.3 without starting the match, so a full
		// fill takes longer than that.
		Assert.True(fill.fillAmount > 0.3f && !game.MatchInProgress);
		Assert.True(Until(() => game.MatchInProgress, 1.5f));
		Host.Wait(3.3f);
		// After 3.3 seconds of play the bold-wrapped score reads 3.
		Assert.Equal("[b]3[-]", game.CurrentScoreLabel.text);
		Assert.NotNull(Host.Find("Missile(Clone)"));

		Assert.True(Until(() => !game.HealthDisplay[2].activeSelf, 20));
		Host.Wait(0.3f);
		// The background tint after the first hit is HealthColors[3], the same index the per-hit
		// test expects for hit 1.
		Assert.Equal(game.HealthColors[3], game.BackgroundSprite.GetComponent<UISprite>().color);
		Assert.True(Until(() => !game.MatchInProgress, 60));
		EasyTouch.Release();
		// Substring(3) drops the leading "[b]" and Replace drops "[-]", so "[b]12[-]" becomes 12.
		int score = int.Parse(game.CurrentScoreLabel.text.Substring(3).Replace("[-]", ""));
		Host.Wait(3);
		Assert.True(game.MenuPanel.activeSelf && !game.GamePanel.activeSelf);
		int high = PlayerPrefs.GetInt("hScore");
		// Each test has its own prefs file, so the stored high score can only come from this
		// match.
		Assert.True(high == score && high >= 5);
		// Picks the last rank whose requirement the score meets; Last throws if no rank qualifies.
		string rank = game.Ranks.Last(r => r.PointRequirement <= high).RankName;
		string highLabel = "Highest Score: [b]" + high + "[-]";
		Assert.Equal(highLabel, game.HighestScoreLabel.text);
		Assert.Equal(rank, game.RankLabel.text);

		// A rebuilt scene must show the same high score and rank, read back from PlayerPrefs.
		game = RocketScene.Build();
		Assert.Equal(highLabel, game.HighestScoreLabel.text);
		Assert.Equal(rank, game.RankLabel.text);
	}

	[Fact]
	public void LiftingTheFingerPausesAndHoldingTheResumeButtonResumes()
	{
		RocketGameHandler game = StartMatch(100);
		EasyTouch.Move(ScreenAt(1, 1));
		Host.Wait(0.5f);
		EasyTouch.Release();
		// One frame after the finger lifts, the game is paused and the time scale is 0.
		Host.Frames(1);
		Assert.True(game.GamePaused && game.PausePanel.activeSelf);
		Assert.Equal(0, Time.timeScale);
		// The resume button is placed at the world point where the finger left, (1, 1).
		Assert.Equal(new Vector3(1, 1, 0), Host.Find("ResumeButton").transform.position);
		string score = game.CurrentScoreLabel.text;
		Host.Wait(2);
		Assert.Equal(score, game.CurrentScoreLabel.text);

		// Touching the resume button at its own point, 0.5 seconds is not enough to resume, but 2
		// seconds in all is.
		EasyTouch.Touch(ScreenAt(1, 1));
		Host.Wait(0.5f);
		Assert.True(game.GamePaused);
		Assert.True(Until(() => !game.GamePaused, 1.5f));
		Assert.Equal(1, Time.timeScale);
		Host.Wait(1.1f);
		Assert.False(game.PausePanel.activeSelf);
		Assert.NotEqual(score, game.CurrentScoreLabel.text);
	}

	[Fact]
	public void TheHomingMissileTurnsOnlyWithinRangeAndExplodesAfterMaxDuration()
	{
		RocketGameHandler game = StartMatch(100);
		EasyTouch.Move(ScreenAt(-4, 0));
		Host.Wait(0.1f);
		// Spawned at (4, 8) while the player is at (-4, 0).
		var missile = game.SpawnPool.Spawn(game.MissilePrefabs[1], new Vector3(4, 8, 0), Quaternion.identity).GetComponent<HomingMissile>();
		float spawned = Time.time;
		var body = missile.GetComponent<Rigidbody>();
		Vector3 straight = body.velocity;
		// Out of range the player is dodged in vain: the missile flies straight on.
		EasyTouch.Move(ScreenAt(4, 0));
		Host.Wait(0.8f);
		Assert.Equal(straight, body.velocity);
		Assert.True(missile.HomingOff.activeSelf && !missile.HomingOn.activeSelf);

		// Within range it turns toward the player.
		EasyTouch.Move(ScreenAt(-3, 3));
		Host.Wait(0.2f);
		Assert.True(missile.HomingOn.activeSelf && !missile.HomingOff.activeSelf);
		Vector3 toPlayer = (game.Player.position - missile.transform.position).normalized;
		// Homing is shown when the velocity points more toward the player than the starting
		// heading did.
		Assert.True(Vector3.Dot(body.velocity.normalized, toPlayer) > Vector3.Dot(straight.normalized, toPlayer));

		EasyTouch.Move(ScreenAt(4, -8));
		// The player is sent far away, then time runs to 5.6 seconds after the spawn; the missile
		// must still be whole there and exploded by 6.1 seconds.
		Host.Wait(5.6f - (Time.time - spawned));
		Assert.True(missile.Model.activeSelf);
		Host.Wait(0.5f);
		Assert.False(missile.Model.activeSelf);
		Assert.True(missile.ExplosionParticles.gameObject.activeSelf);
		Assert.Equal(Vector3.zero, body.velocity);
		// All three health icons remain, so the timed explosion did no damage.
		Assert.Equal(3, game.HealthDisplay.Count(h => h.activeSelf));
	}

	[Fact]
	public void TypedCommandsStartAMatchAndPauseItAndABadLineOnlyPrintsTheUsage()
	{
		RocketGameHandler game = RocketScene.Build();
		var output = new StringWriter();
		// Two lines, "fly 1 2" and "wait x", are bad and print the usage. "touch 360 640" holds
		// the world origin for 2 seconds, enough to start a match, and "release" pauses it. The
		// test expects nothing after "quit" to run.
		Host.Run(new StringReader("fly 1 2\nwait x\ntouch 360 640\nwait 2\nrelease\nshow\nquit\nwait 5\n"), output);
		Assert.True(game.MatchInProgress && game.GamePaused);
		Assert.Equal(2, output.ToString().Split('\n').Count(line => line.TrimEnd() == Host.Usage));
		Assert.Contains("PausePanel", output.ToString());
		// Unscaled time under 2.1 seconds shows the closing "wait 5" never ran.
		Assert.True(Time.unscaledTime < 2.1f);
	}

	// Spawn delay shrinks and speed and types grow with the level, each stopping at MaxDifficulty.
	[Theory]
	[InlineData(0, 1.5f, 1, 1f)]
	[InlineData(2, 1.3f, 1, 1.2f)]
	[InlineData(4, 1.1f, 2, 1.4f)]
	[InlineData(20, 0.5f, 2, 2f)]
	public void DifficultyFollowsTheLevelUpToMax(int level, float spawnRate, int types, float speed)
	{
		RocketGameHandler game = RocketScene.Build();
		game.StartingDifficulty = level;
		// PlayButton starts the match directly, without a held touch.
		game.PlayButton();
		Host.Wait(0.3f);
		// From the data, the spawn rate drops 0.1 per level from 1.5 and the speed rises 0.1 per
		// level from 1; level 20 would give -0.5 and 3 but stops at 0.5 and 2.
		Assert.Equal(spawnRate, game.CurrentDifficulty.MissileSpawnRate, 3);
		Assert.Equal(types, game.CurrentDifficulty.MissileTypes);
		Assert.Equal(speed, game.CurrentDifficulty.MissileSpeedMultiplier, 3);
	}

	// Colours are indexed by the health before the hit; the hit after the last icon ends the match.
	[Fact]
	public void EachHitTakesAnIconAndTintsByTheHealthBeforeIt()
	{
		RocketGameHandler game = StartMatch(100);
		UISprite background = game.BackgroundSprite.GetComponent<UISprite>();
		for (int hit = 1; hit <= 4; hit++)
		{
			game.DamagePlayer();
			Host.Wait(0.6f);
			// Hit h uses index 4 - h, so hits 1 to 4 use colours 3, 2, 1 and 0.
			Assert.Equal(game.HealthColors[4 - hit], background.color);
			Assert.Equal(game.TextColors[4 - hit], game.CurrentScoreLabel.color);
			// Icons go 2, 1, 0 and stay at 0 on the fourth hit, which ends the match.
			Assert.Equal(System.Math.Max(3 - hit, 0), game.HealthDisplay.Count(h => h.activeSelf));
			Assert.Equal(hit < 4, game.MatchInProgress);
		}
		Assert.Equal(1f, game.FinalScore.GetComponent<UILabel>().alpha);
	}

	// The play button fills only while the finger is on the player and drains once it leaves.
	[Fact]
	public void ThePlayButtonFillsUnderTheFingerOnlyAndDrainsWhenLifted()
	{
		RocketGameHandler game = RocketScene.Build();
		UISprite fill = Host.Find("PlayButton").GetComponent<UISprite>();
		EasyTouch.Touch(ScreenAt(3, -3));
		Host.Wait(1);
		// A finger at world (3, -3), off the player, leaves the fill at 0 for a whole second.
		Assert.Equal(0, fill.fillAmount);
		EasyTouch.Move(ScreenAt(0, 0));
		Host.Wait(0.5f);
		float held = fill.fillAmount;
		// Half a second on the player fills 0.3 to 0.4, about 0.6 to 0.8 per second.
		Assert.InRange(held, 0.3f, 0.4f);
		EasyTouch.Release();
		Host.Wait(0.1f);
		// Within 0.1 seconds of lifting, the fill must drop by at least 0.1, so it drains faster
		// than it fills, and it is empty 0.5 seconds later.
		Assert.InRange(fill.fillAmount, 0.05f, held - 0.1f);
		Host.Wait(0.5f);
		Assert.Equal(0, fill.fillAmount);
		Assert.False(game.MatchInProgress);
	}
}
