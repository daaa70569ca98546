// The effects toolkit's example scene: a character whose clips play and stop a looping aura and a
// trail, a repeater cycling a burst, a staged effect, FXMaker parts, a self-hiding decal, a screen capture.
using System.Collections.Generic;
using UnityEngine;

public static class FxScene
{
	static AnimationCurve Rise() { return AnimationCurve.Linear(0, 0, 1, 1); }

	static FhCurveInfo Curve(FhCurveInfo.CurveType type, float scale, bool x = true, bool y = false, bool z = false)
	{
		return new FhCurveInfo { AnimationType = type, AnimationCurve = Rise(), ValueScale = scale, X = x, Y = y, Z = z, Local = true, FromColor = Color.white, ToColor = Color.red };
	}

	static FhPositionCurve Axis(float scale, bool x, bool y = false, bool z = false)
	{
		return new FhPositionCurve { AnimationCurve = Rise(), ValueScale = scale, X = x, Y = y, Z = z };
	}

	// A blank particle material with the colour and dissolve properties and a texture.
	static Material Art()
	{
		var m = new Material(Shader.Find("Particles/Additive")) { mainTexture = new Texture2D(1, 1) };
		m.SetColor("_TintColor", Color.white);
		m.SetFloat("_DissolveFactor", 0);
		return m;
	}

	static T Effect<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
	{
		GameObject go = SceneKit.Make(name, parent, x, y);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static FhCurveAnimation UvStrip<T>(string name, Transform parent, float delay) where T : Renderer
	{
		var fx = Effect<FhCurveAnimation>(name, parent);
		fx.gameObject.AddComponent<T>().sharedMaterial = Art();
		fx.StartDelay = delay;
		fx.Duration = 0.4f;
		fx.LineUv = typeof(T) == typeof(LineRenderer);
		fx.TrailUv = typeof(T) == typeof(TrailRenderer);
		fx.CurveList.Add(Curve(FhCurveInfo.CurveType.TextureUv, 2));
		return fx;
	}

	static AnimationClip Clip(string name, float length, float time, string function, int parameter = 0)
	{
		var clip = new AnimationClip { name = name, length = length };
		clip.AddEvent(new AnimationEvent { time = time, functionName = function, intParameter = parameter });
		return clip;
	}

	static Animator Animated(GameObject go, params AnimationClip[] clips)
	{
		var animator = go.AddComponent<Animator>();
		animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips };
		return animator;
	}

	public static Transform Build()
	{
		Transform root = SceneKit.Begin("Fx");

		// The staged effect: three stages of position, rotation and scale; the trail aims at it.
		GameObject staged = SceneKit.Make("Staged", root, 4, 0);
		var info = staged.AddComponent<FhEffectInfo>();
		info.Stages = new List<FhBaseStage> { new FhBaseStage { Duration = 1, NextStageInterval = 0.5f }, new FhBaseStage { Duration = 1 }, new FhBaseStage { Duration = 1 } };
		staged.AddComponent<FhPositionAnimation>().Stages = new List<FhPositionStage>
		{
			new FhPositionStage { CurveList = { Axis(6, true), Axis(0, false, true) } },
			new FhPositionStage { CurveList = { Axis(2, false, true), Axis(6, true) } },
			new FhPositionStage { CurveList = { Axis(4, true), Axis(0, false, true) } },
		};
		staged.AddComponent<FhRotationAnimation>().Stages = new List<FhRotationStage>
		{
			new FhRotationStage { CurveList = { Axis(90, false, false, true) } },
			new FhRotationStage { CurveList = { Axis(180, false, false, true) } },
			new FhRotationStage { CurveList = { Axis(0, false, false, true) } },
		};
		var scale = staged.AddComponent<FhScaleAnimation>();
		scale.IsMultiplier = true;
		scale.Stages = new List<FhScaleStage>
		{
			new FhScaleStage { CurveList = { Axis(2, true, true, true) } },
			new FhScaleStage { CurveList = { Axis(1, true, true, true) } },
			new FhScaleStage { CurveList = { Axis(0.5f, true, true, true) } },
		};
		info.BakeEffects();

		// The character: its Attack clip plays effect 0 and its Interrupted clip stops it.
		GameObject character = SceneKit.Make("Character", root, -4, 0);
		Transform hand = SceneKit.Make("Hand", character.transform, 1, 1).transform;
		Animator charAnimator = Animated(character, Clip("Attack", 0.5f, 0.2f, "NewEvent", 0), Clip("Interrupted", 0.3f, 0.1f, "NewEvent", 100));
		var messager = character.AddComponent<AnimationMessager>();

		GameObject effects = SceneKit.Make("Effects", root);
		messager.TargetObject = effects;

		// The aura: a loop whose curve animation has a curve of every kind.
		var aura = Effect<GFXLoop>("Aura", effects.transform, -4, 0);
		var glow = Effect<FhCurveAnimation>("Glow", aura.transform);
		glow.Duration = 1;
		glow.Repeat = true;
		glow.FadeDuration = 0.1f;
		glow.gameObject.AddComponent<Renderer>().sharedMaterial = Art();
		glow.gameObject.AddComponent<MeshFilter>().sharedMesh = new Mesh { colors = new[] { Color.white, Color.white, Color.white } };
		glow.CurveList.Add(Curve(FhCurveInfo.CurveType.Position, 2, false, true));
		glow.CurveList.Add(Curve(FhCurveInfo.CurveType.Rotation, 90, false, false, true));
		glow.CurveList.Add(Curve(FhCurveInfo.CurveType.Scale, 3, true, true));
		glow.CurveList.Add(Curve(FhCurveInfo.CurveType.MaterialColor, 1));
		glow.CurveList.Add(Curve(FhCurveInfo.CurveType.MaterialProperty, 1));
		glow.CurveList.Add(Curve(FhCurveInfo.CurveType.TextureUv, 1));
		glow.CurveList.Add(Curve(FhCurveInfo.CurveType.MeshColor, 1));
		aura.Bake();
		var auraTrigger = effects.AddComponent<AnimGFXTrigger>();
		auraTrigger.gfxHandlers = new GFXHandler[] { aura };

		// The trail: a line from the hand to the staged effect.
		var trail = Effect<GFXLineRenderer>("Trail", effects.transform);
		var line = Effect<FhLineRenderer>("Line", trail.transform);
		line.gameObject.AddComponent<LineRenderer>().sharedMaterial = Art();
		trail.Bake();
		var trailTrigger = effects.AddComponent<TrailAnimGFXTrigger>();
		trailTrigger.gfxHandlers = new[] { trail };
		trailTrigger.sourceTransform = hand;
		trailTrigger.targetTransform = staged.transform;
		trailTrigger.startWidth = 0.5f;
		trailTrigger.endWidth = 0.1f;

		// The burst the repeater plays: sparks, three scrolling strips after their delays (animation time:
		// 0.05 is 5 frames, 1/6 s), FXMaker parts.
		var burst = Effect<GFXOnce>("Burst", effects.transform, 0, 3);
		var sparks = Effect<ParticleSystem>("Sparks", burst.transform);
		sparks.loop = false;
		sparks.startLifetime = 0.5f;
		sparks.gameObject.AddComponent<FhEffectShuriken>();
		UvStrip<Renderer>("UvPlain", burst.transform, 0);
		UvStrip<LineRenderer>("UvLine", burst.transform, 0.05f);
		UvStrip<TrailRenderer>("UvTrail", burst.transform, 0.1f);
		GameObject nc = SceneKit.Make("NcFx", burst.transform);
		nc.AddComponent<GFXManager>();
		SceneKit.Make("NcFlash", nc.transform).AddComponent<NcEffectAniBehaviour>();
		SceneKit.Make("NcSmoke", nc.transform).AddComponent<NcEffectAniBehaviour>();
		burst.Bake();

		// A decal that hides itself from its own Attack clip.
		GameObject decal = SceneKit.Make("Decal", root, 0, -3);
		decal.AddComponent<DestroySelf>();
		Animator decalAnimator = Animated(decal, Clip("Attack", 1, 0.5f, "OnDestroySelf"));

		var repeater = effects.AddComponent<GFXRepeater>();
		repeater.CharAnimator = new[] { charAnimator, decalAnimator };
		repeater.ParticleHolder = burst;
		repeater.StartAndStop = true;
		repeater.TimeToRepeat = 1.15f; // animation time: 1 s and 15 frames, 1.5 s

		// FXMaker parts: a shell that passes speed and activation to its detached smoke; an object that stays off.
		GameObject smoke = SceneKit.Make("ShellSmoke", root, 2, -3);
		smoke.AddComponent<NcEffectAniBehaviour>();
		NcDetachObject.Create(SceneKit.Make("Shell", root, 2, -2), smoke);
		SceneKit.Make("Hidden", root).AddComponent<NcDontActive>();

		var cap = SceneKit.Make("ScreenCap", root).AddComponent<GFXScreenCap>();
		cap.subfolderName = "Fx";
		cap.fps = 8;
		cap.timeToCapture = 0.5f;

		SceneKit.Button("Interrupt", root, repeater, "InterruptParticle", -2, -5);
		SceneKit.Button("Capture", root, cap, "StartCapturing", 2, -5);
		SceneKit.Activate(root);
		return root;
	}
}
