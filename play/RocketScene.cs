// The rocket scene: RocketGameHandler with its panels and labels, the player with its play and resume
// buttons on EasyTouch, the missile pool with its two baked prefabs, and the shared menu.
using PathologicalGames;
using UnityEngine;

public static class RocketScene
{
	/// <summary>
	/// Builds the rocket game under a fresh root, wires the player to EasyTouch, fills the missile
	/// pool's prefabs and adds the shared menu. Activation comes last, so every component wakes
	/// with its fields set.
	/// </summary>
	public static RocketGameHandler Build()
	{
		Transform root = SceneKit.Begin("Rocket");
		// At the origin, like NGUI's camera, so touches map to z 0 where the player and missiles fly;
		// the screen's 720x1280 spans world x -5.6..5.6 and y -10..10.
		SceneKit.Add<Camera>("Camera", root).orthographicSize = 10;
		UISprite background = SceneKit.Add<UISprite>("Background", root);
		background.spriteName = "background";

		var game = SceneKit.Make("Game", root).AddComponent<RocketGameHandler>();
		game.MenuPanel = Panel("MenuPanel", root);
		game.InterfacePanel = Panel("InterfacePanel", root);
		game.GamePanel = Panel("GamePanel", root);
		game.PausePanel = Panel("PausePanel", root);
		game.FadePanel = Panel("FadePanel", root);
		// The final-score label sits under root rather than in a panel and starts with the text
		// "Game Over".
		game.FinalScore = SceneKit.Add<UILabel>("FinalScore", root, 0, 3).gameObject;
		game.FinalScore.GetComponent<UILabel>().text = "Game Over";
		Transform ui = game.InterfacePanel.transform, hud = game.GamePanel.transform;
		game.RankLabel = SceneKit.Add<UILabel>("Rank", ui, 0, 9);
		game.HighestScoreLabel = SceneKit.Add<UILabel>("HighestScore", ui, 0, 8);
		game.CurrentScoreLabel = SceneKit.Add<UILabel>("Score", hud, 0, 9);
		UILabel instructions = SceneKit.Add<UILabel>("Instructions", hud, 0, -4);
		instructions.text = "Drag to dodge, lift to pause";
		game.Instructions = instructions.gameObject;
		game.Ranks = new[] { new GameRanks { RankName = "Cadet", PointRequirement = 0 }, new GameRanks { RankName = "Pilot", PointRequirement = 5 }, new GameRanks { RankName = "Ace", PointRequirement = 15 } };
		// Min and max differ by 1 in spawn rate, 1 in missile types and 1 in speed multiplier.
		// With the increases below, these gaps take 10, 4 and 10 steps.
		game.MinDifficulty = new RocketGameDifficulty { MissileSpawnRate = 1.5f, MissileTypes = 1, MissileSpeedMultiplier = 1 };
		game.MaxDifficulty = new RocketGameDifficulty { MissileSpawnRate = 0.5f, MissileTypes = 2, MissileSpeedMultiplier = 2 };
		game.DifficultyIncrease = new RocketGameDifficultyIncrease { MissileSpawnRate = 0.1f, MissileTypes = 0.25f, MissileSpeedMultiplier = 0.1f };
		game.HealthDisplay = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Three health icons at x -5, -4 and -3, on the HUD's top row at y 9.
			game.HealthDisplay[i] = SceneKit.Add<UISprite>("Health" + i, hud, -5 + i, 9).gameObject;
		}
		// One more colour than icons: the first hit shows the last colour, the fatal one the first.
		game.HealthColors = new[] { new Color(1, 0, 0), new Color(1, 0.4f, 0.4f), new Color(1, 0.7f, 0.7f), new Color(1, 0.9f, 0.9f) };
		// Like HealthColors, there are four entries, one more than the icons, running from red
		// through orange and yellow to white.
		game.TextColors = new[] { Color.red, new Color(1, 0.5f, 0), new Color(1, 1, 0), Color.white };
		game.BackgroundSprite = background.gameObject;
		// The spawn bounds, ±6.5 in x and ±11 in y, reach past the ±5.6 by ±10 span the camera
		// shows.
		game.MaxSpawnPosition = SceneKit.Make("MaxSpawnPosition", root, 6.5f, 11).transform;
		game.MinSpawnPosition = SceneKit.Make("MinSpawnPosition", root, -6.5f, -11).transform;
		game.SpawnPool = SceneKit.Add<SpawnPool>("Missiles", root);
		game.SpawnPool.poolName = "Missiles";

		var player = SceneKit.Add<PlayerController>("Player", root);
		// A sphere collider on the player gives touches and missile hits a shape to meet.
		player.gameObject.AddComponent<SphereCollider>();
		game.Player = player.transform;
		player.PlayButton = Button("PlayButton", game.MenuPanel.transform);
		player.ResumeButton = Button("ResumeButton", game.PausePanel.transform);
		// PlayButtonGO stays unset: the player's own collider takes the touches and the hits in a match.
		EasyTouch.On_TouchStart += player.OnTouchStart;
		EasyTouch.On_TouchDown += player.OnTouchDown;
		EasyTouch.On_TouchUp += player.OnTouchUp;

		Transform prefabs = SceneKit.Make("Prefabs", root).transform;
		// Objects under an inactive parent stay inactive after Activate, so the missile templates
		// never run in the scene themselves.
		prefabs.gameObject.SetActive(false);
		HomingMissile homing = Missile<HomingMissile>("HomingMissile", prefabs);
		var tracker = homing.gameObject.AddComponent<AreaTargetTracker>();
		// The tracker covers a range of 5 and tracks only the player's transform.
		tracker.range = 5;
		tracker.trackedObjects.Add(player.transform);
		homing.TurningRate = 0.05f;
		homing.MaxDuration = 6;
		homing.HomingOn = SceneKit.Make("HomingOn", homing.transform);
		homing.HomingOff = SceneKit.Make("HomingOff", homing.transform);
		// The order is fixed: the plain missile is index 0 and the homing missile index 1.
		game.MissilePrefabs = new[] { Missile<Missile>("Missile", prefabs).transform, homing.transform };

		MenuScene.Build(root, game.MenuPanel, new[] { game.MenuPanel, game.InterfacePanel });
		SceneKit.Activate(root);
		return game;
	}

	static GameObject Panel(string name, Transform root)
	{
		return SceneKit.Add<UIPanel>(name, root).gameObject;
	}

	/// <summary>
	/// A PlayButton whose loading sprite is on the same object and starts at fill 0, so nothing of
	/// it shows yet.
	/// </summary>
	static PlayButton Button(string name, Transform panel)
	{
		var button = SceneKit.Add<PlayButton>(name, panel);
		button.LoadingSprite = button.gameObject.AddComponent<UISprite>();
		button.LoadingSprite.spriteName = "loading";
		button.LoadingSprite.fillAmount = 0;
		return button;
	}

	// A pooled missile: its model, trail and a baked explosion of a growing flash and a spark burst.
	static T Missile<T>(string name, Transform prefabs) where T : Missile
	{
		// Being generic lets HomingMissile share this whole setup and add its own parts
		// afterwards.
		var missile = SceneKit.Add<T>(name, prefabs);
		missile.gameObject.AddComponent<Rigidbody>();
		missile.gameObject.AddComponent<SphereCollider>().radius = 0.3f;
		missile.MovementSpeed = 5;
		missile.ModelHolder = SceneKit.Make("ModelHolder", missile.transform).transform;
		missile.Model = SceneKit.Add<UISprite>("Model", missile.ModelHolder).gameObject;
		missile.ConstantParticles = SceneKit.Add<ParticleSystem>("ConstantParticles", missile.transform);
		var explosion = SceneKit.Add<GFXOnce>("ExplosionParticles", missile.transform);
		var flash = SceneKit.Add<FhCurveAnimation>("Flash", explosion.transform);
		// Over 0.5 s the flash scales on every axis along a straight ramp scaled by 2, from 0 to
		// 2. The sparks are one-shot with a 0.5 s lifetime.
		flash.Duration = 0.5f;
		flash.CurveList.Add(new FhCurveInfo { AnimationType = FhCurveInfo.CurveType.Scale, X = true, Y = true, Z = true, ValueScale = 2, AnimationCurve = AnimationCurve.Linear(0, 0, 1, 1) });
		var sparks = SceneKit.Add<ParticleSystem>("Sparks", explosion.transform);
		sparks.loop = false;
		sparks.startLifetime = 0.5f;
		sparks.gameObject.AddComponent<FhEffectShuriken>();
		// The parts are turned off before Bake and the explosion after it, so the prefab carries
		// the explosion and its parts inactive.
		flash.gameObject.SetActive(false);
		sparks.gameObject.SetActive(false);
		explosion.Bake();
		explosion.gameObject.SetActive(false);
		missile.ExplosionParticles = explosion;
		return missile;
	}
}
