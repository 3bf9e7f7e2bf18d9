using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays from a clean state: nothing saved, the engine's scene and timers ended, and
/// the example host started as a player starts it.
/// </summary>
public abstract class Play : IDisposable
{
	/// <summary>
	/// The real console, restored in Dispose; tests run one at a time because console, prefs and
	/// host are shared.
	/// </summary>
	static readonly TextWriter console = Console.Out;
	readonly StringWriter printed = new StringWriter();

	protected Play()
	{
		// Printed holds only this test's output.
		Console.SetOut(printed);
		Host.Reset();
		PlayerPrefs.DeleteAll();
		// A fixed seed makes random-driven scenes repeat between runs.
		UnityEngine.Random.seed = 3;
	}

	public void Dispose() { Console.SetOut(console); }

	protected string Printed { get { return printed.ToString(); } }

	protected static void Menu(params (string key, int value)[] saved)
	{
		foreach ((string key, int value) in saved)
			PlayerPrefs.SetInt(key, value);
		Program.Start();
	}

	protected static void Level(int level, params (string key, int value)[] saved)
	{
		Menu(saved);
		Application.LoadLevel(level);
		// A short wait lets the loaded level run its start.
		Program.Wait(0.05f);
	}

	protected static void Run(params string[] lines)
	{
		foreach (string line in lines)
			Program.Command(line);
	}

	// the first touch starts a level
	protected static void Begin() { Run("touch began 240 400 9", "touch ended 240 400 9"); }

	protected static GameObject Get(string name) { return GameObject.Find(name); }
	/// <summary>
	/// Throws if no object has that name; use Get to check for absence.
	/// </summary>
	protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	protected static string TextOf(string name) { return Get<Text>(name).text; }
	/// <summary>
	/// Unset keys read as 0.
	/// </summary>
	protected static int Saved(string key) { return PlayerPrefs.GetInt(key, 0); }
	protected static GamePlay Game { get { return UnityEngine.Object.FindObjectOfType<GamePlay>(); } }
	protected static BaseController Player { get { return Game.getPlayer(); } }

	protected static void ReachLevelEnd()
	{
		Player.transform.position = Get("LevelEnd").transform.position;
		// The wait lets the level end be noticed after the move.
		Program.Wait(0.1f);
	}
}
