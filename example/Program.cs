/*
 * Drives the game from standard input. Start sets up the host and loads the menu. Each typed line
 * then becomes one command that steps the host by one or more fixed frames. Fingers put down with
 * touch are kept in held and sent again as stationary on every later frame until an ended or
 * canceled touch lifts them. show prints the scene tree with the state of common components, and
 * prefs prints saved settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine host's part: loads scene 0, runs frames at 60 a second and turns typed lines into
/// taps, touches and keys.
/// </summary>
public static class Program
{
	/// <summary>
	/// Each step advances the host by a sixtieth of a second, so Wait(1) runs 60 frames.
	/// </summary>
	const float frame = 1f / 60f;

	// fingers that touch the screen until they are lifted: each frame reports them
	static Dictionary<int, Vector2> held = new Dictionary<int, Vector2>();

	/// <summary>
	/// The thirteen named keys plus Vehicle1Upgrade1 to Vehicle6Upgrade5, thirty more, make 43
	/// keys. prefs prints only those PlayerPrefs holds, read as integers.
	/// </summary>
	static readonly string[] savedKeys = new[] { "completed", "selected_level", "selected_vehicle", "Stars", "stars_earned", "quality", "sound", "music", "no_ads", "promo", "Vehicle2", "Vehicle4", "Vehicle6" }
		.Concat(Enumerable.Range(1, 6).SelectMany(v => Enumerable.Range(1, 5).Select(u => "Vehicle" + v + "Upgrade" + u))).ToArray();

	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null && Command(line))
		{
		}
	}

	public static void Start()
	{
		Host.Settings(Scenes.Layers, Scenes.Tags);
		// Scene loads go through Scenes.Build, so LoadLevel(0) below builds the menu in code.
		Host.sceneBuilder = Scenes.Build;
		held.Clear();
		Application.LoadLevel(0);
		Frame();
		Frame();
	}

	static void Frame(KeyCode key = KeyCode.None, params Touch[] touches)
	{
		// Held fingers that the given touches don't name are added as stationary at their last
		// position, and a finger that is also passed in is sent once, with its new phase. Example:
		// held finger 0 at (10, 20) plus a began touch for finger 1 gives finger 0 stationary and
		// finger 1 began.
		Host.Frame(frame, held.Where(f => !touches.Any(t => t.fingerId == f.Key))
			.Select(f => new Touch { fingerId = f.Key, position = f.Value, phase = TouchPhase.Stationary }).Concat(touches).ToArray(), key);
	}

	public static void Wait(float seconds)
	{
		// The count is seconds over the frame length, rounded: 0.5 gives 30 frames and 0.005 gives
		// none. A quit request ends the loop early.
		for (int i = 0; i < Math.Round(seconds / frame) && !Host.quitRequested; i++)
			Frame();
	}

	/// <summary>Runs one typed line; false once the game has ended.</summary>
	public static bool Command(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		float seconds;
		TouchPhase phase;
		KeyCode key;
		switch (words[0])
		{
			case "quit":
				return false;
			case "tap":
				GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
				if (target == null)
					Console.WriteLine("no object " + (words.Length > 1 ? words[1] : "") + " is shown");
				else
				{
					Host.Tap(target);
					Frame();
				}
				break;
			case "touch":
				float x, y;
				int finger = 0;
				// Phase names match in any case. The finger is optional and defaults to 0, but a
				// fifth word that isn't an integer rejects the line.
				if (words.Length < 4 || !Enum.TryParse(words[1], true, out phase) || !Number(words[2], out x) || !Number(words[3], out y)
					|| (words.Length > 4 && !int.TryParse(words[4], out finger)))
				{
					Console.WriteLine("touch needs a phase (began, moved, stationary, ended), x and y, and may name a finger");
					break;
				}
				// Ended or canceled lifts the finger, so later frames stop reporting it. Any other
				// phase stores the position to be resent as stationary.
				if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
					held.Remove(finger);
				else
					held[finger] = new Vector2(x, y);
				Frame(KeyCode.None, new Touch { fingerId = finger, position = new Vector2(x, y), phase = phase });
				break;
			case "key":
				// Any KeyCode name other than None, in any case, is sent for one frame.
				if (words.Length > 1 && Enum.TryParse(words[1], true, out key) && key != KeyCode.None)
					Frame(key);
				else
					Console.WriteLine("key takes Escape or Space");
				break;
			case "wait":
				if (words.Length > 1 && Number(words[1], out seconds))
					Wait(seconds);
				else
					Console.WriteLine("wait takes seconds");
				break;
			case "show":
				if (words.Length == 1)
					foreach (GameObject root in Host.Roots())
						Show(root, 0);
				else if (GameObject.Find(words[1]) != null)
					Show(GameObject.Find(words[1]), 0);
				else
					Console.WriteLine("no object " + words[1] + " is shown");
				break;
			case "prefs":
				Console.WriteLine(string.Join(" ", savedKeys.Where(PlayerPrefs.HasKey).Select(k => k + "=" + PlayerPrefs.GetInt(k, 0))));
				break;
			default:
				Console.WriteLine("unknown command " + words[0] + ": tap, touch, key, wait, show, prefs or quit");
				break;
		}
		// Even a command that only prints returns false once the host has asked to quit.
		return !Host.quitRequested;
	}

	static bool Number(string word, out float value)
	{
		// Invariant culture keeps a dot as the decimal sign whatever the machine's locale.
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	static string Look(Graphic graphic)
	{
		Color c = graphic.color;
		// Only what differs from a plain graphic is written. White, opaque and enabled gives an
		// empty string, while colour (1, 1, 1, 0.5) gives " alpha 0.5".
		return (c.r == 1f && c.g == 1f && c.b == 1f ? "" : " colour " + c) + (c.a == 1f ? "" : string.Format(" alpha {0:0.##}", c.a)) + (graphic.enabled ? "" : " hidden");
	}

	static void Show(GameObject go, int depth)
	{
		string line = new string(' ', 2 * depth) + go.name + (go.activeSelf ? "" : " (inactive)");
		// UI objects, whose transform is a RectTransform, show their anchored position only when
		// it isn't zero. Other objects show their world position and any rotation.
		RectTransform rect = go.transform as RectTransform;
		if (rect == null)
			line += " at " + go.transform.position + (go.transform.eulerAngles == Vector3.zero ? "" : " turned " + go.transform.eulerAngles);
		else if (rect.anchoredPosition.x != 0f || rect.anchoredPosition.y != 0f)
			line += " at " + rect.anchoredPosition;
		// The checks run in order and each component adds at most one part. Button, ParticleSystem
		// and Renderer add one only when not interactable, playing or disabled.
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is Text)
				line += " text \"" + ((Text)c).text + "\"" + Look((Graphic)c);
			else if (c is Image)
				line += " sprite " + (((Image)c).sprite == null ? "none" : ((Image)c).sprite.name) + Look((Graphic)c);
			else if (c is Button && !((Button)c).interactable)
				line += " not interactable";
			else if (c is CanvasGroup)
				line += string.Format(" alpha {0:0.##}{1}", ((CanvasGroup)c).alpha, ((CanvasGroup)c).blocksRaycasts ? "" : " takes no input");
			else if (c is BaseController)
				line += " life " + ((BaseController)c).life;
			else if (c is BaseEnemy)
				line += " life " + ((BaseEnemy)c).life;
			else if (c is Light)
				line += " intensity " + ((Light)c).intensity;
			else if (c is ParticleSystem && ((ParticleSystem)c).isPlaying)
				line += " playing";
			else if (c is Renderer && !((Renderer)c).enabled)
				line += " hidden";
		}
		Console.WriteLine(line);
		for (int i = 0; i < go.transform.childCount; i++)
			Show(go.transform.GetChild(i).gameObject, depth + 1);
	}
}
