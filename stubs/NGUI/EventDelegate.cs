// Stand-in for NGUI's EventDelegate: a callback kept in a List<EventDelegate> (UIButton.onClick, UIToggle.onChange,
// UIProgressBar.onChange, UITweener.onFinished). Two delegates are equal when they call the same method on the same
// target, so EventDelegate.Remove(list, new EventDelegate(Handler)) removes what Add put in.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	// Removed from its list after it has run once.
	public bool oneShot;

	public EventDelegate(Callback call) { mCallback = call; }

	public bool Execute()
	{
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null) return mCallback == null;
		Callback call = obj as Callback;
		if (call != null) return Equals(mCallback, call);
		EventDelegate other = obj as EventDelegate;
		if (other != null) return Equals(mCallback, other.mCallback);
		return false;
	}

	public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : 0; }

	// Runs every delegate of the list in order. A delegate may change the list while it runs.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del == null) { list.RemoveAt(i); continue; }
			del.Execute();
			if (i >= list.Count) break;
			if (list[i] != del) continue;	// the list changed under us: look at the same index again
			if (del.oneShot) { list.RemoveAt(i); continue; }
			++i;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate del in list)
			if (del != null && del.Equals(callback)) return del;
		EventDelegate ed = new EventDelegate(callback);
		ed.oneShot = oneShot;
		list.Add(ed);
		return ed;
	}

	// Makes the callback the list's only delegate.
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		list.Clear();
		return Add(list, callback);
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate del in list)
			if (del != null && del.Equals(ev)) return;
		EventDelegate copy = new EventDelegate(ev.mCallback);
		copy.oneShot = oneShot;
		list.Add(copy);
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null && list[i].Equals(ev))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
