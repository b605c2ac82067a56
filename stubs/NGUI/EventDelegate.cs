// Stand-in for NGUI's EventDelegate: a callback kept in a list (button clicks, tween ends) and the
// static helpers that add to and run such lists.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    // Runs each delegate once; a delegate may change the list while it runs. A callback on a
    // destroyed engine object no longer runs.
    public static void Execute(List<EventDelegate> list)
    {
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null && del.mCallback != null && !(del.mCallback.Target is UnityEngine.Object o && o == null))
            {
                del.mCallback();
            }
            if (i >= list.Count)
            {
                break;
            }
            if (list[i] == del)
            {
                i++;
            }
        }
    }

    public static void Add(List<EventDelegate> list, Callback callback)
    {
        list.Add(new EventDelegate(callback));
    }
}
