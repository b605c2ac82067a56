// Stand-in for NGUI's tweens: UITweener and TweenPosition, TweenScale, TweenAlpha. A tween moves
// its value from `from` to `to` over `duration` seconds of game time after `delay`, shaped by
// `animationCurve` (none: linear); at the end it disables itself and runs `onFinished`. With no
// prefab to say otherwise, a tween waits disabled until it is played (Play, PlayForward,
// PlayReverse or enabled = true); a plain UITweener only keeps time.
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public AnimationCurve animationCurve;
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public bool isNewLoop;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    [SerializeField] bool mPlayed;
    bool mStarted;
    float mStartTime;
    float mFactor;
    float mDirection = 1f;

    protected void Awake()
    {
        if (!mPlayed)
        {
            enabled = false;
        }
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void Play(bool forward)
    {
        mPlayed = true;
        mDirection = forward ? 1f : -1f;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
        Update();
    }

    // Back to the start of a forward play (of a reverse play when reverse), sampled at once.
    public void ResetToBeginning(bool reverse = false)
    {
        mStarted = false;
        mDirection = reverse ? -1f : 1f;
        mFactor = reverse ? 1f : 0f;
        Sample(mFactor);
    }

    protected void Update()
    {
        float delta = Time.deltaTime;
        if (!mStarted)
        {
            delta = 0f;
            mStarted = true;
            mStartTime = Time.time + delay;
        }
        if (Time.time < mStartTime)
        {
            return;
        }
        mFactor += duration > 0f ? mDirection * delta / duration : mDirection;
        bool finished = duration <= 0f || mFactor > 1f || mFactor < 0f;
        mFactor = Mathf.Clamp01(mFactor);
        Sample(mFactor);
        if (finished)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    void Sample(float factor)
    {
        float t = Mathf.Clamp01(factor);
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(t) : t);
    }

    protected virtual void OnUpdate(float factor)
    {
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}

// Fades the widgets on its object.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        foreach (UIWidget widget in GetComponents<UIWidget>())
        {
            widget.alpha = Mathf.Lerp(from, to, factor);
        }
    }
}
