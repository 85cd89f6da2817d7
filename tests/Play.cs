using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh run of the example's scenes on the engine stand-in, with its saved game
/// in a file of the tests' own.
/// </summary>
public abstract class Play
{
	protected static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");

	protected Play()
	{
		Host.Reset();
		File.Delete(PrefsFile);
		PreviewLabs.PlayerPrefs.FilePath = PrefsFile;
		InAppBilling.AnswerPaid(false);
		Scenes.Register(false);
		Scenes.SavedGame();
	}

	protected static void Run(float seconds)
	{
		for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Host.Frame(1f / 60);
	}

	protected static void Frame() { Host.Frame(1f / 60); }
	protected static GameObject Obj(string name) { return GameObject.Find(name); }
	protected static T Find<T>() where T : Object { return (T)Object.FindObjectOfType(typeof(T)); }
	protected static bool Logged(string text) { return Debug.logged.Exists(line => line.Contains(text)); }

	// A level with no enemy but those the test places: the spawner stopped, the guard and zombie gone.
	protected static void Level(int index)
	{
		Host.Load(index);
		Find<EnemySpawner>()._isSpawning = false;
		Object.Destroy(Obj("Guard"));
		Object.Destroy(Obj("Zombie"));
		Frame();
	}

	protected static void Tap(float x, float y)
	{
		Input.SetTouch(0, new Vector2(x, y));
		Frame();
		Input.ReleaseTouch(0);
		Frame();
		Frame();
	}

	// One of the spawner's enemy prefabs, placed facing the player at the origin.
	protected static T Spawn<T>(Vector3 at) where T : Component
	{
		GameObject prefab = Array.Find(Find<EnemySpawner>()._enemyPrefabs, e => e.GetComponent<T>());
		return ((GameObject)Object.Instantiate(prefab, at, Quaternion.LookRotation(-at))).GetComponent<T>();
	}
}
