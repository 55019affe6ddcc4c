// Stand-in for the Unity engine (Resources, views (.prefab), Sprite, Texture2D, TextAsset, AudioClip).
//
// View format (Resources/<name>.prefab), one object a line:
//   <path> : <Component> <Component>, ... <field>=<value> <field>=<value>
// - <path> is the object's place below the root: "." is the root (named after the file), "a/b" is child b of a.
//   Parents come first; a parent that was not listed is made empty.
// - Component names are class names (stand-in or game classes, any namespace), separated by spaces or commas.
// - An item holding '=' sets a field or property: on the first listed component that has it, else on the
//   object's Transform (localPosition=1,2,0), else the GameObject (tag=, layer=, active=false).
//   Values: a path of the view for GameObject/Transform/Component members ("." the root), comma-separated paths
//   for arrays or List<> of them; numbers, bools and enum names as written; strings as written or in "quotes"
//   (needed for spaces); Vector2/Vector3/Color as comma-separated numbers; arrays of plain values comma-separated.
// - '#' starts a comment; blank lines are skipped.
// Objects with a UI component (Graphic, Selectable, CanvasGroup, Canvas, RectTransform) get a RectTransform.
// A loaded view is an asset: it is not in the scene and gets no messages; Instantiate makes scene copies of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path, Type type)
		{
			if (cache.TryGetValue((path, type), out var hit) && hit) return hit;
			var found = Find(path, type);
			if (found != null) cache[(path, type)] = found;
			return found;
		}

		static Object Find(string path, Type type)
		{
			string file = Path.Combine(Root, path);
			bool any = type == typeof(Object);
			if ((any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && File.Exists(file + ".prefab"))
			{
				var go = type == typeof(GameObject) ? ViewLoader.Build(Path.GetFileName(path), File.ReadAllLines(file + ".prefab")) : (GameObject)Load(path, typeof(GameObject));
				return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
			}
			if ((any || typeof(Texture).IsAssignableFrom(type) || type == typeof(Sprite)) && File.Exists(file + ".png"))
			{
				var tex = new Texture2D(1, 1) { name = Path.GetFileName(path) };
				tex.LoadImage(File.ReadAllBytes(file + ".png"));
				if (type != typeof(Sprite)) return tex;
				var s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
				s.name = tex.name;
				return s;
			}
			if (any || type == typeof(TextAsset))
				foreach (var ext in new[] { ".txt", ".csv", ".json", ".bytes", ".xml" })
					if (File.Exists(file + ext)) return new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) };
			if (any || type == typeof(AudioClip))
				foreach (var ext in new[] { ".wav", ".ogg", ".mp3" })
					if (File.Exists(file + ext)) return new AudioClip { name = Path.GetFileName(path) };
			return null;
		}
	}

	static class ViewLoader
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static GameObject Build(string rootName, string[] lines)
		{
			GameObject.buildingAsset++;
			try
			{
				var objects = new Dictionary<string, GameObject>();
				var fields = new List<(GameObject go, List<Component> comps, string item, int line)>();
				var root = new GameObject(rootName);
				objects["."] = root;
				for (int n = 0; n < lines.Length; n++)
				{
					var line = lines[n];
					int hash = IndexOutsideQuotes(line, '#');
					if (hash >= 0) line = line.Substring(0, hash);
					if (line.Trim().Length == 0) continue;
					int colon = line.IndexOf(':');
					if (colon < 0) throw Error(rootName, n, "missing ':'");
					var go = Get(objects, line.Substring(0, colon).Trim().Trim('/'));
					var comps = new List<Component>();
					foreach (var token in Tokens(line.Substring(colon + 1)))
					{
						if (token.Contains('=')) { fields.Add((go, comps, token, n)); continue; }
						foreach (var typeName in token.Split(',', StringSplitOptions.RemoveEmptyEntries))
						{
							var type = FindType(typeName) ?? throw Error(rootName, n, "unknown component " + typeName);
							// a component that RequireComponent already added is taken, not added twice
							var existing = go.components.FirstOrDefault(c => c.GetType() == type && !comps.Contains(c));
							comps.Add(existing ?? go.AddComponent(type));
						}
					}
				}
				foreach (var (go, comps, item, n) in fields)
				{
					int eq = item.IndexOf('=');
					string key = item.Substring(0, eq), value = Unquote(item.Substring(eq + 1));
					if (key == "active" && comps.All(c => Member(c, key) == null)) { go.SetActive(bool.Parse(value)); continue; }
					object target = comps.Concat(new Component[] { go.transform }).FirstOrDefault(c => Member(c, key) != null);
					if (target == null && Member(go, key) != null) target = go;
					var m = target == null ? throw Error(rootName, n, "no field " + key) : Member(target, key);
					var mtype = m is FieldInfo fi ? fi.FieldType : ((PropertyInfo)m).PropertyType;
					var v = Convert(value, mtype, objects, rootName, n);
					if (m is FieldInfo f) f.SetValue(target, v); else ((PropertyInfo)m).SetValue(target, v);
				}
				return root;
			}
			finally { GameObject.buildingAsset--; }
		}

		static Exception Error(string view, int line, string what) => new FormatException("view " + view + ".prefab line " + (line + 1) + ": " + what);

		static GameObject Get(Dictionary<string, GameObject> objects, string path)
		{
			if (path == "" || path == ".") return objects["."];
			if (objects.TryGetValue(path, out var go)) return go;
			int slash = path.LastIndexOf('/');
			var parent = slash < 0 ? objects["."] : Get(objects, path.Substring(0, slash));
			go = new GameObject(path.Substring(slash + 1));
			go.transform.SetParent(parent.transform, false);
			return objects[path] = go;
		}

		static int IndexOutsideQuotes(string s, char ch)
		{
			bool q = false;
			for (int i = 0; i < s.Length; i++) { if (s[i] == '"') q = !q; else if (s[i] == ch && !q) return i; }
			return -1;
		}

		static IEnumerable<string> Tokens(string s)
		{
			var sb = new StringBuilder();
			bool q = false;
			foreach (char ch in s)
			{
				if (ch == '"') q = !q;
				if (char.IsWhiteSpace(ch) && !q) { if (sb.Length > 0) yield return sb.ToString(); sb.Clear(); }
				else sb.Append(ch);
			}
			if (sb.Length > 0) yield return sb.ToString();
		}

		static string Unquote(string s) => s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;

		static MemberInfo Member(object target, string name)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(name, all | BindingFlags.DeclaredOnly);
				if (f != null) return f;
				var p = t.GetProperty(name, all | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite) return p;
			}
			return null;
		}

		static object Convert(string value, Type type, Dictionary<string, GameObject> objects, string view, int n)
		{
			var inv = CultureInfo.InvariantCulture;
			object Ref(string path, Type t)
			{
				path = path.Trim().Trim('/');
				if (!objects.TryGetValue(path == "" ? "." : path, out var go)) throw Error(view, n, "no object " + path);
				return t == typeof(GameObject) ? go : (object)go.GetComponent(t) ?? throw Error(view, n, path + " has no " + t.Name);
			}
			float[] Nums() => value.Split(',').Select(x => float.Parse(x, inv)).ToArray();
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return Ref(value, type);
			if (type == typeof(string)) return value;
			if (type.IsEnum) return Enum.Parse(type, value, true);
			if (type == typeof(Vector3)) { var v = Nums(); return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0); }
			if (type == typeof(Vector2)) { var v = Nums(); return new Vector2(v[0], v[1]); }
			if (type == typeof(Color)) { var v = Nums(); return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1); }
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				var et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				var items = value.Length == 0 ? new string[0] : value.Split(',');
				var arr = Array.CreateInstance(et, items.Length);
				for (int i = 0; i < items.Length; i++) arr.SetValue(Convert(items[i].Trim(), et, objects, view, n), i);
				return type.IsArray ? arr : Activator.CreateInstance(type, arr);
			}
			// a plain serialized class (e.g. an inspector Mission): built by its one-argument constructor from the value
			var ctor = type.IsClass ? type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1) : null;
			if (ctor != null) return ctor.Invoke(new[] { Convert(value, ctor.GetParameters()[0].ParameterType, objects, view, n) });
			return System.Convert.ChangeType(value, type, inv);
		}

		// Finds a component class by simple name (or full name) in any loaded assembly, preferring the global
		// namespace, then UnityEngine and its sub-namespaces.
		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out var t)) return t;
			var candidates = new List<Type>();
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
				candidates.AddRange(all.Where(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract));
			}
			int Rank(Type x) => string.IsNullOrEmpty(x.Namespace) ? 0 : x.Namespace == "UnityEngine" ? 1 : x.Namespace.StartsWith("UnityEngine.") ? 2 : 3;
			t = candidates.OrderBy(Rank).FirstOrDefault();
			if (t != null) types[name] = t;
			return t;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(byte[] data) { this.data = data; }
	}

	public class AudioClip : Object
	{
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	// Keeps the image bytes it was loaded from; width and height come from the PNG header.
	public class Texture2D : Texture
	{
		byte[] png;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			png = data;
			width = BigEndian(data, 16);
			height = BigEndian(data, 20);
			return true;
		}

		public byte[] EncodeToPNG() => png ?? MakePng(width, height);

		static int BigEndian(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];

		// A transparent RGBA PNG of the given size.
		static byte[] MakePng(int w, int h)
		{
			var ms = new MemoryStream();
			ms.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
			var ihdr = new byte[13];
			Put(ihdr, 0, w); Put(ihdr, 4, h);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(ms, "IHDR", ihdr);
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				z.Write(new byte[(w * 4 + 1) * h]);
			Chunk(ms, "IDAT", raw.ToArray());
			Chunk(ms, "IEND", new byte[0]);
			return ms.ToArray();
		}
		static void Put(byte[] d, int i, int v) { d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			Put(head, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head);
			s.Write(data);
			uint crc = 0xFFFFFFFF;
			foreach (var b in head.Skip(4).Concat(data))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			var c = new byte[4];
			Put(c, 0, (int)~crc);
			s.Write(c);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name ?? "" };
	}
}
