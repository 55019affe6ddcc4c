// Stand-in for the Unity engine (GameObject, Component, Behaviour, MonoBehaviour and its messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true, inScene;
		// While Resources builds a prefab asset, new objects stay out of the scene.
		internal static int buildingAsset;

		public Transform transform { get; internal set; }
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is accepted; Unity throws when the tag is not defined in the project's tag
		/// list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept; Unity allows only 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf => activeSelfField;
		public bool activeInHierarchy => activeSelfField && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);

		public GameObject(string name) : this(name, buildingAsset == 0, false) { }
		internal GameObject(string name, bool inScene, bool noTransform)
		{
			this.name = name;
			this.inScene = inScene;
			if (!noTransform) { transform = new Transform { gameObject = this }; components.Add(transform); }
			if (inScene) SceneState.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform)) EnsureRect();
				return transform;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			if (UIView.NeedsRect(type)) EnsureRect();
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (inScene && activeInHierarchy) Messages.Activate(c);
			return c;
		}

		// Swaps the plain Transform for a RectTransform, as a UI component needs.
		internal void EnsureRect()
		{
			if (transform is RectTransform) return;
			var old = transform;
			var rt = new RectTransform { gameObject = this };
			rt.TakeOver(old);
			components[components.IndexOf(old)] = rt;
			transform = rt;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
		public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default; }
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) { var all = GetComponentsInChildren<T>(includeInactive); return all.Length > 0 ? all[0] : default; }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.components.OfType<T>());
			foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, list);
		}

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			bool was = activeInHierarchy;
			activeSelfField = value;
			if (inScene && !destroyed && was != activeInHierarchy) Propagate(activeInHierarchy, true);
		}

		// Sends activation messages down the hierarchy after its active state changed.
		internal void Propagate(bool nowActive, bool isRoot)
		{
			if (!isRoot && !activeSelfField) return;
			foreach (var c in components.ToArray())
			{
				if (nowActive && !activeInHierarchy) return;
				if (nowActive) Messages.Activate(c); else Messages.Deactivate(c);
			}
			foreach (var child in transform.children.ToArray()) child.gameObject.Propagate(nowActive, false);
		}

		// Finds an active scene object by name, or by path "a/b" (a leading '/' means from a root).
		public static GameObject Find(string name)
		{
			var parts = name.Split('/');
			foreach (var go in SceneState.objects.ToArray())
			{
				if (!go.activeInHierarchy || go.destroyed) continue;
				var t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && parts[i] == t.name) { i--; t = t.parentT; }
				if (i < 0 || (i == 0 && parts[0] == "" && t == null)) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal bool awoken, started, live; // live: OnEnable sent and not yet OnDisable
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

		// Hooks for the stand-in's own components (they get no script messages).
		internal virtual void OnActivate() { }
		internal virtual void OnDeactivate() { }
	}

	public class Behaviour : Component
	{
		bool enabledField = true;
		public bool enabled
		{
			get => enabledField;
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (gameObject != null && gameObject.inScene && awoken && gameObject.activeInHierarchy && !destroyed)
				{
					if (value) Messages.Enable(this); else Messages.Disable(this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Messages.Find(GetType(), methodName, value != null ? 1 : 0) ?? Messages.Find(GetType(), methodName, 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var args = m.GetParameters().Length == 1 ? new[] { value } : null;
			return Coroutines.Start(this, (IEnumerator)m.Invoke(this, args), methodName);
		}
		public void StopAllCoroutines() => Coroutines.Stop(c => c.owner == this);

		public void InvokeRepeating(string methodName, float time, float repeatRate) => SceneState.invokes.Add(new Invocation { owner = this, method = methodName, due = Time.timeAsDouble + time, rate = repeatRate });
	}

	class Invocation { internal MonoBehaviour owner; internal string method; internal double due; internal float rate; }

	// Script messages: methods found by name (public or private, on the class or a base class), as Unity does.
	static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (cache.TryGetValue(key, out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
			return cache[key] = m;
		}

		// Calls a message; an exception is logged and recorded (PlayerLoop.errors), as Unity logs it and goes on.
		internal static void Send(MonoBehaviour mb, string name, object arg = null, bool argOptional = false)
		{
			var m = argOptional ? Find(mb.GetType(), name, arg != null ? 1 : 0) ?? Find(mb.GetType(), name, arg != null ? 0 : 1) : Find(mb.GetType(), name, arg != null ? 1 : 0);
			if (m == null) return;
			var result = Call(m, mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
			if (result is IEnumerator e && mb.gameObject.activeInHierarchy) Coroutines.Start(mb, e, null);
		}

		internal static object Call(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException ex) { PlayerLoop.Report(ex.InnerException ?? ex); return null; }
		}

		internal static void Activate(Component c)
		{
			if (c.destroyed) return;
			if (!c.awoken)
			{
				c.awoken = true;
				if (c is MonoBehaviour mb) Send(mb, "Awake");
			}
			if (!(c is Behaviour b) || b.enabled) Enable(c);
		}

		internal static void Enable(Component c)
		{
			if (c.live || c.destroyed || !c.gameObject.activeInHierarchy) return;
			c.live = true;
			c.OnActivate();
			if (c is MonoBehaviour mb) Send(mb, "OnEnable");
		}

		internal static void Disable(Component c)
		{
			if (!c.live) return;
			c.live = false;
			c.OnDeactivate();
			if (c is MonoBehaviour mb) Send(mb, "OnDisable");
		}

		internal static void Deactivate(Component c)
		{
			Disable(c);
			if (c is MonoBehaviour mb) mb.StopAllCoroutines();
		}
	}
}
