/*
 * Opens, finds and closes the screens. A view is made the first time it is opened, from the prefab
 * GameConfig.ResourcesPath_UIView + name, under the UI root, and is kept under that name (its
 * object is named after it) until the root changes or ShutAll. Each open puts the view's panel
 * above every other shown view; a view's own panels use up to nine steps above its root panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViewManager
{
    private const int DepthStep = 10;

    private Transform root;

    private Dictionary<string, ViewBase> views = new Dictionary<string, ViewBase>();

    /// <summary>
    /// A new root belongs to a newly loaded scene, so the views made under the old one are gone.
    /// </summary>
    public void SetRoot(Transform root)
    {
        if (this.root != root)
        {
            views.Clear();
        }
        this.root = root;
    }

    public T OpenView<T>(string name, object value = null) where T : ViewBase
    {
        ViewBase view = GetView<ViewBase>(name);
        if (view == null)
        {
            GameObject prefab = ResourceManager.Load<GameObject>(GameConfig.ResourcesPath_UIView + name);
            GameObject obj = Object.Instantiate(prefab);
            obj.name = name;
            SetChild(obj.transform);
            view = obj.GetComponent<T>();
            views[name] = view;
        }
        else if (view.IsMutex && view.gameObject.activeSelf)
        {
            return view as T;
        }

        SetDepth(view);
        view.gameObject.SetActive(true);
        view.OnOpen(value);
        return view as T;
    }

    /// <summary>
    /// The view made under this name, shown or hidden; null if it was never opened or is gone.
    /// </summary>
    public T GetView<T>(string name) where T : ViewBase
    {
        ViewBase view;
        if (!views.TryGetValue(name, out view))
        {
            return null;
        }
        if (view == null)
        {
            views.Remove(name);
            return null;
        }
        return view as T;
    }

    public void CloseView(string name)
    {
        ViewBase view = GetView<ViewBase>(name);
        if (view != null)
        {
            view.OnClose();
        }
    }

    /// <summary>
    /// Closes every shown view and destroys them all (the world is changing); the next OpenView
    /// of a name makes it afresh.
    /// </summary>
    public void ShutAll()
    {
        List<ViewBase> list = new List<ViewBase>(views.Values);
        views.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                continue;
            }
            if (list[i].gameObject.activeSelf)
            {
                list[i].OnClose();
            }
            Object.Destroy(list[i].gameObject);
        }
    }

    /// <summary>
    /// Puts an object under the UI root at the root's origin.
    /// </summary>
    public void SetChild(Transform child)
    {
        child.SetParent(root);
        child.localPosition = Vector3.zero;
        child.localScale = Vector3.one;
    }

    private void SetDepth(ViewBase view)
    {
        UIPanel panel = view.GetComponent<UIPanel>();
        if (panel == null)
        {
            return;
        }
        int top = 0;
        foreach (ViewBase other in views.Values)
        {
            if (other == null || other == view || !other.gameObject.activeSelf)
            {
                continue;
            }
            UIPanel otherPanel = other.GetComponent<UIPanel>();
            if (otherPanel != null && otherPanel.depth > top)
            {
                top = otherPanel.depth;
            }
        }
        panel.depth = top + DepthStep;
    }
}
