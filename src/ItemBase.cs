/*
 * Base of the list and board items made from prefabs. Awake sets the item up (Init) and wires it
 * (OnRegisterEvent), so an item can be filled right after Instantiate, before its Start; destroying
 * it unwires it (OnCancelEvent). The other lifecycle methods are virtual so items can extend them.
 */
using UnityEngine;

public class ItemBase : MonoBehaviour
{
    protected virtual void Awake()
    {
        Init();
        OnRegisterEvent();
    }

    protected virtual void OnDestroy()
    {
        OnCancelEvent();
    }

    protected virtual void Start()
    {
    }

    /// <summary>
    /// Looks up the item's parts; subclasses find their children here.
    /// </summary>
    protected virtual void Init()
    {
    }

    protected virtual void OnRegisterEvent()
    {
    }

    protected virtual void OnCancelEvent()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    public void SetActive(bool state)
    {
        gameObject.SetActive(state);
    }
}
