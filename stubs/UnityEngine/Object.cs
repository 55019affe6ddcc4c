// Stand-in for the Unity engine (Object, Destroy, Instantiate, attributes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string objName = "";

		public virtual string name { get => objName; set => objName = value; }
		internal Object CloneShallow() { var c = (Object)MemberwiseClone(); c.id = ++nextId; c.destroyed = false; return c; }
		public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";
		public override int GetHashCode() => id;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

		static bool IsNull(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		// Destroy takes effect at the end of the frame (PlayerLoop.Frame); with a delay, at the end of the frame that reaches it.
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t <= 0) SceneState.pendingDestroy.Add(obj);
			else SceneState.delayedDestroy.Add((obj, Time.timeAsDouble + t));
		}
		// No scene is ever unloaded here, so every object already outlives the scene.
		public static void DontDestroyOnLoad(Object obj) { }

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) { var all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in SceneState.objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (var c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original) => Cloner.Clone(original, null, null, null, false);
		public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, null, null, parent, false);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation, null, true);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Clone(original, position, rotation, parent, true);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
	}

	// Copies a hierarchy. Every instance field of each component (declared below Component) is copied; references to
	// GameObjects/Components inside the copied hierarchy are remapped, arrays and List<> get new collections. Other
	// references are shared, except delegates, UnityEvents and other collections, which keep the copy's own initial value.
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent, bool worldSpace)
		{
			if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				var copy = original.CloneShallow();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var root = CopyObjects(srcGo, map);
			foreach (var pair in map)
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			root.name = srcGo.name + "(Clone)";
			var t = root.transform;
			t.parentT = null;
			if (parent != null) t.SetParent(parent, false);
			if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
			else if (parent == null || worldSpace) { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
			Register(root);
			if (root.activeInHierarchy) root.Propagate(true, true);
			return original is GameObject ? root : map[original];
		}

		static GameObject CopyObjects(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false, true) { tag = src.tag, layer = src.layer, activeSelfField = src.activeSelf };
			map[src] = go;
			foreach (var c in src.components)
			{
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = go;
				go.components.Add(cc);
				map[c] = cc;
			}
			go.transform = (Transform)go.components[0];
			foreach (var child in src.transform.children) CopyObjects(child.gameObject, map);
			return go;
		}

		static void Register(GameObject go)
		{
			go.inScene = true;
			SceneState.objects.Add(go);
			foreach (var child in go.transform.children) Register(child.gameObject);
		}

		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var fs)) return fs;
			var list = new List<FieldInfo>();
			for (var t = type; t != typeof(Component) && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var ft = f.FieldType;
					bool keepOwn = typeof(Delegate).IsAssignableFrom(ft) || typeof(Events.UnityEventBase).IsAssignableFrom(ft)
						|| (!ft.IsArray && typeof(ICollection).IsAssignableFrom(ft) && !(ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)));
					if (!keepOwn) list.Add(f);
				}
			return fieldCache[type] = list.ToArray();
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			// Unity copies only serialized fields, so private and non-serialized ones start at
			// their defaults there; this stub copies them all.
			foreach (var f in Fields(src.GetType())) f.SetValue(dst, Remap(f.GetValue(src), map));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a)
			{
				var na = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
				return na;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in l) nl.Add(Remap(e, map));
				return nl;
			}
			return v;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		/// <summary>
		/// Unity also has two- and three-type constructors; only one type can be given here.
		/// </summary>
		public RequireComponent(Type t) { m_Type0 = t; }
	}
}
