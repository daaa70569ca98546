/*
 * Checks the effects toolkit of the fx scene over time: each test builds the scene into _root,
 * moves the clock with Host.Wait and then reads which objects are active, along with transforms,
 * materials and mesh colours. Get finds a component by object name anywhere under the root,
 * inactive objects included, and Near compares floats within a tolerance. Capture clicks the
 * scene's capture button from a temporary working directory and lists the screenshots written
 * under a fixed folder path. Several tests edit a component while its object is inactive, bake it,
 * and switch the object on again.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The effects toolkit in the fx scene. The repeater's first pass comes at 1 s, then
// every 1.5 s (play at 1, stop at 2.5, play at 4).
public class EffectsTests : SceneTest
{
	/// <summary>
	/// xUnit creates a new instance of the class for each test, so every test gets a freshly built
	/// scene.
	/// </summary>
	readonly Transform _root = FxScene.Build();

	T Get<T>(string name) where T : Component
	{
		// First throws when no object has that name, so a renamed scene object fails the test
		// here.
		return _root.GetComponentsInChildren<T>(true).First(c => c.name == name);
	}

	static void Near(float expected, float actual, float tolerance = 0.02f)
	{
		Assert.True(Math.Abs(expected - actual) <= tolerance, "expected " + expected + ", got " + actual);
	}

	[Fact]
	public void HandlersPlayChildrenAfterTheirDelaysFadeOnStopAndSwitchOffWhenAllAreDone()
	{
		GFXLoop aura = Get<GFXLoop>("Aura");
		GFXOnce burst = Get<GFXOnce>("Burst");
		aura.Play();
		burst.Play();
		// The children start after their own delays: UvPlain is on by 0.1 s, UvLine comes on
		// between 0.1 s and 0.25 s, and UvTrail between 0.25 s and 0.45 s.
		Host.Wait(0.1f);
		Assert.True(Get<Transform>("UvPlain").gameObject.activeSelf);
		Assert.False(Get<Transform>("UvLine").gameObject.activeSelf);
		Host.Wait(0.15f);
		Assert.True(Get<Transform>("UvLine").gameObject.activeSelf);
		Assert.False(Get<Transform>("UvTrail").gameObject.activeSelf);
		Host.Wait(0.2f);
		Assert.True(Get<Transform>("UvTrail").gameObject.activeSelf);
		// Stop(false) lets the effects fade out: Glow is still on 0.05 s later, UvTrail and Burst
		// are off by 0.17 s, and Glow and Aura are off by 0.27 s.
		aura.Stop(false);
		burst.Stop(false);
		Host.Wait(0.05f);
		Assert.True(Get<Transform>("Glow").gameObject.activeSelf);
		Host.Wait(0.12f);
		Assert.False(Get<Transform>("UvTrail").gameObject.activeSelf);
		Assert.False(burst.gameObject.activeSelf);
		Host.Wait(0.1f);
		Assert.False(Get<Transform>("Glow").gameObject.activeSelf);
		Assert.False(aura.gameObject.activeSelf);
	}

	[Fact]
	public void LineRendererDrawsFromSourceToTarget()
	{
		var trail = Get<GFXLineRenderer>("Trail");
		Transform hand = Get<Transform>("Hand"), target = Get<Transform>("Staged");
		trail.SetWidth(0.5f, 0.1f);
		trail.Play(hand, target);
		Host.Wait(0.2f);
		var line = Get<LineRenderer>("Line");
		Assert.True(line.enabled);
		Assert.Equal(hand.position, line.GetPosition(0));
		// The end point is compared within 0.05 because the target, Staged, keeps moving; the end
		// point differs after another 0.3 s and still follows the target.
		Near(target.position.x, line.GetPosition(1).x, 0.05f);
		Assert.Equal(0.5f, line.startWidth);
		Assert.Equal(0.1f, line.endWidth);
		Vector3 before = line.GetPosition(1);
		Host.Wait(0.3f);
		Assert.NotEqual(before, line.GetPosition(1));
		Near(target.position.x, line.GetPosition(1).x, 0.05f);
	}

	[Fact]
	public void CurvesMoveTurnScaleAndColourAndStagesGoOneByOne()
	{
		Get<GFXLoop>("Aura").Play();
		Host.Wait(0.5f);
		// r is the curve progress expected after the 0.5 s wait, and each curve on Glow is checked
		// as a multiple of it: 2 units up, 90 degrees, a scale of 1 + 2r with z left at 1, the
		// dissolve factor, the texture offset, and green falling to 1 - r.
		float r = 29f / 60f;
		Transform glow = Get<Transform>("Glow");
		Near(2 * r, glow.localPosition.y);
		Near(90 * r, glow.localEulerAngles.z, 0.5f);
		Near(1 + 2 * r, glow.localScale.x);
		Near(1, glow.localScale.z);
		Material material = glow.GetComponent<Renderer>().material;
		Near(r, material.GetFloat("_DissolveFactor"));
		Near(r, material.mainTextureOffset.x);
		Near(1 - r, glow.GetComponent<MeshFilter>().mesh.colors[0].g);

		Transform staged = Get<Transform>("Staged");
		Host.Wait(0.7f);
		// At 1.2 s the first stage is done at x 6, 90 degrees and scale 2; at 2.0 s the next stage
		// has raised y to 1 and turned to 135 degrees; at 3.7 s the object is back near x 4 and y
		// 0.
		Near(6, staged.position.x, 0.05f);
		Near(0, staged.position.y);
		Near(90, staged.eulerAngles.z, 2);
		Near(2, staged.localScale.x, 0.05f);
		Host.Wait(0.8f);
		Near(6, staged.position.x, 0.05f);
		Near(1, staged.position.y, 0.1f);
		Near(135, staged.eulerAngles.z, 5);
		Host.Wait(1.7f);
		Near(4, staged.position.x, 0.05f);
		Near(0, staged.position.y, 0.05f);
		// Repeat maps the angle into -180 to 180, so 358 degrees becomes Repeat(538, 360) - 180 =
		// -2, close to 0.
		Near(0, Mathf.Repeat(staged.eulerAngles.z + 180, 360) - 180, 4);
		Near(1, staged.localScale.y, 0.05f);
	}

	[Fact]
	public void ClipEventsPlayAndStopTheEffectsAndTheRepeaterCycles()
	{
		Animator character = Get<Animator>("Character");
		// The repeater's first pass at 1 s starts Attack and Burst; at 2.55 s, just after the stop
		// at 2.5 s, the state is Interrupted and Aura is fading, and by 2.95 s Aura and the line
		// are off.
		Host.Wait(1.05f);
		Assert.True(character.GetCurrentAnimatorStateInfo(0).IsName("Attack"));
		Assert.True(Get<GFXOnce>("Burst").gameObject.activeSelf);
		Assert.False(Get<GFXLoop>("Aura").gameObject.activeSelf);
		Host.Wait(0.2f);
		Assert.True(Get<Transform>("Glow").gameObject.activeSelf);
		Assert.True(Get<LineRenderer>("Line").enabled);
		Host.Wait(1.3f);
		Assert.True(character.GetCurrentAnimatorStateInfo(0).IsName("Interrupted"));
		Assert.True(Get<GFXLoop>("Aura").gameObject.activeSelf);
		Host.Wait(0.4f);
		Assert.False(Get<GFXLoop>("Aura").gameObject.activeSelf);
		Assert.False(Get<LineRenderer>("Line").enabled);
		Assert.True(Host.Click("Interrupt"));
		// After the Interrupt click the state stays Interrupted for 1.1 s and has returned to
		// Attack 0.5 s later.
		Host.Wait(1.1f);
		Assert.True(character.GetCurrentAnimatorStateInfo(0).IsName("Interrupted"));
		Host.Wait(0.5f);
		Assert.True(character.GetCurrentAnimatorStateInfo(0).IsName("Attack"));
	}

	/// <summary>
	/// The probe records the rate handed to OnUpdateEffectSpeed, so the test can see that
	/// AdjustSpeedRuntime on Shell reached its child ShellSmoke.
	/// </summary>
	class SpeedProbe : NcEffectBehaviour
	{
		public float Rate;
		public override void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime) { Rate = fSpeedRate; }
	}

	[Fact]
	public void FxMakerPartsDecalAndScreenCapture()
	{
		var flash = Get<NcEffectAniBehaviour>("NcFlash");
		GameObject decal = Get<Transform>("Decal").gameObject;
		Host.Wait(1.05f);
		// The reset count follows the repeater's plays, 1 after the play at 1 s and 2 after the
		// play at 4 s, and the start time of 4 matches the second play.
		Assert.Equal(1, flash.m_nResetCount);
		Assert.True(decal.activeSelf);
		Host.Wait(3);
		Assert.Equal(2, flash.m_nResetCount);
		Near(4, flash.m_fStartTime, 0.05f);
		Assert.False(decal.activeSelf);

		GameObject shell = Get<Transform>("Shell").gameObject, smoke = Get<Transform>("ShellSmoke").gameObject;
		var probe = smoke.AddComponent<SpeedProbe>();
		NsEffectManager.AdjustSpeedRuntime(shell, 2);
		Assert.Equal(2, probe.Rate);
		NsEffectManager.SetActiveRecursively(shell, false);
		Assert.False(smoke.activeSelf);

		GameObject hidden = Get<Transform>("Hidden").gameObject;
		Assert.False(hidden.activeSelf);
		hidden.SetActive(true);
		Assert.False(hidden.activeSelf);

		// Names are sorted as strings, which keeps 1 to 4 in order; a tenth file, 10.png, would
		// sort before 2.png.
		Assert.Equal(new[] { "1.png", "2.png", "3.png", "4.png" }, Capture(1));
	}

	// Runs the capture in a temporary working directory: its base path is relative on Linux.
	string[] Capture(int times)
	{
		// The Guid's N format gives 32 hex digits with no hyphens, so every call gets a directory
		// name of its own.
		string old = Directory.GetCurrentDirectory(), dir = Path.Combine(Path.GetTempPath(), "fxcap-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		try
		{
			Directory.SetCurrentDirectory(dir);
			for (int i = 0; i < times; i++)
			{
				Host.Click("Capture");
				Host.Wait(1);
			}
			// The folder is read relative to the working directory, so the listing covers only
			// this call's captures and the recursive delete in finally removes them.
			return Directory.GetFiles("C:/Users/Tester/Desktop/GFX/Screenshots/Fx").Select(Path.GetFileName).OrderBy(f => f).ToArray();
		}
		finally
		{
			Directory.SetCurrentDirectory(old);
			Directory.Delete(dir, true);
		}
	}

	// Faults: see the report.
	[Fact]
	public void ScreenCapConvertsAnimationTimeOnlyOnce()
	{
		var cap = Get<GFXScreenCap>("ScreenCap");
		cap.convertFromAnimationToRegularTime = true;
		cap.timeToCapture = 0.12f;
		// Two capture passes are expected to give the same four files as a single pass does.
		Assert.Equal(4, Capture(2).Length);
	}

	[Fact]
	public void ColourCurveTintsBesideAPropertyCurve()
	{
		Get<GFXLoop>("Aura").Play();
		Host.Wait(0.5f);
		// The tint colour follows its own curve alongside the dissolve property, with green at 1 -
		// r, as in the curves test.
		Near(1 - 29f / 60f, Get<Renderer>("Glow").material.GetColor("_TintColor").g);
	}

	[Fact]
	public void InterruptDuringPlayPlaysAgainAfterOneWait()
	{
		Animator character = Get<Animator>("Character");
		Host.Wait(1.1f);
		Host.Click("Interrupt");
		// Interrupt at 1.1 s, during the first play, and Attack is expected back 1.55 s later.
		Host.Wait(1.55f);
		Assert.True(character.GetCurrentAnimatorStateInfo(0).IsName("Attack"));
	}

	[Fact]
	public void TrailShowsAgainOnTheNextPlay()
	{
		// At 4.1 s the repeater's second play has begun, so the line, switched off after the stop
		// at 2.5 s, has to be on again.
		Host.Wait(4.1f);
		Assert.True(Get<LineRenderer>("Line").enabled);
	}

	[Fact]
	public void StageKeepsTheAxesItHasNoCurveFor()
	{
		GameObject staged = Get<Transform>("Staged").gameObject;
		// The object is switched off first so the edited curves are baked before it starts again:
		// the first stage loses its second position curve and its scale curve drops Y.
		staged.SetActive(false);
		staged.GetComponent<FhPositionAnimation>().Stages[0].CurveList.RemoveAt(1);
		staged.GetComponent<FhScaleAnimation>().Stages[0].CurveList[0].Y = false;
		staged.GetComponent<FhEffectInfo>().BakeEffects();
		staged.transform.position = new Vector3(4, -3, 0);
		staged.transform.eulerAngles = new Vector3(30, 0, 0);
		staged.SetActive(true);
		// y stays at -3, the x tilt stays at 30 degrees and the y scale stays at 1, because no
		// curve is left for these axes.
		Host.Wait(0.5f);
		Near(-3, staged.transform.position.y);
		Near(30, staged.transform.eulerAngles.x, 0.5f);
		Near(1, staged.transform.localScale.y);
	}

	// Once the last stage is done, a stop that lets the effect finish plays the stages again from the first.
	[Fact]
	public void StopAfterTheLastStageStartsAgainFromTheFirst()
	{
		Transform staged = Get<Transform>("Staged");
		// At 3.7 s the last stage is done; 0.5 s after the stop, x 5 and 45 degrees lie halfway
		// between the stage values x 4 and 0 degrees and x 6 and 90 degrees.
		Host.Wait(3.7f);
		staged.GetComponent<FhEffectInfo>().Stop(false);
		Host.Wait(0.5f);
		Near(5, staged.position.x, 0.05f);
		Near(45, staged.eulerAngles.z, 2);
	}

	// A copy keeps no arrays of arrays, as Unity serializes none: the mesh colours are read again on waking.
	[Fact]
	public void ACopiedEffectTintsItsMesh()
	{
		GFXLoop copy = UnityEngine.Object.Instantiate(Get<GFXLoop>("Aura"));
		copy.Play();
		Host.Wait(0.5f);
		// Only active mesh filters are listed, so index 0 is the copy's visible Glow mesh.
		Near(1 - 29f / 60f, copy.GetComponentsInChildren<MeshFilter>(false)[0].mesh.colors[0].g);
	}

	[Fact]
	public void WorldPositionCurveStartsFromWhereTheObjectIs()
	{
		GameObject mover = SceneKit.Make("Mover", _root, 3, 2);
		mover.SetActive(false);
		// The curve is added and baked while Mover is off, so its start is taken on activation at
		// (3, 2); y has no curve and is expected to stay at 2.
		var curve = mover.AddComponent<FhCurveAnimation>();
		curve.Duration = 1;
		curve.CurveList.Add(new FhCurveInfo { AnimationType = FhCurveInfo.CurveType.Position, X = true, ValueScale = 2, AnimationCurve = AnimationCurve.Linear(0, 0, 1, 1) });
		curve.Bake();
		mover.SetActive(true);
		Host.Wait(0.5f);
		Near(3 - 29f / 60f, mover.transform.position.x);
		Near(2, mover.transform.position.y);
	}
}
