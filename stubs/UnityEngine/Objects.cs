// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour).
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// There is no == overload here, so a destroyed object still compares unequal to null, unlike
	/// Unity, where a destroyed object equals null.
	/// </summary>
	public class Object
	{
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static void DontDestroyOnLoad(Object target) { }

		// A GameObject is deactivated and unregistered (with its children); a component is removed.
		public static void Destroy(Object obj)
		{
			// Destruction happens at once and sends no OnDestroy, unlike Unity, which defers it to
			// the end of the frame; a Transform is silently skipped, where Unity logs an error.
			if (obj is GameObject go) EngineLoop.DestroyObject(go);
			else if (obj is Component c && !(c is Transform)) EngineLoop.RemoveComponent(c);
		}

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;
		bool active = true;
		readonly Transform ownTransform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform here, while Unity gives a plain Transform to
			// objects that aren't UI.
			ownTransform = new RectTransform();
			ownTransform.go = this;
			components.Add(ownTransform);
			EngineLoop.Register(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			EngineLoop.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			if (c is Behaviour b) EngineLoop.AddBehaviour(b);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		// Self first, then children depth first; only objects active in hierarchy unless includeInactive.
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (includeInactive || activeInHierarchy)
			{
				var own = GetComponent<T>();
				if (own != null) return own;
			}
			for (int i = 0; i < ownTransform.childCount; i++)
			{
				var found = ownTransform.GetChild(i).gameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default;
		}

		public T GetComponentInParent<T>()
		{
			for (var t = ownTransform; t != null; t = t.parent)
			{
				var found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, live, started;

		// Turning it on or off on an active object runs OnEnable / OnDisable (after the scene is loaded).
		public bool enabled
		{
			get { return isEnabled; }
			set { if (isEnabled == value) return; isEnabled = value; EngineLoop.Refresh(this); }
		}

		public bool isActiveAndEnabled { get { return live; } }
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs at once up to its first yield; resumed by EngineLoop.Frame.
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutines(this, c => c == routine); }
		public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, c => true); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal double waitUntil;
		internal Coroutine waitFor;
		internal int startFrame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
