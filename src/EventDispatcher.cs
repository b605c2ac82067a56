/*
 * The game's event bus. Listeners are kept per EventNameList entry, in the order they were added;
 * adding the same listener twice makes it run twice, and each RemoveListenerTrigger takes one of
 * them away. InvokeTrigger hands every listener one object: null for no arguments (or a null
 * array), the argument itself for one, and the whole array for more. A listener may add or remove
 * listeners while it runs: the current call only reaches listeners that were added before it
 * started and are still registered when their turn comes. A listener that is a method of a
 * destroyed object (a view torn down without closing) is dropped instead of called.
 */
using System;
using System.Collections.Generic;

public class EventDispatcher
{
    public static EventDispatcher Instance
    {
        get { return Singleton<EventDispatcher>.GetSingleton(); }
    }

    private Dictionary<EventNameList, List<Action<object>>> listeners = new Dictionary<EventNameList, List<Action<object>>>();

    public void AddListenerTrigger(EventNameList eventName, Action<object> listener)
    {
        if (listener == null)
        {
            return;
        }
        List<Action<object>> list;
        if (!listeners.TryGetValue(eventName, out list))
        {
            list = new List<Action<object>>();
            listeners[eventName] = list;
        }
        list.Add(listener);
    }

    public void RemoveListenerTrigger(EventNameList eventName, Action<object> listener)
    {
        List<Action<object>> list;
        if (listener != null && listeners.TryGetValue(eventName, out list))
        {
            list.Remove(listener);
        }
    }

    public void InvokeTrigger(EventNameList eventName, params object[] args)
    {
        List<Action<object>> list;
        if (!listeners.TryGetValue(eventName, out list) || list.Count == 0)
        {
            return;
        }

        object data = null;
        if (args != null && args.Length == 1)
        {
            data = args[0];
        }
        else if (args != null && args.Length > 1)
        {
            data = args;
        }

        // The copy keeps the loop safe when a listener changes the list; the Contains check skips
        // a listener that an earlier one removed during this call.
        Action<object>[] current = list.ToArray();
        for (int i = 0; i < current.Length; i++)
        {
            if (!list.Contains(current[i]))
            {
                continue;
            }
            UnityEngine.Object owner = current[i].Target as UnityEngine.Object;
            if (!ReferenceEquals(owner, null) && owner == null)
            {
                list.Remove(current[i]);
                continue;
            }
            current[i](data);
        }
    }
}
