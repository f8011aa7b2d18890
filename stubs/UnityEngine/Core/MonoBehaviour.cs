// Stand-in for Unity's engine (UnityEngine): MonoBehaviour (coroutines, Invoke timers) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal volatile bool m_done;
		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Progress jumps straight from 0 to 1 when the operation ends, while Unity reports values
		/// in between as loading goes on.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
	}

	/// <summary>A running coroutine; yielding it waits until it ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_method;
		internal bool m_done;
		internal object m_wait;		// what the last yield returned
		internal float m_waitUntil;
		internal int m_yieldFrame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_enabledCalled, m_pending;
		internal int m_fillDepth;

		public static void print(object message) { Debug.Log(message); }

		// ---- coroutines ----
		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator routine = EngineHost.Call(this, m, value) as IEnumerator;
			return routine == null ? null : StartCoroutine(routine, methodName);
		}
		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!m_gameObject.activeInHierarchy || m_gameObject.m_template)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = this, m_routine = routine, m_method = methodName };
			EngineHost.s_coroutines.Add(co);
			EngineHost.Advance(co);
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in EngineHost.s_coroutines)
				if ((object)co.m_owner == this && co.m_method == methodName) co.m_done = true;
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine co in EngineHost.s_coroutines) if ((object)co.m_owner == this) co.m_done = true;
		}

		// ---- Invoke timers (game time) ----
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.s_invokes.Add(new EngineHost.InvokeTimer { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke() { EngineHost.s_invokes.RemoveAll(t => (object)t.owner == this); }
		public void CancelInvoke(string methodName) { EngineHost.s_invokes.RemoveAll(t => (object)t.owner == this && t.method == methodName); }
		public bool IsInvoking() { return EngineHost.s_invokes.Exists(t => (object)t.owner == this); }
		public bool IsInvoking(string methodName) { return EngineHost.s_invokes.Exists(t => (object)t.owner == this && t.method == methodName); }
	}

	public static partial class EngineHost
	{
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<InvokeTimer> s_invokes = new List<InvokeTimer>();
		internal sealed class InvokeTimer { public MonoBehaviour owner; public string method; public float due, rate; }

		/// <summary>Runs a coroutine to its next yield and records what it waits for.</summary>
		internal static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.m_routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || co.m_done) { co.m_done = true; return; }
			object w = co.m_routine.Current;
			co.m_yieldFrame = Time.frameCount;
			if (w is IEnumerator) w = co.m_owner.StartCoroutine((IEnumerator)w);
			co.m_wait = w;
			if (w is WaitForSeconds) co.m_waitUntil = Time.time + ((WaitForSeconds)w).m_seconds;
		}

		static bool Ready(Coroutine co)
		{
			if (co.m_yieldFrame >= Time.frameCount) return false;
			object w = co.m_wait;
			if (w is WaitForSeconds) return Time.time >= co.m_waitUntil;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).m_done;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				MonoBehaviour owner = co.m_owner;
				if (co.m_done || owner.m_destroyed || !owner.m_gameObject.activeInHierarchy) { co.m_done = true; continue; }
				if (Ready(co)) Advance(co);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		static void RunInvokes()
		{
			foreach (InvokeTimer t in s_invokes.ToArray())
			{
				if (t.owner.m_destroyed) { s_invokes.Remove(t); continue; }
				if (Time.time < t.due) continue;
				if (t.rate > 0f) t.due += t.rate; else s_invokes.Remove(t);
				MethodInfo m = FindMethod(t.owner.GetType(), t.method, null);
				if (m == null) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
				else Call(t.owner, m, null);
			}
		}

		static void StopCoroutinesOf(MonoBehaviour b)
		{
			foreach (Coroutine co in s_coroutines) if ((object)co.m_owner == b) co.m_done = true;
		}
	}
}
