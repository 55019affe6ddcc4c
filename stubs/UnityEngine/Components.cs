// Stand-in for the Unity engine (colliders and plain physics, renderers, camera, animation, audio, particles).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
	}

	// Bounds are axis-aligned: the center follows the transform, the size is scaled by lossyScale.
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(transform.lossyScale, size)));
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public override Bounds bounds
		{
			get { var s = Abs(transform.lossyScale); float d = 2 * radius * Math.Max(s.x, Math.Max(s.y, s.z)); return new Bounds(transform.TransformPoint(center), new Vector3(d, d, d)); }
		}
	}

	// Move() moves the object, then stops its bottom on the floor (y = 0) or on top of a solid BoxCollider it was
	// above, and sets isGrounded. The default center is (0, 1, 0), so with height 2 the bottom is at the transform.
	public class CharacterController : Collider
	{
		public Vector3 center { get; set; } = new Vector3(0, 1, 0);
		public float height { get; set; } = 2;
		public float radius { get; set; } = 0.5f;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		public override Bounds bounds
		{
			get
			{
				var s = Abs(transform.lossyScale);
				float d = 2 * radius * Math.Max(s.x, s.z);
				return new Bounds(transform.TransformPoint(center), new Vector3(d, Math.Max(height, 2 * radius) * s.y, d));
			}
		}

		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled || !gameObject.activeInHierarchy) return CollisionFlags.None;
			float oldBottom = bounds.min.y;
			transform.position += motion;
			var b = bounds;
			float support = 0;
			foreach (var box in Physics.Colliders().OfType<BoxCollider>())
			{
				if (box.isTrigger || box.transform.IsChildOf(transform)) continue;
				var bb = box.bounds;
				bool over = b.min.x < bb.max.x && b.max.x > bb.min.x && b.min.z < bb.max.z && b.max.z > bb.min.z;
				if (over && bb.max.y <= oldBottom + 1e-4f && bb.max.y > support) support = bb.max.y;
			}
			isGrounded = false;
			if (motion.y <= 0 && b.min.y <= support + 1e-4f)
			{
				transform.position += new Vector3(0, support - b.min.y, 0);
				isGrounded = true;
			}
			velocity = motion / Time.deltaTime;
			return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
		}
	}

	[Flags] public enum CollisionFlags { None = 0, Below = 4 }

	// No simulation: the values are kept.
	public class Rigidbody : Component
	{
		public bool useGravity { get; set; } = true;
		public bool freezeRotation { get; set; }
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach (var go in SceneState.objects)
				if (go.activeInHierarchy)
					foreach (var c in go.components) if (c is Collider col && col.enabled) list.Add(col);
			return list;
		}

		// OnTriggerEnter goes to both objects when a trigger first overlaps another collider, OnTriggerExit when they part.
		internal static void CheckTriggers()
		{
			var cols = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
					var key = a.id < b.id ? (a, b) : (b, a);
					now.Add(key);
					if (touching.Contains(key)) continue;
					Send(a, b, "OnTriggerEnter");
					if (b.gameObject.activeInHierarchy && !b.destroyed) Send(b, a, "OnTriggerEnter");
				}
			foreach (var (a, b) in touching)
				if (!now.Contains((a, b)) && !a.destroyed && !b.destroyed) { Send(a, b, "OnTriggerExit"); Send(b, a, "OnTriggerExit"); }
			touching.Clear();
			touching.UnionWith(now);
		}

		// Trigger messages reach disabled behaviours too, as in Unity.
		static void Send(Collider to, Collider other, string message)
		{
			foreach (var c in to.gameObject.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Messages.Send(mb, message, other);
		}
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
	}
	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
	}

	public class AnimationState
	{
		internal double startedAt;
		public string name { get; internal set; }
		public float speed { get; set; } = 1;
		// Time since the clip was played, scaled by speed.
		public float time { get => (float)((Time.timeAsDouble - startedAt) * speed); set => startedAt = Time.timeAsDouble - (speed == 0 ? 0 : value / speed); }
	}

	// Records the clip playing: playingClip is its name (null when stopped). A clip plays until Stop or another clip.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string playingClip { get; private set; }

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		public bool Play(string name)
		{
			if (string.IsNullOrEmpty(name)) return false;
			this[name].time = 0;
			playingClip = name;
			return true;
		}
		public bool IsPlaying(string name) => playingClip == name;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		internal override void OnActivate() { if (playOnAwake && clip != null) isPlaying = true; }
		internal override void OnDeactivate() => isPlaying = false;
	}

	// Alive from Play() (or being enabled) until `duration` seconds of game time have run; `loop` keeps it alive.
	public class ParticleSystem : Component
	{
		double startedAt;
		public float duration { get; set; } = 1;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }
		public void Play(bool withChildren)
		{
			isPlaying = true;
			startedAt = Time.timeAsDouble;
			if (withChildren) foreach (var p in Children()) p.Play(false);
		}
		public bool IsAlive(bool withChildren)
		{
			if (isPlaying && (loop || Time.timeAsDouble - startedAt < duration - 1e-6)) return true;
			return withChildren && Children().Any(p => p.IsAlive(false));
		}
		IEnumerable<ParticleSystem> Children() => GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this);
		internal override void OnActivate() { if (playOnAwake) Play(false); }
		internal override void OnDeactivate() => isPlaying = false;
	}
}
