// Stand-in for NGUI's input side: UICamera (the only way taps and drags reach the UI here; the
// host's click and drag commands go through it), UIButton, UIEventListener and UIDragDropItem.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();

    // True while any UICamera is enabled on an active object (between its OnEnable and OnDisable).
    public static bool InputEnabled
    {
        get { return list.Count > 0; }
    }

    protected void OnEnable()
    {
        list.Add(this);
    }

    protected void OnDisable()
    {
        list.Remove(this);
    }

    // Taps target: its UIButton (when isEnabled) runs its onClick list, its UIEventListener gets
    // onClick, and every other enabled behaviour on it with a parameterless OnClick method runs
    // it. A hidden object cannot be tapped. True when something answered.
    public static bool Click(GameObject target)
    {
        if (!InputEnabled || target == null || !target.activeInHierarchy)
        {
            return false;
        }
        bool answered = false;
        foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
        {
            if (!mb.enabled)
            {
                continue;
            }
            if (mb is UIButton button)
            {
                if (button.isEnabled && button.onClick.Count > 0)
                {
                    EventDelegate.Execute(button.onClick);
                    answered = true;
                }
            }
            else if (mb is UIEventListener listener)
            {
                if (listener.onClick != null)
                {
                    listener.onClick(target);
                    answered = true;
                }
            }
            else
            {
                MethodInfo m = FindOnClick(mb.GetType());
                if (m != null)
                {
                    m.Invoke(mb, null);
                    answered = true;
                }
            }
        }
        return answered;
    }

    static MethodInfo FindOnClick(System.Type type)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (System.Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            MethodInfo m = t.GetMethod("OnClick", flags, null, System.Type.EmptyTypes, null);
            if (m != null)
            {
                return m;
            }
        }
        return null;
    }

    // Drags from onto to: the first enabled UIDragDropItem on from starts and is released on to.
    public static bool Drag(GameObject from, GameObject to)
    {
        if (!InputEnabled || from == null || !from.activeInHierarchy)
        {
            return false;
        }
        foreach (UIDragDropItem item in from.GetComponents<UIDragDropItem>())
        {
            if (item != null && item.enabled)
            {
                item.DragOnto(to);
                return true;
            }
        }
        return false;
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    [SerializeField] bool mIsEnabled = true;

    // A disabled component is not enabled either.
    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set { mIsEnabled = value; }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class UIDragDropItem : MonoBehaviour
{
    internal void DragOnto(GameObject surface)
    {
        OnDragDropStart();
        OnDragDropRelease(surface);
    }

    protected virtual void OnDragDropStart()
    {
    }

    protected virtual void OnDragDropRelease(GameObject surface)
    {
    }
}
