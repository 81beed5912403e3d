using System;
using System.IO;
using System.Linq;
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

	// A new game as character _id (unlocked first), started as a player starts it.
	public static GameLogic Game(int _id = 0) {
		World();
		if (_id != 0) {
			PlayerPrefs.SetInt("unlockedcharacter" + _id, 1);
		}
		Host.Start();
		return NewGame(_id);
	}

	// From the menu's start: the intro, Button_Play, character _id, How to Play and the countdown.
	public static GameLogic NewGame(int _id = 0) {
		Host.Command("wait 8");
		Assert.True(Host.Click("Button_Play"));
		Host.Command("wait 1");
		Assert.True(Host.Click(UnityEngine.Object.FindObjectsOfType<UIPlayerEntry>().First(e => e.id == _id && !e.name.EndsWith("(Clone)")).name));
		Host.Command("wait 3");
		Assert.True(Host.Click("Button_RemoveScreen"));
		Host.Command("wait 5");
		return GameObject.Find("GameScripts").GetComponent<GameLogic>();
	}
}
