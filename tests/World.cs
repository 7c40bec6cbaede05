using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time, each in a new world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
	protected World()
	{
		Host.Reset();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
	}

	public virtual void Dispose()
	{
		File.Delete(PlayerPrefs.path);
		Assert.Empty(Host.errors);
	}
}
