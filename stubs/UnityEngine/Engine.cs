// Stand-in for the Unity engine: the player loop, object lifecycle, invokes and scene loading, driven by the host.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Not part of Unity's API: the host (and tests) drive the engine through this class.
	public static class Engine
	{
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string>();
		static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
		static long invokeCount;
		static int pendingLevel = -1;
		static double fixedTime;

		class PendingInvoke
		{
			public MonoBehaviour target;
			public MethodInfo method;
			public string name;
			public double due;
			public long order;
		}

		// ---- host API ----

		public static void RegisterScene(int index, string name, Action build)
		{
			sceneNames[index] = name;
			sceneBuilders[index] = build;
		}

		// One frame: time, Start, FixedUpdate, Update, invokes, coroutines, LateUpdate, then destroys and a scene load.
		public static void Step(float deltaTime = 1f / 30f)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.sinceLevelLoad += Time.deltaTime;
			Time.realtime += deltaTime;
			Input.BeginFrame();

			RunStarts();
			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime - 1e-6 && Time.fixedDeltaTime > 0f)
			{
				fixedTime -= Time.fixedDeltaTime;
				CallAll("FixedUpdate");
			}
			CallAll("Update");
			RunInvokes();
			Coroutine.RunFrame();
			CallAll("LateUpdate");

			ProcessDestroyQueue();
			if (pendingLevel >= 0) LoadPendingLevel();
			Input.EndFrame();
		}

		// Steps until that many seconds have passed (counted in unscaled frame time).
		public static void Run(float seconds, float deltaTime = 1f / 30f)
		{
			int steps = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
			for (int i = 0; i < steps; i++) Step(deltaTime);
		}

		// Forgets everything: objects (destroyed without messages), scenes, invokes, coroutines, time and input.
		public static void Reset()
		{
			foreach (GameObject g in gameObjects) g.destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			gameObjects.Clear();
			components.Clear();
			startQueue.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			sceneNames.Clear();
			sceneBuilders.Clear();
			Coroutine.Clear();
			pendingLevel = -1;
			fixedTime = 0;
			Time.Reset();
			Input.Reset();
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			Application.lastOpenedURL = null;
			PlayerPrefs.Unload();
			Resources.ClearCache();
		}

		// ---- lifecycle ----

		internal static void Activate(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.Call(mb, "Awake");
			}
			if (mb.destroyed || mb.enableSent || !mb.go.activeInHierarchy) return;
			mb.enableSent = true;
			Messages.Call(mb, "OnEnable");
			if (!mb.started && !mb.startQueued)
			{
				mb.startQueued = true;
				startQueue.Add(mb);
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			Coroutine.StopAll(mb);
			if (!mb.enableSent) return;
			mb.enableSent = false;
			Messages.Call(mb, "OnDisable");
		}

		// Sends Awake/OnEnable or OnDisable through a hierarchy whose active state changed.
		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || go.activeInHierarchy != nowActive) continue;
				if (nowActive) Activate(mb);
				else Deactivate(mb);
			}
			foreach (Transform t in go.transform.children.ToArray())
			{
				if (t.gameObject.selfActive && !t.destroyed) ActiveChanged(t.gameObject, nowActive);
			}
		}

		static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				MonoBehaviour[] batch = startQueue.ToArray();
				startQueue.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					mb.startQueued = false;
					if (mb.destroyed || mb.started || !mb.go.activeInHierarchy) continue;
					mb.started = true;
					Messages.Call(mb, "Start");
				}
			}
		}

		static void CallAll(string message)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb.started || !mb.go.activeInHierarchy) continue;
				Messages.Call(mb, message);
			}
		}

		// Sends a message to every active script (OnApplicationQuit, OnLevelWasLoaded).
		internal static void SendToAll(string message, object value, bool hasValue)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb.go.activeInHierarchy) continue;
				Messages.Deliver(mb, message, value, hasValue);
			}
		}

		// ---- destroying ----

		internal static void QueueDestroy(Object obj)
		{
			if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		static void ProcessDestroyQueue()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if ((object)go != null) DestroyGameObject(go);
			else if ((object)comp != null)
			{
				if (comp is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted; destroy the game object instead.");
					return;
				}
				MonoBehaviour mb = comp as MonoBehaviour;
				if ((object)mb != null)
				{
					Deactivate(mb);
					if (mb.awoken) Messages.Call(mb, "OnDestroy");
				}
				comp.destroyed = true;
				comp.go.components.Remove(comp);
				components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> all = go.Subtree();
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null && !mb.destroyed) Deactivate(mb);
				}
			}
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null && !mb.destroyed && mb.awoken) Messages.Call(mb, "OnDestroy");
				}
			}
			Transform p = go.transform.parentTransform;
			if ((object)p != null) p.children.Remove(go.transform);
			go.transform.parentTransform = null;
			foreach (GameObject g in all)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			gameObjects.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		// ---- finding ----

		// Active game objects or components of that type, in creation order.
		internal static IEnumerable<Object> FindActive(Type type)
		{
			if (type.IsAssignableFrom(typeof(GameObject)))
			{
				foreach (GameObject g in gameObjects.ToArray())
				{
					if (!g.destroyed && g.activeInHierarchy) yield return g;
				}
			}
			if (type == typeof(GameObject)) yield break;
			foreach (Component c in components.ToArray())
			{
				if (!c.destroyed && type.IsInstanceOfType(c) && c.go.activeInHierarchy) yield return c;
			}
		}

		// ---- invokes ----

		internal static void AddInvoke(MonoBehaviour target, string name, float delay)
		{
			MethodInfo m = Messages.Parameterless(target.GetType(), name);
			if (m == null)
			{
				Debug.Log("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			invokes.Add(new PendingInvoke { target = target, method = m, name = name, due = Time.now + delay, order = ++invokeCount });
		}

		internal static void CancelInvokes(MonoBehaviour target, string name)
		{
			invokes.RemoveAll(i => (object)i.target == target && (name == null || i.name == name));
		}

		static void RunInvokes()
		{
			List<PendingInvoke> due = invokes.FindAll(i => i.due <= Time.now + 1e-6);
			if (due.Count == 0) return;
			invokes.RemoveAll(i => due.Contains(i));
			due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.order.CompareTo(b.order));
			foreach (PendingInvoke i in due)
			{
				if (i.target != null) Messages.Run(i.target, i.method, null);
			}
		}

		// ---- scenes ----

		internal static void RequestLoad(int index)
		{
			if (!sceneBuilders.ContainsKey(index))
			{
				// This is written as a plain log line here, but Unity reports a level missing from
				// the build settings as an error.
				Debug.Log("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLevel = index;
		}

		internal static void RequestLoad(string name)
		{
			foreach (KeyValuePair<int, string> scene in sceneNames)
			{
				if (scene.Value == name)
				{
					RequestLoad(scene.Key);
					return;
				}
			}
			Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}

		static void LoadPendingLevel()
		{
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject g in gameObjects.ToArray())
			{
				if (!g.destroyed && (object)g.transform.parentTransform == null && !g.keepOnLoad) DestroyNow(g);
			}
			Application.loadedLevel = level;
			Application.loadedLevelName = sceneNames[level];
			Time.sinceLevelLoad = 0;
			sceneBuilders[level]();
			SendToAll("OnLevelWasLoaded", level, true);
		}
	}
}
