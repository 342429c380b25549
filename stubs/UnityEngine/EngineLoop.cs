// Stand-in for the Unity engine: the player loop (messages, activation, frames, coroutines), driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// The host's handle on the engine: build the scene, LoadScene(), then Frame()/Run().
	public static class EngineLoop
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();
		static bool loaded;
		internal static double time;
		internal static int frameCount;

		// Exceptions thrown by messages and coroutine steps (also printed to standard error).
		public static readonly List<Exception> Errors = new List<Exception>();

		// Every GameObject created and not destroyed, in creation order.
		public static IReadOnlyList<GameObject> Objects { get { return objects; } }

		// Awake then OnEnable for the behaviours of objects active in hierarchy, in creation order.
		public static void LoadScene()
		{
			loaded = true;
			foreach (var go in objects.ToArray())
				RefreshObject(go);
		}

		public static void Frame(float deltaTime)
		{
			frameCount++;
			time += deltaTime;
			Time.deltaTime = deltaTime;
			// Time.fixedDeltaTime follows the frame's deltaTime here, and FixedUpdate runs exactly
			// once a frame, whereas Unity runs FixedUpdate zero or more times a frame at its own
			// fixed step.
			Time.fixedDeltaTime = deltaTime;
			Input.NextFrame();
			var snapshot = behaviours.ToArray();
			foreach (var b in snapshot)
				if (b.live && !b.started) { b.started = true; Send(b, For(b).Start); }
			foreach (var b in snapshot) Tick(b, For(b).FixedUpdate);
			foreach (var b in snapshot) Tick(b, For(b).Update);
			// Rigidbodies move after Update here, while Unity runs its physics step right after
			// FixedUpdate and before Update.
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var component in go.components.ToArray())
						if (component is Rigidbody body) body.Step(deltaTime);
			foreach (var c in coroutines.ToArray())
				if (c.startFrame != frameCount) Step(c);
			coroutines.RemoveAll(c => c.done);
		}

		// Frames of `step` until `seconds` have passed.
		public static void Run(float seconds, float step)
		{
			for (double elapsed = 0; elapsed < seconds - 1e-6; elapsed += step)
				Frame(step);
		}

		// OnApplicationPause to active behaviours; going to the background then saves PlayerPrefs, as on phones.
		public static void Pause(bool paused)
		{
			foreach (var b in behaviours.ToArray())
				if (b.go.activeInHierarchy) Send(b, For(b).OnApplicationPause, paused);
			if (paused)
				PlayerPrefs.Save();
		}

		// OnApplicationQuit to active behaviours, then PlayerPrefs.Save().
		public static void Quit()
		{
			foreach (var b in behaviours.ToArray())
				if (b.go.activeInHierarchy) Send(b, For(b).OnApplicationQuit);
			PlayerPrefs.Save();
		}

		// Forgets objects, coroutines, input, time and errors; keeps PlayerPrefs.
		public static void Reset()
		{
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			Errors.Clear();
			loaded = false;
			time = 0;
			frameCount = 0;
			Time.deltaTime = 0;
			Time.fixedDeltaTime = 0.02f;
			Input.Clear();
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void AddBehaviour(Behaviour b)
		{
			behaviours.Add(b);
			Refresh(b);
		}

		internal static void RefreshTree(GameObject go)
		{
			if (!loaded) return;
			RefreshObject(go);
			foreach (var child in go.transform.children.ToArray())
				RefreshTree(child.gameObject);
		}

		static void RefreshObject(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (c is Behaviour b) Refresh(b);
		}

		// Brings one behaviour in line with its object's state: Awake once, OnEnable / OnDisable on change.
		internal static void Refresh(Behaviour b)
		{
			if (!loaded) return;
			bool attached = b.go.components.Contains(b);
			if (attached && !b.awoken && b.go.activeInHierarchy)
			{
				b.awoken = true;
				Send(b, For(b).Awake);
			}
			bool shouldLive = attached && b.awoken && b.enabled && b.go.activeInHierarchy;
			if (shouldLive && !b.live) { b.live = true; Send(b, For(b).OnEnable); }
			else if (!shouldLive && b.live) { b.live = false; Send(b, For(b).OnDisable); }
			if ((!attached || !b.go.activeInHierarchy) && b is MonoBehaviour m) StopCoroutines(m, c => true);
		}

		internal static void RemoveComponent(Component c)
		{
			c.go.components.Remove(c);
			if (c is Behaviour b) { Refresh(b); behaviours.Remove(b); }
		}

		internal static void DestroyObject(GameObject go)
		{
			go.SetActive(false);
			go.transform.SetParent(null);
			Unregister(go);
		}

		static void Unregister(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (var c in go.components)
				if (c is Behaviour b) behaviours.Remove(b);
			foreach (var child in go.transform.children)
				Unregister(child.gameObject);
		}

		static void Tick(Behaviour b, MethodInfo message)
		{
			if (!b.live) return;
			if (!b.started)
			{
				b.started = true;
				Send(b, For(b).Start);
				if (!b.live) return;
			}
			Send(b, message);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, startFrame = frameCount };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (var c in coroutines)
				if (c.owner == owner && match(c)) c.done = true;
		}

		// Resumes a coroutine if what it waits for is over, and notes what it yields next.
		static void Step(Coroutine c)
		{
			if (c.done) return;
			if (c.waitFor != null && !c.waitFor.done) return;
			if (time < c.waitUntil - 1e-5) return;
			c.waitFor = null;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { c.done = true; Report(e); return; }
			if (!more) { c.done = true; return; }
			object yielded = c.routine.Current;
			if (yielded is WaitForSeconds w) c.waitUntil = time + w.seconds;
			else if (yielded is Coroutine nested) c.waitFor = nested;
			else if (yielded is IEnumerator inner) c.waitFor = StartCoroutine(c.owner, inner);
			// null and anything else: resume next frame.
		}

		static void Send(Behaviour b, MethodInfo message, params object[] args)
		{
			if (message == null) return;
			object result;
			try { result = message.Invoke(b, message.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Report(e.InnerException); return; }
			if (result is IEnumerator routine && b is MonoBehaviour m) StartCoroutine(m, routine); // IEnumerator Start()
		}

		static void Report(Exception e)
		{
			Console.Error.WriteLine(e.ToString());
			Errors.Add(e);
		}

		sealed class Messages
		{
			public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, OnApplicationPause, OnApplicationQuit;
		}

		static Messages For(Behaviour b)
		{
			var type = b.GetType();
			if (messageCache.TryGetValue(type, out var m)) return m;
			m = new Messages
			{
				Awake = Find(type, "Awake"),
				OnEnable = Find(type, "OnEnable"),
				Start = Find(type, "Start"),
				FixedUpdate = Find(type, "FixedUpdate"),
				Update = Find(type, "Update"),
				OnDisable = Find(type, "OnDisable"),
				OnApplicationPause = Find(type, "OnApplicationPause", typeof(bool)),
				OnApplicationQuit = Find(type, "OnApplicationQuit"),
			};
			messageCache[type] = m;
			return m;
		}

		static MethodInfo Find(Type type, string name, params Type[] parameters)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
			{
				var method = t.GetMethod(name, flags, null, parameters, null);
				if (method != null) return method;
			}
			return null;
		}
	}
}
