/*
 * One of the fifteen board cells. A creature lies on it as its child; the cell shows a lock while
 * the player's level has not opened it, and a highlight while a creature it could merge with is
 * dragged. Drops find it by its tag.
 */
using UnityEngine;

public class CellItem : ItemBase
{
    public int CellIndex;

    private UISprite picBg;

    private UISprite picLock;

    private UISprite picHight;

    protected override void Init()
    {
        base.Init();
        // The background is looked up first so that it is child 0: MainView plays its scale tween
        // when the cell opens after a level up.
        picBg = transform.Find("picBg").GetComponent<UISprite>();
        picLock = transform.Find("picLock").GetComponent<UISprite>();
        picHight = transform.Find("picHight").GetComponent<UISprite>();
        picLock.spriteName = GameConfig.LockIconName;
        picBg.GetComponent<TweenScale>().from = new Vector3(0.6f, 0.6f, 1);
        gameObject.tag = GameConfig.CellItemTag;
        SetHight(false);
    }

    public bool IsLock
    {
        get
        {
            return picLock.gameObject.activeSelf;
        }
        set
        {
            picLock.gameObject.SetActive(value);
        }
    }

    public bool IsHaveMergeItem()
    {
        return GetItem != null;
    }

    /// <summary>
    /// The creature on this cell, or null: every child other than the cell's own parts.
    /// </summary>
    public MergeItem GetItem
    {
        get
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                Transform child = transform.GetChild(i);
                if (child != picBg.transform && child != picLock.transform && child != picHight.transform)
                {
                    return child.GetComponent<MergeItem>();
                }
            }
            return null;
        }
    }

    public void SetHight(bool isHight)
    {
        picHight.gameObject.SetActive(isHight);
    }
}
