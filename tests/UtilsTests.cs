/*
 * Checks the helpers the scenes use: a quadratic curve point, animation time in seconds,
 * descendant listing, a fading playlist stop and a cache clone. Small hierarchies come from
 * SceneKit, and printed output is read through Captured.
 */
using System;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using ParticlePlayground;
using SelleTor.Sound;
using SelleTor.Utils;
using UnityEngine;
using Xunit;

// The helpers the scenes rest on.
public class UtilsTests : SceneTest
{
	[Fact]
	public void QuadraticPointsRunFromStartOverTheMiddleToTheEnd()
	{
		Vector3 start = Vector3.zero, middle = new Vector3(1, 2, 0), end = new Vector3(2, 0, 0);
		Assert.Equal(start, MathUtils.GetQuadraticCoordinates(0, start, middle, end));
		// At t = 0.25 the weights are 0.5625, 0.375 and 0.0625, so 0.375 × (1, 2) + 0.0625 × (2,
		// 0) gives (0.5, 0.75).
		Assert.Equal(new Vector3(0.5f, 0.75f, 0), MathUtils.GetQuadraticCoordinates(0.25f, start, middle, end));
		Assert.Equal(new Vector3(1, 1, 0), MathUtils.GetQuadraticCoordinates(0.5f, start, middle, end));
		Assert.Equal(end, MathUtils.GetQuadraticCoordinates(1, start, middle, end));
	}

	// Whole seconds, then frames at 30 a second after the point.
	[Theory]
	[InlineData(0.15f, 0.5f)]
	[InlineData(1.15f, 1.5f)]
	[InlineData(2f, 2f)]
	[InlineData(0.03f, 0.1f)]
	public void AnimationTimeConvertsToSeconds(float animationTime, float seconds)
	{
		// For example, 1.15 is 1 second plus 15 frames, or 15/30 = 0.5 seconds, giving 1.5.
		Assert.Equal(seconds, GFXUtil.ConvertAnimationToRegularTime(animationTime), 4);
	}

	[Fact]
	public void GetChildrenListsEveryDescendantButNotItself()
	{
		Transform root = SceneKit.Begin("Utils");
		GameObject child = SceneKit.Make("Child", root), grandchild = SceneKit.Make("Grandchild", child.transform);
		child.SetActive(false);
		// The inactive child and its grandchild are both listed, parent before its child.
		Assert.Equal(new[] { child.transform, grandchild.transform }, root.GetChildren());
		Assert.Empty(grandchild.transform.GetChildren());
	}

	[Fact]
	public void StopPlaylistFadesOutStopsAndRestoresTheVolume()
	{
		Transform root = SceneKit.Begin("Sound");
		var audio = SceneKit.Make("MasterAudio", root).AddComponent<MasterAudio>();
		SceneKit.Activate(root);
		string fading = Captured(() =>
		{
			audio.StartCoroutine(SoundUtils.StopPlaylist("Music"));
			Host.Wait(0.25f);
		});
		// About 0.25 seconds in, the volume is roughly halfway down and the playlist has not yet
		// been reported stopped.
		Assert.InRange(MasterAudio.GetPlaylistVolume("Music"), 0.4f, 0.6f);
		Assert.DoesNotContain("stopped", fading);
		Assert.Contains("MasterAudio: playlist Music stopped", Captured(() => Host.Wait(0.3f)));
		// Once stopped, the volume is back at 1.
		Assert.Equal(1, MasterAudio.GetPlaylistVolume("Music"));
	}

	[Fact]
	public void CloneIsADeepCopy()
	{
		var cache = new PlaygroundCache();
		// Every public array field gets a three-element array, so Clone has something to copy in
		// each.
		var arrays = typeof(PlaygroundCache).GetFields().Where(f => f.FieldType.IsArray).ToArray();
		foreach (var f in arrays)
		{
			f.SetValue(cache, Array.CreateInstance(f.FieldType.GetElementType(), 3));
		}
		cache.size[1] = 2;
		PlaygroundCache clone = cache.Clone();
		clone.size[1] = 5;
		clone.position[0] = Vector3.one;
		// Writes to the clone must not reach the original.
		Assert.Equal(2, cache.size[1]);
		Assert.Equal(Vector3.zero, cache.position[0]);
		foreach (var f in arrays)
		{
			var copy = (Array)f.GetValue(clone);
			// Each array in the clone is a separate object of the same length.
			Assert.NotSame(f.GetValue(cache), copy);
			Assert.Equal(3, copy.Length);
		}
	}
}
