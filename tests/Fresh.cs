using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Fresh {

	// A new PlayerPrefs file and an empty world.
	public static void World() {
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt"));
		Engine.Reset();
	}

	public static T Make<T>() where T : Component {
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}
}
