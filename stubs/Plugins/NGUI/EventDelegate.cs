// Stand-in for NGUI's EventDelegate: one callback kept in a list (UIButton.onClick, a tween's onFinished) and run by Execute.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback callback;

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	/// <summary>Runs the callback; false when there is none to run.</summary>
	public bool Execute()
	{
		if (callback == null) return false;
		callback();
		return true;
	}

	/// <summary>Runs the delegates of the list, first to last.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// Run from a snapshot: a callback may give its button a new onClick list or change this one.
		foreach (EventDelegate d in new List<EventDelegate>(list))
		{
			if (d != null) d.Execute();
		}
	}
}
