// Stand-in for the engine (UnityEngine): coroutines (yield null, WaitForSeconds, WWW, a started Coroutine,
// AsyncOperation) stepped once per frame after Update, and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		/// <summary>
		/// This is always true here, while in Unity it turns true only when the operation finishes.
		/// </summary>
		public bool isDone { get { return true; } }
	}

	public sealed class Coroutine
	{
		static readonly List<Coroutine> running = new List<Coroutine>();
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		object wait;
		float resumeAt;
		int lastFrame;
		bool done;

		Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine(owner, routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			running.Add(c);
			c.Step();
			return c;
		}

		void Step()
		{
			lastFrame = Time.frameCount;
			try
			{
				if (!routine.MoveNext())
				{
					done = true;
					return;
				}
			}
			catch (Exception e)
			{
				done = true;
				Debug.Exception(e);
				return;
			}
			wait = routine.Current;
			if (wait is WaitForSeconds w) resumeAt = Time.time + w.seconds;
			else if (wait is IEnumerator nested) wait = Start(owner, nested);
		}

		bool Ready()
		{
			switch (wait)
			{
				case WaitForSeconds _: return Time.time >= resumeAt - 1e-4f;
				case WWW www: return www.isDone;
				case Coroutine c: return c.done;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}

		internal static void RunAll()
		{
			foreach (Coroutine c in running.ToArray())
				if (!c.done && c.lastFrame < Time.frameCount && c.Ready()) c.Step();
			running.RemoveAll(c => c.done);
		}

		// Stops the coroutines of owner (all of them when owner is null).
		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in running)
				if (ReferenceEquals(owner, null) || ReferenceEquals(c.owner, owner)) c.done = true;
			running.RemoveAll(c => c.done);
		}
	}

	static class Invoker
	{
		class Call { public MonoBehaviour target; public string method; public float due; }
		static readonly List<Call> calls = new List<Call>();

		internal static void Add(MonoBehaviour target, string method, float time)
		{
			calls.Add(new Call { target = target, method = method, due = Time.time + time });
		}

		// Cancels the calls on target (all of them when target is null).
		internal static void Cancel(MonoBehaviour target)
		{
			calls.RemoveAll(c => target == null || ReferenceEquals(c.target, target));
		}

		internal static void Run()
		{
			foreach (Call c in calls.ToArray())
			{
				if (c.due > Time.time + 1e-4f || !calls.Contains(c)) continue;
				calls.Remove(c);
				if (!c.target.destroyed && !Life.Call(c.target, c.method))
					Debug.LogError("Trying to Invoke method: " + c.target.GetType().Name + "." + c.method + " couldn't be called.");
			}
		}
	}
}
