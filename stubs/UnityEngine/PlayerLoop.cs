// Stand-in for the Unity engine (the scene, frames, time, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// The host runs frames with PlayerLoop.Frame(); PlayerLoop.Reset() forgets the scene and all engine state (between tests).
	public static class PlayerLoop
	{
		// Exceptions thrown by script messages, coroutines and invokes (Unity logs them and goes on).
		public static readonly List<Exception> errors = new List<Exception>();
		static double fixedAccumulator;

		internal static void Report(Exception ex)
		{
			errors.Add(ex);
			Debug.LogException(ex);
		}

		// One frame: Starts, fixed steps (FixedUpdate, WaitForFixedUpdate, triggers), Update, coroutines and invokes,
		// LateUpdate, OnGUI, WaitForEndOfFrame, then the frame's Destroys. Frames are 0.02 s of real time; a fixed
		// step of fixedDeltaTime runs for each 0.02 s of scaled time (one per frame at timeScale 1, none at 0).
		public static void Frame()
		{
			Time.BeginFrame();
			fixedAccumulator += Time.deltaTime;
			for (int n = 0; fixedAccumulator >= Time.fixedDeltaTime - 1e-6 && n < 10; n++)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Time.fixedStep++;
				Pass("FixedUpdate");
				Coroutines.Run(Coroutines.Phase.Fixed);
				Physics.CheckTriggers();
				Time.inFixedStep = false;
			}
			Pass("Update");
			Coroutines.Run(Coroutines.Phase.Update);
			RunInvokes();
			Pass("LateUpdate");
			GUI.drawnLabels.Clear();
			// OnGUI runs once per frame here. Unity calls it once per GUI event, so each frame
			// gets at least a layout call and a repaint call.
			Pass("OnGUI");
			Coroutines.Run(Coroutines.Phase.EndOfFrame);
			SceneState.EndOfFrame();
		}

		public static void Reset()
		{
			foreach (var go in SceneState.objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			SceneState.objects.Clear();
			SceneState.pendingDestroy.Clear();
			SceneState.delayedDestroy.Clear();
			SceneState.invokes.Clear();
			Coroutines.all.Clear();
			Physics.touching.Clear();
			errors.Clear();
			fixedAccumulator = 0;
			Time.Reset();
			Input.Reset();
			Screen.width = 1280; Screen.height = 720;
			Application.platform = Application.DefaultPlatform();
			QualitySettings.level = 3;
			GUI.drawnLabels.Clear();
			Resources.cache.Clear();
			EventSystems.EventSystem.current = null;
		}

		static void Starts()
		{
			foreach (var mb in Behaviours())
				if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; Messages.Send(mb, "Start"); }
		}

		static void Pass(string message)
		{
			Starts();
			foreach (var mb in Behaviours())
				if (mb.live && mb.started && !mb.destroyed) Messages.Send(mb, message);
		}

		// A snapshot: objects added during a pass join from the next pass.
		internal static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in SceneState.objects)
				if (go.activeInHierarchy)
					foreach (var c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		static void RunInvokes()
		{
			foreach (var inv in SceneState.invokes.ToArray())
			{
				if (inv.owner.destroyed) { SceneState.invokes.Remove(inv); continue; }
				if (Time.timeAsDouble < inv.due) continue;
				if (inv.rate < 0) SceneState.invokes.Remove(inv);
				else inv.due += inv.rate > 0 ? inv.rate : Time.deltaTime;
				var m = Messages.Find(inv.owner.GetType(), inv.method, 0);
				if (m != null) Messages.Call(m, inv.owner, null);
			}
		}
	}

	static class SceneState
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<(Object obj, double at)> delayedDestroy = new List<(Object, double)>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();

		internal static void EndOfFrame()
		{
			foreach (var d in delayedDestroy.ToArray())
				if (d.at <= Time.timeAsDouble + 1e-6) { delayedDestroy.Remove(d); pendingDestroy.Add(d.obj); }
			while (pendingDestroy.Count > 0)
			{
				var batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (var o in batch) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.inScene && go.activeInHierarchy) go.Propagate(false, true);
				SendDestroy(go);
				go.transform.parentT?.children.Remove(go.transform);
				go.transform.parentT = null;
				MarkDestroyed(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				Messages.Deactivate(c);
				if (c.awoken && c is MonoBehaviour mb) Messages.Send(mb, "OnDestroy");
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				invokes.RemoveAll(i => i.owner == c);
			}
			else if (!(obj is Component)) obj.destroyed = true;
		}

		static void SendDestroy(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (c.awoken && c is MonoBehaviour mb) Messages.Send(mb, "OnDestroy");
			foreach (var child in go.transform.children.ToArray()) SendDestroy(child.gameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
			go.destroyed = true;
			objects.Remove(go);
			foreach (var c in go.components) { c.destroyed = true; if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); invokes.RemoveAll(i => i.owner == mb); } }
		}
	}

	public static class Time
	{
		internal static double timeAsDouble;
		internal static bool inFixedStep;
		internal static int fixedStep;
		static float scale = 1;

		public static float fixedDeltaTime { get; set; } = 0.02f;
		// Inside FixedUpdate deltaTime is the fixed step, as in Unity.
		public static float deltaTime => inFixedStep ? fixedDeltaTime : 0.02f * scale;
		public static float time => (float)timeAsDouble;
		public static float timeScale { get => scale; set => scale = Math.Max(0, value); }
		public static int frameCount { get; private set; }

		internal static void BeginFrame()
		{
			frameCount++;
			timeAsDouble += 0.02f * scale;
		}

		internal static void Reset()
		{
			timeAsDouble = 0;
			frameCount = fixedStep = 0;
			scale = 1;
			fixedDeltaTime = 0.02f;
			inFixedStep = false;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// A bare AsyncOperation counts as done at once in this stub. In Unity it is done only when
		/// its load finishes.
		/// </summary>
		internal Func<bool> doneCheck = () => true;
		public bool isDone => doneCheck();
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object waitingOn;
		internal Coroutines.Phase phase;
		internal int readyFrame, readyFixedStep;
		internal double readyTime;
	}

	static class Coroutines
	{
		internal enum Phase { Update, Fixed, EndOfFrame }
		internal static readonly List<Coroutine> all = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy || owner.destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			all.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(Predicate<Coroutine> which)
		{
			foreach (var c in all.ToArray()) if (which(c)) { c.done = true; all.Remove(c); }
		}

		// Runs a coroutine to its next yield and records what it waits for.
		static void Step(Coroutine c)
		{
			while (true)
			{
				bool more;
				try { more = c.routine.MoveNext(); }
				catch (Exception ex) { more = false; PlayerLoop.Report(ex); }
				if (!more || c.done) { c.done = true; all.Remove(c); return; }
				var y = c.routine.Current;
				c.waitingOn = y;
				c.phase = y is WaitForFixedUpdate ? Phase.Fixed : y is WaitForEndOfFrame ? Phase.EndOfFrame : Phase.Update;
				c.readyFrame = y is WaitForEndOfFrame ? Time.frameCount : Time.frameCount + 1;
				c.readyFixedStep = Time.fixedStep + 1;
				c.readyTime = y is WaitForSeconds w ? Time.timeAsDouble + w.seconds : 0;
				if (y is IEnumerator e && !(y is CustomYieldInstruction))
				{
					var child = new Coroutine { owner = c.owner, routine = e };
					all.Add(child);
					Step(child);
					if (child.done) continue;
					c.waitingOn = child;
				}
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			if (Time.frameCount < c.readyFrame && c.phase != Phase.Fixed) return false;
			switch (c.waitingOn)
			{
				case WaitForSeconds _: return Time.timeAsDouble >= c.readyTime - 1e-6;
				case WaitForFixedUpdate _: return Time.fixedStep >= c.readyFixedStep;
				case CustomYieldInstruction y: return !y.keepWaiting;
				case AsyncOperation a: return a.isDone;
				case Coroutine other: return other.done;
				default: return true;
			}
		}

		internal static void Run(Phase phase)
		{
			foreach (var c in all.ToArray())
			{
				if (c.done || c.phase != phase) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; all.Remove(c); continue; }
				if (Ready(c)) Step(c);
			}
		}
	}
}
