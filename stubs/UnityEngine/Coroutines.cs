// Stand-in for Unity's coroutines and yield instructions: each coroutine is resumed on the frame loop when what it
// waits for is over; it stops when its owner is destroyed or deactivated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal Coroutines.Phase phase;
		internal object waitingOn;
		internal double resumeAt;
		internal int frameWaited;
	}

	public class AsyncOperation : YieldInstruction
	{
		bool done;

		public bool isDone
		{
			get { return done; }
		}

		public float progress
		{
			// Until Finish is called, progress here is a fixed 0, or 0.9 when allowSceneActivation
			// is false; Unity's rises as the load runs and holds at 0.9 only while activation is
			// held back.
			get { return done ? 1f : allowSceneActivation ? 0f : 0.9f; }
		}

		public bool allowSceneActivation { get; set; } = true;

		public int priority { get; set; }

		internal void Finish()
		{
			done = true;
		}
	}

	static class Coroutines
	{
		internal enum Phase { Normal, Fixed, EndOfFrame }

		static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!Runs(owner)) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, root = routine, methodName = methodName };
			c.stack.Push(routine);
			running.Add(c);
			Advance(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in running) {
				if (c.owner == (object)owner && !c.done && which(c))
					c.done = true;
			}
		}

		internal static bool Any()
		{
			running.RemoveAll(c => c.done);
			return running.Count > 0;
		}

		internal static void Clear()
		{
			running.Clear();
		}

		internal static void Resume(Phase phase)
		{
			Coroutine[] snapshot = running.ToArray();
			foreach (Coroutine c in snapshot) {
				if (c.done)
					continue;
				if (!Runs(c.owner)) {
					c.done = true;
					continue;
				}
				if (c.phase == phase && Ready(c))
					Advance(c);
			}
			running.RemoveAll(c => c.done);
		}

		static bool Ready(Coroutine c)
		{
			object w = c.waitingOn;
			if (w is WaitForSeconds)
				return Time.frameCount > c.frameWaited && Time.timeD + 1e-6 >= c.resumeAt;
			if (w is Coroutine)
				return ((Coroutine)w).done;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			if (w is WWW) {
				((WWW)w).Wait();
				return ((WWW)w).isDone;
			}
			return Time.frameCount > c.frameWaited;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done) {
				IEnumerator top = c.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					c.done = true;
					return;
				}
				if (c.done)
					return;
				if (!more) {
					c.stack.Pop();
					if (c.stack.Count == 0) {
						c.done = true;
						ResumeWaiters(c);
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) {
					c.stack.Push((IEnumerator)y);
					continue;
				}
				if (y is Coroutine && ((Coroutine)y).done)
					continue;
				c.waitingOn = y;
				c.frameWaited = Time.frameCount;
				c.phase = y is WaitForEndOfFrame ? Phase.EndOfFrame : y is WaitForFixedUpdate ? Phase.Fixed : Phase.Normal;
				if (y is WaitForSeconds)
					c.resumeAt = Time.timeD + ((WaitForSeconds)y).seconds;
				if (y is WaitForEndOfFrame && EngineLoop.InFrame)
					c.frameWaited = Time.frameCount - 1;
				return;
			}
		}

		// A coroutine runs only while its owner is alive and active.
		static bool Runs(MonoBehaviour owner)
		{
			return owner.IsAlive && owner.gameObject.activeInHierarchy;
		}

		// As in Unity, a coroutine that waits on another goes on in the same step as that one ends.
		static void ResumeWaiters(Coroutine finished)
		{
			foreach (Coroutine c in running.ToArray()) {
				if (!c.done && c.waitingOn == (object)finished && Runs(c.owner))
					Advance(c);
			}
		}
	}

	// Invoke and InvokeRepeating: the named method is called on the frame loop when its time comes.
	static class Invokes
	{
		sealed class Entry
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float repeat;
			public bool cancelled;
		}

		static readonly List<Entry> entries = new List<Entry>();

		internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
		{
			entries.Add(new Entry { owner = owner, method = method, due = Time.timeD + time, repeat = repeat });
		}

		internal static void Cancel(MonoBehaviour owner, string method)
		{
			foreach (Entry e in entries) {
				if (e.owner == (object)owner && (method == null || e.method == method))
					e.cancelled = true;
			}
			entries.RemoveAll(e => e.cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (Entry e in entries) {
				if (!e.cancelled && e.owner == (object)owner && (method == null || e.method == method))
					return true;
			}
			return false;
		}

		internal static bool Any()
		{
			entries.RemoveAll(e => e.cancelled || !e.owner.IsAlive);
			return entries.Count > 0;
		}

		internal static void Clear()
		{
			entries.Clear();
		}

		internal static void Run()
		{
			foreach (Entry e in entries.ToArray()) {
				if (e.cancelled || Time.timeD + 1e-6 < e.due)
					continue;
				if (!e.owner.IsAlive) {
					e.cancelled = true;
					continue;
				}
				if (e.repeat > 0f)
					e.due += e.repeat;
				else
					e.cancelled = true;
				Messages.Call(e.owner, e.method, null, false);
			}
			entries.RemoveAll(e => e.cancelled);
		}
	}
}
