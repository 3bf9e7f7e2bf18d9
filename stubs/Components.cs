// Stand-in for the game engine's components and services (UnityEngine): camera, renderers, sound, animation, input, time, saved values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public int cullingMask = -1;

		public static Camera main
		{
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}

		float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }
		float Aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

		// (x, y) across the view from 0 to 1, z the depth along the camera's forward
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * TanHalf * Aspect * position.z, (position.y - 0.5f) * 2f * TanHalf * position.z, position.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float vx = position.x / Screen.width, vy = position.y / Screen.height;
			Vector3 local = new Vector3((vx - 0.5f) * 2f * TanHalf * Aspect, (vy - 0.5f) * 2f * TanHalf, 1f);
			return new Ray(transform.position, transform.rotation * local);
		}

		internal bool Sees(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (point - transform.position);
			if (local.z <= 0f)
				return false;
			float vx = local.x / (2f * TanHalf * Aspect * local.z) + 0.5f, vy = local.y / (2f * TanHalf * local.z) + 0.5f;
			return vx >= 0f && vx <= 1f && vy >= 0f && vy <= 1f;
		}
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Behaviour
	{
		public Material material = new Material();

		internal override void AfterCopy() { material = new Material { color = material.color }; }

		// a unit cube scaled by the transform
		public Bounds bounds { get { return new Bounds { size = transform.lossyScale }; } }

		public bool isVisible
		{
			// Tests only the transform's position against the main camera's view, where Unity
			// tests the renderer's bounds against every camera, the scene view's included, and
			// only once it has been rendered.
			get { return enabled && gameObject.activeInHierarchy && Camera.main != null && Camera.main.Sees(transform.position); }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class LensFlare : Behaviour { }

	public class Sprite : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1f;

		public void Play() { Console.WriteLine("sound " + name + " plays"); }
		public void Pause() { Console.WriteLine("sound " + name + " pauses"); }
		public void Stop() { Console.WriteLine("sound " + name + " stops"); }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public bool isPlaying;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AnimationCurve
	{
		float t0, v0, t1, v1;

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve { t0 = timeStart, v0 = valueStart, t1 = timeEnd, v1 = valueEnd };
		}

		public float Evaluate(float time) { return v0 + (v1 - v0) * Mathf.Clamp01((time - t0) / (t1 - t0)); }

		internal float End { get { return t1; } }
	}

	public class AnimationClip : Object
	{
		internal List<Tuple<string, Type, string, AnimationCurve>> curves = new List<Tuple<string, Type, string, AnimationCurve>>();

		public float length { get { return curves.Count == 0 ? 0f : curves.Max(c => c.Item4.End); } }

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves.Add(Tuple.Create(relativePath, type, propertyName, curve));
		}

		internal void Sample(GameObject root, float time)
		{
			foreach (Tuple<string, Type, string, AnimationCurve> curve in curves)
			{
				Transform t = curve.Item1 == "" ? root.transform : root.transform.Find(curve.Item1);
				object target = t.gameObject.components.FirstOrDefault(c => curve.Item2.IsInstanceOfType(c));
				PropertyInfo property = curve.Item2.GetProperty(curve.Item3);
				if (property != null)
					property.SetValue(target, curve.Item4.Evaluate(time));
				else
					curve.Item2.GetField(curve.Item3).SetValue(target, curve.Item4.Evaluate(time));
			}
		}
	}

	public class AnimationState
	{
		public float length;
	}

	public class Animation : Behaviour
	{
		internal static List<Animation> playing = new List<Animation>();
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		AnimationClip current;
		float time;

		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

		public AnimationState this[string name] { get { return new AnimationState { length = clips[name].length }; } }

		public bool Play(string animation)
		{
			AnimationClip clip;
			if (!clips.TryGetValue(animation, out clip))
				return false;
			Console.WriteLine(name + " plays " + animation);
			current = clip;
			time = 0f;
			clip.Sample(gameObject, 0f);
			if (!playing.Contains(this))
				playing.Add(this);
			return true;
		}

		internal static void Step(float dt)
		{
			foreach (Animation animation in playing.ToArray())
			{
				if (animation.destroyed)
					playing.Remove(animation);
				if (animation.destroyed || !animation.gameObject.activeInHierarchy)
					continue;
				animation.time += dt;
				Host.Run(animation, "Play", () => animation.current.Sample(animation.gameObject, animation.time));
				if (animation.time >= animation.current.length)
					playing.Remove(animation);
			}
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live in memory only and are lost when the process ends, unlike Unity, which saves
		/// PlayerPrefs to persistent storage; only ints are kept here.
		/// </summary>
		static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}
		public static void SetInt(string key, int value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index) { Host.pendingLevel = index; }

		public static void OpenURL(string url) { Console.WriteLine("open URL " + url); }

		public static void Quit()
		{
			Console.WriteLine("application quits");
			Host.quitRequested = true;
		}
	}

	public static class QualitySettings
	{
		static int level;

		public static void SetQualityLevel(int index) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 480 by 800 that any code may overwrite, unlike Unity, where width and height are
		/// read-only and follow the real screen or window.
		/// </summary>
		public static int width = 480;
		public static int height = 800;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
		internal static float time;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Escape, Space }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static KeyCode key;

		public static Touch[] touches { get; internal set; } = new Touch[0];

		public static bool GetKeyDown(KeyCode code) { return key == code; }
	}

	// Stand-in for the engine's bridge to Java: there is no Java VM here.
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string methodName, params object[] args)
		{
			Console.WriteLine("Java method " + methodName + " not run: no Java VM");
		}
	}
}
