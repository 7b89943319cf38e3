// Stand-in for NGUI's EventDelegate: a callback kept in a list of finished/changed handlers.
using System.Collections.Generic;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	// A one-shot handler is taken out of its list after it has run once.
	public bool oneShot;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public bool Execute()
	{
		if (mCallback == null)
		{
			return false;
		}
		mCallback();
		return true;
	}

	// Runs each handler in the list; handlers may change the list while it runs.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null)
			{
				del.Execute();
				if (del.oneShot)
				{
					list.Remove(del);
				}
			}
		}
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			return;
		}
		list.Clear();
		list.Add(new EventDelegate(callback));
	}

	public static void Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list != null)
		{
			list.Add(new EventDelegate(callback) { oneShot = oneShot });
		}
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			return false;
		}
		return list.RemoveAll(d => d != null && d.mCallback == callback) > 0;
	}
}
