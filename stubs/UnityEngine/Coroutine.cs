// Stand-in for the Unity engine: coroutines and what they can wait for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// This stub fixes these at done and full progress, unlike Unity, where they follow the
		/// running operation. A coroutine that yields one resumes on the next frame.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		static readonly List<Coroutine> running = new List<Coroutine>();

		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		object waitFor;
		int yieldFrame;
		double resumeTime;

		Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		// Runs the body up to its first yield.
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			running.Add(c);
			c.Advance();
			return c;
		}

		void Advance()
		{
			if (!routine.MoveNext())
			{
				done = true;
				return;
			}
			if (done) return;
			waitFor = routine.Current;
			yieldFrame = Time.frameCount;
			WaitForSeconds w = waitFor as WaitForSeconds;
			if (w != null) resumeTime = Time.now + w.seconds;
			IEnumerator nested = waitFor as IEnumerator;
			if (nested != null) waitFor = owner.StartCoroutine(nested);
		}

		bool Ready()
		{
			if (Time.frameCount <= yieldFrame)
			{
				Coroutine inner = waitFor as Coroutine;
				return inner != null && inner.done;
			}
			if (waitFor is WaitForSeconds) return Time.now + 1e-6 >= resumeTime;
			Coroutine c = waitFor as Coroutine;
			if (c != null) return c.done;
			WWW www = waitFor as WWW;
			if (www != null) return www.isDone;
			return true;
		}

		// One pass of the frame: resumes every coroutine whose wait is over.
		internal static void RunFrame()
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done) continue;
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (c.Ready()) c.Advance();
			}
			running.RemoveAll(c => c.done);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in running)
			{
				if ((object)c.owner == owner) c.done = true;
			}
		}

		internal static void Clear()
		{
			running.Clear();
		}
	}
}
