// Stand-in for UnityEngine.YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame and WaitUntil, with the scheduler
// that runs coroutines in the frame loop (class Coroutines), and the Invoke timers (class Invokes).
// A coroutine runs at once up to its first yield; then it resumes after Update: `null` (or any other value) the
// next frame, WaitForSeconds after that much scaled time, WaitForEndOfFrame at the end of the frame,
// a Coroutine or a nested IEnumerator when it ends, any object with a public bool `isDone` (WWW, AsyncOperation)
// once done.
// Coroutines stop when their MonoBehaviour is destroyed or its GameObject deactivated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// Waits until the predicate is true, asked once a frame (it runs as a nested IEnumerator).
	public sealed class WaitUntil : IEnumerator
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public object Current { get { return null; } }
		public bool MoveNext() { return !m_Predicate(); }
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal Coroutine m_Nested;       // a yielded IEnumerator runs as this child; stopped with its parent
		internal object m_Wait;            // what it waits for
		internal int m_WaitFrame;          // frame in which it yielded
		internal double m_WaitUntil;       // WaitForSeconds: scaled time

		internal Coroutine() { }
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();
		static readonly Dictionary<Type, PropertyInfo> s_IsDone = new Dictionary<Type, PropertyInfo>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			co.m_MethodName = methodName;
			s_Running.Add(co);
			Step(co);
			return co;
		}

		// Runs the routine up to its next yield.
		static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (co.m_Done) return;
			if (!more)
			{
				Finish(co);
				// whoever waits on it goes on at once
				foreach (Coroutine waiting in s_Running.ToArray())
					if (waiting.m_Wait == co && !waiting.m_Done) Step(waiting);
				return;
			}
			object y = co.m_Routine.Current;
			co.m_WaitFrame = EngineHost.FrameCount;
			co.m_Nested = null;
			IEnumerator nested = y as IEnumerator;
			if (nested != null)
			{
				Coroutine child = Start(co.m_Owner, nested, null);
				co.m_Nested = child;
				y = child;
			}
			WaitForSeconds w = y as WaitForSeconds;
			if (w != null) co.m_WaitUntil = Time.s_Time + w.m_Seconds;
			co.m_Wait = y;
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_Running.Remove(co);
			if (co.m_Nested != null) Finish(co.m_Nested);
		}

		static bool IsDone(object o)
		{
			Type t = o.GetType();
			PropertyInfo p;
			if (!s_IsDone.TryGetValue(t, out p))
			{
				p = t.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
				if (p != null && p.PropertyType != typeof(bool)) p = null;
				s_IsDone[t] = p;
			}
			return p == null || (bool)p.GetValue(o, null);
		}

		// Is the coroutine ready to resume in this phase ("update", or "end" of frame)?
		static bool Ready(Coroutine co, string phase)
		{
			object y = co.m_Wait;
			if (y is WaitForEndOfFrame) return phase == "end";
			if (phase != "update" || EngineHost.FrameCount <= co.m_WaitFrame) return false;
			if (y == null) return true;
			if (y is WaitForSeconds) return Time.s_Time + 1e-6 >= co.m_WaitUntil;
			Coroutine other = y as Coroutine;
			if (other != null) return other.m_Done;
			return IsDone(y);
		}

		internal static void Run(string phase)
		{
			foreach (Coroutine co in s_Running.ToArray())
			{
				if (co.m_Done) continue;
				MonoBehaviour owner = co.m_Owner;
				if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
				{
					Finish(co);
					continue;
				}
				if (Ready(co, phase)) Step(co);
			}
		}

		internal static void Stop(MonoBehaviour owner, Coroutine co)
		{
			if (co != null && co.m_Owner == owner && !co.m_Done) Finish(co);
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in s_Running.ToArray())
				if (co.m_Owner == owner && co.m_Routine == routine && !co.m_Done) Finish(co);
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in s_Running.ToArray())
				if (co.m_Owner == owner && co.m_MethodName == methodName && !co.m_Done) Finish(co);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Running.ToArray())
				if ((object)co.m_Owner == owner && !co.m_Done) Finish(co);
		}

		internal static void Clear()
		{
			foreach (Coroutine co in s_Running.ToArray()) co.m_Done = true;
			s_Running.Clear();
		}
	}

	// Invoke / InvokeRepeating timers, on scaled time; cancelled when the MonoBehaviour is destroyed.
	internal static class Invokes
	{
		class Entry
		{
			public MonoBehaviour owner;
			public string name;
			public double due;
			public float repeat;
		}

		static readonly List<Entry> s_Entries = new List<Entry>();

		internal static void Add(MonoBehaviour owner, string name, float time, float repeatRate)
		{
			Entry e = new Entry();
			e.owner = owner;
			e.name = name;
			e.due = Time.s_Time + time;
			e.repeat = repeatRate;
			s_Entries.Add(e);
		}

		internal static void Cancel(MonoBehaviour owner, string name)
		{
			s_Entries.RemoveAll(e => (object)e.owner == owner && (name == null || e.name == name));
		}

		internal static void Run()
		{
			foreach (Entry e in s_Entries.ToArray())
			{
				while (s_Entries.Contains(e) && e.due <= Time.s_Time + 1e-6)
				{
					if (e.owner.m_Destroyed)
					{
						s_Entries.Remove(e);
						break;
					}
					if (e.repeat > 0f) e.due += e.repeat;
					else s_Entries.Remove(e);
					MethodInfo m = Messages.Find(e.owner.GetType(), e.name, null);
					if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
					else Messages.Call(e.owner, m, null);
				}
			}
		}

		internal static void Clear() { s_Entries.Clear(); }
	}
}
