// Stand-in for NGUI's NGUITools: adding a sprite in code. What it makes is a plain (strict)
// object, as the engine's `new GameObject` gives.
using UnityEngine;

public static class NGUITools
{
    static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject("GameObject");
        Transform t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
        return go;
    }

    // A child named "Sprite" above the parent's highest widget depth, showing that atlas sprite.
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
        {
            depth = Mathf.Max(depth, w.depth);
        }
        GameObject child = AddChild(go);
        child.name = "Sprite";
        UISprite sprite = child.AddComponent<UISprite>();
        sprite.depth = depth + 1;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }
}
