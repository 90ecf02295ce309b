// Stand-in for the Unity engine: not Unity's code. The host's side: the world of objects, building scenes and
// prefabs, stepping frames and sending the messages, and what the example and the tests set or read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		internal sealed class Timer
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float repeat;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Timer> timers = new List<Timer>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<string> guiLabels = new List<string>();
		internal static int building;
		internal static long created;
		internal static int frame;
		internal static string activeScene = "";
		private static string pendingScene;
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Gets every log line: sounds, music, scene loads, window changes, quit and the scripts' prints.</summary>
		public static Action<string> Output = Console.WriteLine;

		/// <summary>True once Application.Quit was called.</summary>
		public static bool Quit { get; internal set; }

		/// <summary>The texts GUI.Label drew in the last frame.</summary>
		public static IReadOnlyList<string> GuiLabels { get { return guiLabels; } }

		public static void Log(string line)
		{
			Output(line);
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		internal static bool HasScene(string name)
		{
			return scenes.ContainsKey(name);
		}

		internal static void RequestScene(string name)
		{
			pendingScene = name;
		}

		/// <summary>Loads a scene at once, as the player does with the first scene.</summary>
		public static void Load(string name)
		{
			SceneManager.LoadScene(name);
			LoadPending();
		}

		/// <summary>Builds a template outside the scene: it gets no messages and is never found; Instantiate copies it.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			return Build(build, true);
		}

		public static void Hold(params KeyCode[] keys)
		{
			Input.held = new HashSet<KeyCode>(keys);
		}

		public static void SetAxis(string name, float value)
		{
			Input.axes[name] = value;
		}

		public static void SetJoystickNames(params string[] names)
		{
			Input.joystickNames = names;
		}

		public static void LoadPrefs(string path)
		{
			if (!File.Exists(path))
				return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] pair = line.Split('=');
				PlayerPrefs.ints[pair[0]] = int.Parse(pair[1]);
			}
		}

		public static void SavePrefs(string path)
		{
			File.WriteAllLines(path, PlayerPrefs.ints.Select(p => p.Key + "=" + p.Value));
		}

		/// <summary>Destroys every object and resets time, input, prefs, screen and scenes.</summary>
		public static void Reset()
		{
			foreach (var o in objects.ToArray())
				DestroyNow(o);
			objects.Clear();
			destroyQueue.Clear();
			timers.Clear();
			coroutines.Clear();
			guiLabels.Clear();
			scenes.Clear();
			building = 0;
			frame = 0;
			activeScene = "";
			pendingScene = null;
			Quit = false;
			SceneManager.ClearHandlers();
			Input.Reset();
			PlayerPrefs.ints.Clear();
			Screen.Reset();
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				Frame();
		}

		private static void Frame()
		{
			frame++;
			guiLabels.Clear();
			Input.NextFrame();
			var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
			foreach (var b in behaviours)
			{
				if (Live(b) && !b.started)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			Send(behaviours, "Update");
			RunTimers();
			Send(behaviours, "LateUpdate");
			// Unlike Unity, which sends OnPreRender and OnPostRender only to scripts on a camera,
			// every live, started behaviour gets them here.
			Send(behaviours, "OnPreRender");
			Send(behaviours, "OnPostRender");
			// OnGUI is sent once a frame here, while Unity may call it several times a frame, once
			// per GUI event.
			Send(behaviours, "OnGUI");
			foreach (var c in coroutines.Where(c => c.wait is WaitForEndOfFrame).ToArray())
			{
				if (Live(c.owner))
					Advance(c);
			}
			// Unity destroys what Destroy queued after the Update loop and before rendering; here
			// those objects last through the render messages, OnGUI and end-of-frame coroutines.
			DestroyQueued();
			if (pendingScene != null)
				LoadPending();
		}

		private static bool Live(MonoBehaviour b)
		{
			return !b.destroyed && b.awake && b.enabled && b.gameObject.activeInHierarchy;
		}

		private static void Send(MonoBehaviour[] behaviours, string message)
		{
			foreach (var b in behaviours)
			{
				if (Live(b) && b.started)
					Send(b, message);
			}
		}

		private static void Send(Component component, string message)
		{
			// A message method that returns IEnumerator, such as an IEnumerator Start, is only
			// called here, so its body never runs; Unity runs it as a coroutine.
			Method(component.GetType(), message)?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out var method))
			{
				for (var t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(type, name)] = method;
			}
			return method;
		}

		private static void RunTimers()
		{
			foreach (var timer in timers.OrderBy(t => t.due).ToArray())
			{
				if (!timers.Contains(timer) || timer.due > Time.time + 0.0001f)
					continue;
				if (timer.owner.destroyed)
				{
					timers.Remove(timer);
					continue;
				}
				if (!Live(timer.owner))
					continue;
				if (timer.repeat >= 0f)
					timer.due += timer.repeat;
				else
					timers.Remove(timer);
				Send(timer.owner, timer.method);
			}
			foreach (var c in coroutines.ToArray())
			{
				// Any yielded value other than WaitForSeconds or WaitForEndOfFrame resumes on the
				// next frame, a yielded Coroutine included, whereas Unity waits for that coroutine
				// to finish.
				bool due = c.wait is WaitForSeconds ? c.resumeTime <= Time.time + 0.0001f : !(c.wait is WaitForEndOfFrame) && c.resumeFrame <= frame;
				if (due && Live(c.owner))
					Advance(c);
			}
		}

		/// <summary>Runs a coroutine to its next yield and notes when it resumes.</summary>
		internal static void Advance(Coroutine c)
		{
			if (!c.routine.MoveNext())
			{
				coroutines.Remove(c);
				return;
			}
			c.wait = c.routine.Current;
			if (c.wait is WaitForSeconds w)
				c.resumeTime = Time.time + w.seconds;
			c.resumeFrame = frame + 1;
		}

		/// <summary>Runs build with Awake held back, then wakes what it made, as a scene load or Instantiate does.</summary>
		internal static T Build<T>(Func<T> build, bool template)
		{
			long first = created;
			building++;
			T result;
			try
			{
				result = build();
			}
			finally
			{
				building--;
			}
			var made = objects.Where(o => o.order >= first).ToArray();
			foreach (var o in made)
			{
				if (template)
					o.template = true;
				else if (building == 0)
					foreach (var c in o.components.ToArray())
						WakeComponent(c);
			}
			return result;
		}

		internal static void WakeComponent(Component c)
		{
			if (c.awake || c.destroyed || c.gameObject.template || !c.gameObject.activeInHierarchy)
				return;
			c.awake = true;
			Send(c, "Awake");
		}

		internal static void Wake(GameObject o)
		{
			if (building > 0 || !o.activeInHierarchy)
				return;
			foreach (var c in o.components.ToArray())
				WakeComponent(c);
			foreach (var child in o.transform.children.ToArray())
				Wake(child.gameObject);
		}

		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var copy = CloneTree(original, null, map);
			foreach (var pair in map)
			{
				if (pair.Key is Component c && !(c is Transform))
					Serializer.Copy(c, (Component)pair.Value, map);
			}
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = original.transform.position;
			return copy;
		}

		private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.SetParent(parent);
			copy.transform.localPosition = original.transform.localPosition;
			foreach (var component in original.components.Skip(1))
			{
				var c = (Component)Activator.CreateInstance(component.GetType());
				copy.Attach(c);
				map[component] = c;
			}
			foreach (var child in original.transform.children)
				CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>
		/// No OnDisable or OnDestroy message is sent here, unlike Unity.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject o)
			{
				foreach (var child in o.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (var c in o.components)
					c.destroyed = true;
				o.transform.SetParent(null);
				objects.Remove(o);
			}
			else if (obj is Component c)
			{
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		private static void DestroyQueued()
		{
			foreach (var obj in destroyQueue.ToArray())
				DestroyNow(obj);
			destroyQueue.Clear();
		}

		/// <summary>Destroys the scene's objects, builds the next scene, wakes it, then tells sceneLoaded.</summary>
		private static void LoadPending()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (var o in objects.Where(o => o.transform.parent == null && !o.keep && !o.template).ToArray())
				DestroyNow(o);
			activeScene = name;
			Log("[scene] " + name);
			Build(() => { scenes[name](); return 0; }, false);
			DestroyQueued();
			SceneManager.OnLoaded();
		}
	}
}
