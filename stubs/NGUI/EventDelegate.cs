// Stand-in for NGUI's EventDelegate: a callback kept in a list (button clicks, tween ends) and the
// static helpers that add, set, remove and run such lists.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot;
    readonly Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    // A callback on a destroyed engine object no longer runs.
    bool isValid
    {
        get { return mCallback != null && !(mCallback.Target is UnityEngine.Object o && o == null); }
    }

    public bool Execute()
    {
        if (!isValid)
        {
            return false;
        }
        mCallback();
        return true;
    }

    // Runs each delegate once; a delegate may change the list while it runs, and one-shot
    // delegates are removed after running.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count)
                {
                    break;
                }
                if (list[i] != del)
                {
                    continue;
                }
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            i++;
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
    {
        EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        return Add(list, callback);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        int i = list.FindIndex(d => d != null && d.mCallback == callback);
        if (i < 0)
        {
            return false;
        }
        list.RemoveAt(i);
        return true;
    }
}
