/*
 * Base of every screen that ViewManager opens from a prefab. Awake looks up the parts (InitView)
 * and then wires them (OnRegisterEvent); destroying the view unwires them (OnCancelEvent). OnOpen
 * shows the view and OnClose hides it; the manager decides when to open it, while a view may close
 * itself by calling OnClose directly, so OnClose never calls back into the manager.
 */
using UnityEngine;

public class ViewBase : MonoBehaviour
{
    /// <summary>
    /// A mutex view is open at most once: opening it again while it is shown returns it as it is,
    /// because its OnOpen adds listeners that only its OnClose removes. Views that may be opened
    /// over themselves (the main view, tips, the shops, the store loading) set this to false, and
    /// each OpenView runs their OnOpen again. Either way the views below stay open.
    /// </summary>
    private bool isMutex = true;

    public bool IsMutex
    {
        get { return isMutex; }
        set { isMutex = value; }
    }

    protected virtual void Awake()
    {
        InitView();
        OnRegisterEvent();
    }

    protected virtual void OnDestroy()
    {
        OnCancelEvent();
    }

    /// <summary>
    /// Looks up the view's parts; subclasses find their children here.
    /// </summary>
    protected virtual void InitView()
    {
    }

    /// <summary>
    /// Wires buttons and listeners that live as long as the view; subclasses add theirs.
    /// </summary>
    public virtual void OnRegisterEvent()
    {
    }

    /// <summary>
    /// Undoes OnRegisterEvent when the view is destroyed; subclasses remove theirs.
    /// </summary>
    public virtual void OnCancelEvent()
    {
    }

    public virtual void OnOpen()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnOpen(object value)
    {
        OnOpen();
    }

    public virtual void OnClose()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// ViewManager names the view's object after the name it was opened with.
    /// </summary>
    public virtual string GetViewName()
    {
        return name;
    }
}
