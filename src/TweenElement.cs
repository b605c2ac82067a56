/*
 * A group of tweens played together: the UITweeners under a transform whose tweenGroup is the
 * given group. Played forward they start over; reset, they go back to their start and wait;
 * otherwise they play in reverse from where they are.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What triggers a tween group; the game only plays selected groups.
/// </summary>
public enum TweentriggerType
{
    _selected,
}

public class TweenElement
{
    private TweentriggerType type;

    private int group;

    private List<UITweener> tweeners = new List<UITweener>();

    public TweenElement(Transform main, TweentriggerType type, bool reset, bool forward, int group)
    {
        this.type = type;
        this.group = group;
        foreach (UITweener tw in main.GetComponentsInChildren<UITweener>(true))
        {
            if (tw.tweenGroup != group)
            {
                continue;
            }
            tweeners.Add(tw);
            if (reset || forward)
            {
                tw.ResetToBeginning();
                tw.enabled = false;
            }
            if (forward)
            {
                tw.PlayForward();
            }
            else if (!reset)
            {
                tw.PlayReverse();
            }
        }
    }

    /// <summary>
    /// Stops the group's tweens where they are.
    /// </summary>
    public void DoClear()
    {
        for (int i = 0; i < tweeners.Count; ++i)
        {
            if (tweeners[i] != null)
            {
                tweeners[i].enabled = false;
            }
        }
        tweeners.Clear();
    }

    /// <summary>
    /// Clears the element when it plays this type and group and returns null; else returns it.
    /// </summary>
    public TweenElement DoClear(TweentriggerType type, int group)
    {
        if (this.type != type || this.group != group)
        {
            return this;
        }
        DoClear();
        return null;
    }
}
