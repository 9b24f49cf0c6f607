// Stand-in for the Unity engine: Time, coroutines and yield instructions. Time advances by a fixed step per frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		public static float deltaTime { get { return StandIn.FrameTime; } }
		/// <summary>
		/// Fixed at 0.02 with no setter in this stub; Unity's default is also 0.02, but a project
		/// can change it.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float time { get { return (float)now; } }
		/// <summary>
		/// This follows the simulated clock, the same value as time, unlike Unity, which reports
		/// real elapsed time.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)now; } }
		public static int frameCount { get; internal set; }
	}

	public class YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal Func<bool> done;
		public bool isDone { get { return done == null || done(); } }
	}

	/// <summary>A running coroutine: a stack of nested enumerators and what the top one waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		readonly IEnumerator first;
		internal bool finished;
		object wait;
		int waitFrame;
		double waitUntil;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; first = routine; stack.Push(routine); }
		internal bool Holds(IEnumerator routine) { return first == routine || stack.Contains(routine); }
		internal bool WaitsForEndOfFrame { get { return wait is WaitForEndOfFrame; } }

		internal void Stop()
		{
			if (finished) { return; }
			finished = true;
			owner.coroutines.Remove(this);
			Player.coroutines.Remove(this);
		}

		internal bool Ready(bool endOfFrame)
		{
			if (finished) { return false; }
			if (wait is WaitForEndOfFrame) { return endOfFrame; }
			if (endOfFrame) { return false; }
			if (wait == null) { return Time.frameCount > waitFrame; }
			if (wait is WaitForSeconds) { return Time.now >= waitUntil - 1e-6; }
			if (wait is Coroutine c) { return c.finished; }
			if (wait is CustomYieldInstruction y) { return !y.keepWaiting; }
			if (wait is AsyncOperation op) { return op.isDone; }
			return Time.frameCount > waitFrame;
		}

		/// <summary>Runs the coroutine until its next yield (nested enumerators run in place, as in Unity).</summary>
		internal void Advance()
		{
			while (!finished) {
				IEnumerator top = stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					StandIn.Report(e);
					more = false;
					stack.Clear();
				}
				if (!more) {
					if (stack.Count > 0) { stack.Pop(); }
					if (stack.Count == 0) {
						Stop();
						foreach (Coroutine w in waiters.ToArray()) { if (!w.finished) { w.Advance(); } }
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) {
					stack.Push(nested);
					continue;
				}
				wait = y;
				waitFrame = Time.frameCount;
				if (y is WaitForSeconds s) { waitUntil = Time.now + s.seconds; }
				if (y is Coroutine c) {
					if (c.finished) { continue; }
					c.waiters.Add(this);
				}
				if (y is CustomYieldInstruction cy && !cy.keepWaiting) { continue; }
				return;
			}
		}
	}
}
