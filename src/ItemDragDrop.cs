/*
 * The merge mechanic of a board creature. Dropped on an open empty cell it moves there; on a
 * creature of its level (neither box nor running, not the last level) the two merge into the next
 * level; on any other creature the two swap cells; on the runway entry it is sent running; on the
 * bin it is sold; anywhere else it goes back to its cell. Boxes only move and swap.
 */
using System.Collections;
using UnityEngine;

public class ItemDragDrop : UIDragDropItem
{
    /// <summary>
    /// Seconds the merge copies play before the merged creature shows.
    /// </summary>
    private const float MergeTweenTime = 0.5f;

    private static readonly string[] TargetTags = { GameConfig.CellItemTag, GameConfig.MergeItemTag, GameConfig.RunwayEnter, GameConfig.DeleteMergeItem };

    /// <summary>
    /// The creature flying to merge: GameManager moves one transform at a time, so while one flies
    /// (and has not been destroyed with its scene) another merge is refused.
    /// </summary>
    private static ItemDragDrop flying;

    private MergeItem item;

    void Awake()
    {
        item = GetComponent<MergeItem>();
        gameObject.tag = GameConfig.MergeItemTag;
    }

    protected override void OnDragDropStart()
    {
        // Raised while the creature still lies in its cell, which the listeners read.
        EventDispatcher.Instance.InvokeTrigger(EventNameList.OnDragItemStart, item);
        base.OnDragDropStart();
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        base.OnDragDropRelease(surface);
        EventDispatcher.Instance.InvokeTrigger(EventNameList.OnDragItemEnd, item);
        // What was hit may lie inside a target (a creature's picture inside the creature).
        Transform target = surface == null ? null : surface.transform;
        while (target != null && System.Array.IndexOf(TargetTags, target.tag) < 0)
        {
            target = target.parent;
        }
        string tag = target == null ? string.Empty : target.tag;
        transform.localPosition = Vector3.zero;
        if (tag == GameConfig.RunwayEnter && !item.IsBox)
        {
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnRunwayAddItem, item);
        }
        else if (tag == GameConfig.DeleteMergeItem && !item.IsBox)
        {
            // Leaves the board first, so the save that the sale makes no longer holds it.
            transform.parent = null;
            EventDispatcher.Instance.InvokeTrigger(EventNameList.DeleteMergeItem, item);
            Destroy(gameObject);
        }
        else if (tag == GameConfig.CellItemTag || tag == GameConfig.MergeItemTag)
        {
            DropOnCell(item.GetCellItem, tag == GameConfig.CellItemTag ? target.GetComponent<CellItem>() : target.GetComponent<MergeItem>().GetCellItem);
        }
    }

    void DropOnCell(CellItem from, CellItem cell)
    {
        if (cell == from || cell.IsLock)
        {
            return;
        }
        MergeItem other = cell.GetItem;
        if (other == null)
        {
            Place(item, cell);
        }
        else if (flying == null && !item.IsBox && !other.IsBox && !other.IsRunState && other.mergeItemData.Data.level == item.mergeItemData.Data.level
            && ModuleManager.GetMergeItemModule().GetDataByLevel(item.mergeItemData.Data.level + 1) != null)
        {
            flying = this;
            enabled = false;
            other.dragItem.enabled = false;
            GameManager.Instance.PlayMergeItemMoveTween(transform, cell.transform.localPosition - from.transform.localPosition, () =>
            {
                flying = null;
                transform.parent = null;
                Destroy(gameObject);
                other.StartCoroutine(YieldMerge(other));
            });
        }
        else
        {
            Place(other, from);
            Place(item, cell);
        }
    }

    static void Place(MergeItem mergeItem, CellItem cell)
    {
        mergeItem.transform.parent = cell.transform;
        mergeItem.transform.localPosition = Vector3.zero;
        mergeItem.dragIndex = cell.CellIndex;
    }

    /// <summary>
    /// Runs on the creature that stays once the dragged one has reached it and left the board.
    /// </summary>
    static IEnumerator YieldMerge(MergeItem merged)
    {
        merged.PlayMergeTween();
        yield return new WaitForSeconds(MergeTweenTime);
        merged.OnMerge();
        merged.PlayMergeSuccessTween();
        merged.dragItem.enabled = !merged.IsRunState;
        EventDispatcher.Instance.InvokeTrigger(EventNameList.OnItemMerge, merged);
        GameManager.Instance.guideView.CloseGuide(3);
        GameManager.Instance.guideView.CloseGuide(7);
    }
}
