using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time, each in a new world, with the
// scripts' static fields as the program starts with them.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
	static readonly Dictionary<FieldInfo, object> statics = typeof(PreLoad).Assembly.GetTypes()
		.Where(t => !t.IsGenericTypeDefinition)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.ToDictionary(f => f, f => Copy(f.GetValue(null)));

	static object Copy(object v) { return v is Array ? ((Array)v).Clone() : v; }

	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected World()
	{
		foreach (var pair in statics) pair.Key.SetValue(null, Copy(pair.Value));
		TapjoyController.m_pIns = null;
		Host.Reset();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		Console.SetOut(output);
		Scenes.RegisterAll();
	}

	public virtual void Dispose()
	{
		Console.SetOut(console);
		File.Delete(PlayerPrefs.path);
		Assert.True(Host.errors.Count == 0, string.Join("\n", Host.errors.Select(e => e.GetType().Name + ": " + e.StackTrace)));
	}

	// Loads a scene as the game does and runs its first frame (every Start).
	protected static void Load(string scene)
	{
		Host.LoadLevel(scene);
		Host.RunFrames(1);
	}

	protected static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	// A script's private state, read as the engine's inspector would.
	protected static T Field<T>(object o, string name)
	{
		for (System.Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return (T)f.GetValue(o);
		}
		throw new ArgumentException(name);
	}

	// A save at a level's sublevel, resumed from the main menu until the sublevel has started.
	protected static void Resume(int level, int sublevel)
	{
		PlayerPrefs.SetInt("Level", level);
		PlayerPrefs.SetInt("SubLevel", sublevel);
		Load("MainMenu");
		Find<MainMenu>("MainMenu").Resume();
		Host.RunFrames(100);
	}

	// A battle of level two (level one begins with its lesson) with its first wave born and walking.
	protected static Monsters[] Battle(string level = "2. save the village")
	{
		Load(level);
		Host.RunFrames(80);
		return Host.All<Monsters>();
	}
}
