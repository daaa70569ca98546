using System;
using System.IO;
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
}
