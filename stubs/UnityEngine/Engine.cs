// Stand-in for the Unity engine's player loop and scene loading (not a Unity class): host/ and tests/
// register scene builders and run frames; messages are called by name as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static bool quitRequested;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static string pendingLevel;

		private static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		private static bool loading;
		private static List<Coroutine> frameWaiters = new List<Coroutine>();
		private static List<Coroutine> fixedWaiters = new List<Coroutine>();
		private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static double now;
		private static double fixedNow;

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>
		/// Destroys the current scene's objects (not DontDestroyOnLoad ones), builds the named scene,
		/// then wakes every new component once all objects exist.
		/// </summary>
		public static void LoadLevelNow(string name)
		{
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.dontDestroyOnLoad)
				{
					Destroy(go);
				}
			}
			Application.loadedLevelName = name;
			loading = true;
			try
			{
				scenes[name]();
			}
			finally
			{
				loading = false;
			}
			MonoBehaviour[] toWake = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (MonoBehaviour b in toWake)
			{
				if (!b.destroyed)
				{
					Awake(b);
				}
			}
		}

		/// <summary>
		/// One frame of deltaTime unscaled seconds: Start, fixed steps (FixedUpdate, physics,
		/// WaitForFixedUpdate), Update, coroutines waiting on null or WaitForSeconds, then a pending
		/// Application.LoadLevel.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.frameCount++;
			Input.NextFrame();
			float scaled = deltaTime * Time.timeScale;
			double frameTime = now + scaled;
			Time.time = (float)frameTime;
			Time.deltaTime = scaled;
			StartPending();
			while (fixedNow + Time.fixedDeltaTime <= frameTime + 1e-6)
			{
				fixedNow += Time.fixedDeltaTime;
				Time.time = (float)fixedNow;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour b in Running())
				{
					if (!b.destroyed)
					{
						Send(b, "FixedUpdate", null);
					}
				}
				Physics.Step(Time.fixedDeltaTime);
				List<Coroutine> waiting = fixedWaiters;
				fixedWaiters = new List<Coroutine>();
				foreach (Coroutine c in waiting)
				{
					Step(c);
				}
			}
			now = frameTime;
			Time.time = (float)now;
			Time.deltaTime = scaled;
			StartPending();
			// Unity follows Update with LateUpdate and also sends OnEnable and OnDisable, but this
			// loop sends none of them, so script methods with those names are never called.
			foreach (MonoBehaviour b in Running())
			{
				if (!b.destroyed)
				{
					Send(b, "Update", null);
				}
			}
			List<Coroutine> frameWaiting = frameWaiters;
			frameWaiters = new List<Coroutine>();
			foreach (Coroutine c in frameWaiting)
			{
				if (c.frame >= Time.frameCount || (c.wait is WaitForSeconds && now + 1e-5 < c.until) || (c.wait is Coroutine && !((Coroutine)c.wait).done))
				{
					frameWaiters.Add(c);
				}
				else
				{
					Step(c);
				}
			}
			if (pendingLevel != null)
			{
				LoadLevelNow(pendingLevel);
			}
		}

		/// <summary>
		/// Frames of 1/60 s until seconds have passed or quit was requested.
		/// </summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 60f);
			for (int i = 0; i < frames && !quitRequested; i++)
			{
				Frame(1f / 60f);
			}
		}

		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.destroyed && b.awoken)
				{
					Send(b, "OnApplicationPause", new object[] { paused });
				}
			}
		}

		/// <summary>
		/// For tests: destroys every object, clears pending loads, input, quit and time; timeScale 1.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				Destroy(go);
			}
			behaviours.Clear();
			pendingAwake.Clear();
			frameWaiters.Clear();
			fixedWaiters.Clear();
			pendingLevel = null;
			quitRequested = false;
			loading = false;
			now = fixedNow = 0;
			Time.time = Time.deltaTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Physics.touching.Clear();
			Input.Clear();
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (ReferenceEquals(b, null))
			{
				return;
			}
			behaviours.Add(b);
			if (loading)
			{
				pendingAwake.Add(b);
			}
			else
			{
				Awake(b);
			}
		}

		internal static void Destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (!ReferenceEquals(go, null))
			{
				foreach (Component c in go.components.ToArray())
				{
					DestroyComponent(c);
				}
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component)
			{
				DestroyComponent((Component)obj);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		private static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (!ReferenceEquals(b, null) && b.awoken)
			{
				Send(b, "OnDestroy", null);
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			if (!ReferenceEquals(b, null))
			{
				behaviours.Remove(b);
			}
		}

		internal static void SendToObject(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (!ReferenceEquals(b, null) && !b.destroyed && b.awoken)
				{
					Send(b, message, new object[] { arg });
				}
			}
		}

		/// <summary>
		/// A method of the script's own classes (private too), with at most one parameter; null if
		/// none. Cached per type and name.
		/// </summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		internal static object Invoke(object target, MethodInfo method, object[] args)
		{
			// An exception thrown inside a message or coroutine method reaches the caller
			// unwrapped and ends the current Frame or load there; Unity instead logs such an
			// exception and goes on with the other scripts.
			return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			Step(c);
			return c;
		}

		internal static List<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components)
				{
					if (c is T)
					{
						list.Add((T)c);
					}
				}
			}
			return list;
		}

		private static void Send(MonoBehaviour b, string message, object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), message);
			if (m != null)
			{
				Invoke(b, m, args);
			}
		}

		private static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			Send(b, "Awake", null);
		}

		private static void StartPending()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.destroyed && b.awoken && !b.started)
				{
					b.started = true;
					Send(b, "Start", null);
				}
			}
		}

		private static List<MonoBehaviour> Running()
		{
			return behaviours.FindAll(b => b.started);
		}

		/// <summary>
		/// Runs the coroutine to its next yield and files it under what it waits for; a destroyed
		/// owner ends it.
		/// </summary>
		private static void Step(Coroutine c)
		{
			if ((!ReferenceEquals(c.owner, null) && c.owner.destroyed) || !c.routine.MoveNext())
			{
				c.done = true;
				return;
			}
			c.wait = c.routine.Current;
			c.frame = Time.frameCount;
			if (c.wait is WaitForFixedUpdate)
			{
				fixedWaiters.Add(c);
				return;
			}
			if (c.wait is WaitForSeconds)
			{
				c.until = Time.time + ((WaitForSeconds)c.wait).seconds;
			}
			frameWaiters.Add(c);
		}
	}
}
