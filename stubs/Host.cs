// Stand-in for the game engine's player loop (UnityEngine): the loaded scene, messages, coroutines, frames and taps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Host
	{
		internal class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator body;
			internal string name;
			internal Coroutine handle = new Coroutine();
			internal Coroutine waitFor;
			internal float until;
			internal int frame;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<GameObject, float>> destroys = new List<KeyValuePair<GameObject, float>>();
		internal static List<Routine> routines = new List<Routine>();
		internal static HashSet<string> tags = new HashSet<string> { "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController" };
		internal static string[] layers = new string[32];
		internal static bool building;
		internal static int pendingLevel = -1;
		static int frameCount;
		static float fixedTime;
		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		/// <summary>Builds scene i when the game loads it.</summary>
		public static Action<int> sceneBuilder;
		public static bool quitRequested;

		public static void Settings(string[] layerNames, params string[] tagNames)
		{
			Array.Copy(layerNames, layers, layerNames.Length);
			tags.UnionWith(tagNames);
		}

		/// <summary>Takes a finished object out of the scene, as a template to instantiate.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (GameObject g in go.Tree(false))
				objects.Remove(g);
			go.asset = true;
			return go;
		}

		public static GameObject[] Roots() { return objects.Where(g => g.transform.parent == null).ToArray(); }

		internal static IEnumerable<GameObject> Active() { return objects.Where(g => g.activeInHierarchy).ToArray(); }

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
		}

		internal static MethodInfo FindMessage(Type type, string name, int arguments)
		{
			string key = type.FullName + "." + name + arguments;
			MethodInfo method;
			if (messages.TryGetValue(key, out method))
				return method;
			for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
			return messages[key] = method;
		}

		internal static void Run(Component target, string what, Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				if (e is TargetInvocationException)
					e = e.InnerException;
				Console.WriteLine("exception in " + target.GetType().Name + "." + what + " on " + target.name + ": " + e.GetType().Name + ": " + e.Message);
			}
		}

		internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
		{
			MethodInfo method = FindMessage(behaviour.GetType(), message, args.Length);
			if (method != null && !behaviour.destroyed)
				Run(behaviour, message, () => method.Invoke(behaviour, args));
		}

		internal static void Wake(MonoBehaviour behaviour)
		{
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Send(behaviour, "Awake");
			}
			if (behaviour.enabled)
				Send(behaviour, "OnEnable");
		}

		internal static void Wake(GameObject go)
		{
			if (!building)
				foreach (GameObject g in go.Tree(true).ToArray())
					foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>().ToArray())
						if (g.activeInHierarchy)
							Wake(behaviour);
		}

		internal static GameObject Copy(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (Component component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
			{
				for (Type t = component.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(component);
						Object mapped;
						if (value is Object && map.TryGetValue((Object)value, out mapped))
							field.SetValue(component, mapped);
						else if (value is Array)
						{
							Array array = (Array)((Array)value).Clone();
							for (int i = 0; i < array.Length; i++)
								if (array.GetValue(i) is Object && map.TryGetValue((Object)array.GetValue(i), out mapped))
									array.SetValue(mapped, i);
							field.SetValue(component, array);
						}
					}
				component.AfterCopy();
			}
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = original.transform is RectTransform ? new GameObject(original.name, typeof(RectTransform)) : new GameObject(original.name);
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			if (original.transform is RectTransform)
				((RectTransform)copy.transform).anchoredPosition = ((RectTransform)original.transform).anchoredPosition;
			copy.layer = original.layer;
			copy.tag = original.tag;
			if (!original.activeSelf)
				copy.SetActive(false);
			foreach (Component component in original.components.Where(c => !(c is Transform)))
			{
				Component clone = (Component)component.CloneRaw();
				clone.go = copy;
				copy.components.Add(clone);
				map[component] = clone;
			}
			foreach (Transform child in original.transform.children)
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
		{
			Routine routine = new Routine { owner = owner, body = body, name = name };
			routines.Add(routine);
			Advance(routine);
			return routine.handle;
		}

		static void Advance(Routine routine)
		{
			routine.frame = frameCount;
			routine.waitFor = null;
			routine.until = 0f;
			Run(routine.owner, "coroutine", () =>
			{
				routine.handle.done = true;
				if (!routine.body.MoveNext())
					return;
				routine.handle.done = false;
				if (routine.body.Current is WaitForSeconds)
					routine.until = Time.time + ((WaitForSeconds)routine.body.Current).seconds;
				routine.waitFor = routine.body.Current as Coroutine;
			});
		}

		static void StepRoutines()
		{
			foreach (Routine routine in routines.ToArray())
			{
				if (routine.handle.done || routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
				{
					routine.handle.done = true;
					routines.Remove(routine);
				}
				else if (routine.frame != frameCount && (routine.waitFor == null || routine.waitFor.done) && Time.time + 1e-5f >= routine.until)
					Advance(routine);
			}
		}

		static void Starts()
		{
			foreach (MonoBehaviour behaviour in Behaviours())
				if (behaviour.awoken && !behaviour.started && behaviour.enabled)
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour behaviour in Behaviours())
				if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
					Send(behaviour, message);
		}

		/// <summary>One frame of the given length, with the touches and key of that frame.</summary>
		public static void Frame(float seconds, Touch[] touches = null, KeyCode key = KeyCode.None)
		{
			Input.touches = touches ?? new Touch[0];
			Input.key = key;
			frameCount++;
			float delta = seconds * Time.timeScale;
			Time.deltaTime = delta;
			Time.time += delta;
			Starts();
			fixedTime += delta;
			// Runs as many 0.02-second steps as the frame's scaled time covers, with no limit per
			// frame; Unity takes the step from Time.fixedDeltaTime, 0.02 by default, and caps the
			// catch-up with Time.maximumDeltaTime.
			while (fixedTime >= 0.02f - 1e-6f)
			{
				fixedTime -= 0.02f;
				Time.deltaTime = 0.02f;
				Broadcast("FixedUpdate");
				Physics.Step(0.02f);
			}
			Time.deltaTime = delta;
			Starts();
			Broadcast("Update");
			StepRoutines();
			LeanTween.Step(delta);
			Animation.Step(delta);
			foreach (KeyValuePair<GameObject, float> entry in destroys.Where(d => d.Value <= Time.time + 1e-5f).ToArray())
			{
				destroys.Remove(entry);
				DestroyNow(entry.Key);
			}
			if (pendingLevel >= 0)
				LoadNow();
			Input.touches = new Touch[0];
			Input.key = KeyCode.None;
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed)
				return;
			foreach (GameObject g in go.Tree(false).ToArray())
			{
				foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>())
					if (behaviour.awoken)
						Send(behaviour, "OnDestroy");
				foreach (Component component in g.components)
					component.destroyed = true;
				g.destroyed = true;
				objects.Remove(g);
			}
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
		}

		static void LoadNow()
		{
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in Roots().Where(g => !g.persistent))
				DestroyNow(go);
			Application.loadedLevel = level;
			Console.WriteLine("scene " + level + " loads");
			building = true;
			try
			{
				sceneBuilder(level);
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in Roots())
				Wake(go);
		}

		/// <summary>Ends the running scene and every timer, for a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Roots())
				DestroyNow(go);
			routines.Clear();
			destroys.Clear();
			LeanTween.tweens.Clear();
			Animation.playing.Clear();
			pendingLevel = -1;
			Time.timeScale = 1f;
			Time.time = fixedTime = 0f;
			quitRequested = false;
		}

		/// <summary>A finger taps a UI object: pointer handlers, then its button's onClick.</summary>
		public static bool Tap(GameObject target)
		{
			string refusal = null;
			Button button = target.GetComponent<Button>();
			if (!target.activeInHierarchy)
				refusal = "is not shown";
			else if (button != null && !button.interactable)
				refusal = "is not interactable";
			for (Transform t = target.transform; refusal == null && t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && (!group.blocksRaycasts || !group.interactable))
					refusal = "is behind " + group.name + ", which takes no input";
				if (group != null && group.ignoreParentGroups)
					break;
			}
			if (refusal != null)
			{
				Console.WriteLine("tap: " + target.name + " " + refusal);
				return false;
			}
			PointerEventData data = new PointerEventData();
			// Handlers run only on the tapped object's own components, in enter, down, up, exit
			// order, with no raycast and no search up the parents as Unity's event system does;
			// IPointerClickHandler is never called, only the button's onClick.
			foreach (Component c in target.components.ToArray())
				Run(c, "pointer", () =>
				{
					if (c is IPointerEnterHandler) ((IPointerEnterHandler)c).OnPointerEnter(data);
					if (c is IPointerDownHandler) ((IPointerDownHandler)c).OnPointerDown(data);
					if (c is IPointerUpHandler) ((IPointerUpHandler)c).OnPointerUp(data);
					if (c is IPointerExitHandler) ((IPointerExitHandler)c).OnPointerExit(data);
				});
			if (button != null)
				Run(button, "onClick", button.onClick.Invoke);
			return true;
		}
	}
}
