// Stand-in for NGUI's NGUITools: adding a sprite in code. What it makes is a plain (strict)
// object, as the engine's `new GameObject` gives.
using UnityEngine;

public static class NGUITools
{
    // A child named "Sprite" above the parent's highest widget depth, showing that atlas sprite.
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        int depth = -1;
        foreach (UIWidget w in go.transform.GetComponentsInChildren<UIWidget>())
        {
            depth = System.Math.Max(depth, w.depth);
        }
        GameObject child = new GameObject("Sprite");
        child.transform.SetParent(go.transform, false);
        UISprite sprite = child.AddComponent<UISprite>();
        sprite.depth = depth + 1;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }
}
