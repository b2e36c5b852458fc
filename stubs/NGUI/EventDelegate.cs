// Stand-in for NGUI: EventDelegate, a callback held in the lists of buttons, tweens and inputs.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public bool Execute()
	{
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// a copy: a callback may change the list it is called from
		foreach (var d in list.ToArray()) if (d != null) d.Execute();
	}
}
