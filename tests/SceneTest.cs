using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scenes share the engine stand-in's world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test keeps its PlayerPrefs in a file of its own.
public abstract class SceneTest : IDisposable
{
	protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

	protected SceneTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
	}

	public void Dispose()
	{
		File.Delete(PrefsFile);
	}

	// Runs frames until the condition holds, for at most that many seconds.
	protected static bool Until(Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds * 60 && !condition(); i++)
		{
			Host.Frames(1);
		}
		return condition();
	}

	// What the game and the stand-ins print while act runs.
	protected static string Captured(Action act)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try
		{
			act();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
