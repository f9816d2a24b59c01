// Stand-in for NGUI's tweens: UITweener with TweenAlpha, TweenPosition and TweenScale. A tween plays only
// when told (Play), moves linearly from `from` to `to` over `duration` seconds of frames after `delay`,
// applies the value to its object, and runs onFinished when a play ends.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mDirection = 1f;
    float mDelayLeft;
    bool mPlayed;

    /// <summary>Progress from 0 (from) to 1 (to); setting it applies the value.</summary>
    public float tweenFactor
    {
        get { return mFactor; }
        set
        {
            mFactor = Mathf.Clamp01(value);
            OnUpdate(mFactor);
        }
    }

    /// <summary>Placed tweens do not play by themselves.</summary>
    protected virtual void Awake()
    {
        if (!mPlayed) enabled = false;
    }

    protected virtual void Update()
    {
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= Time.deltaTime;
            return;
        }
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        tweenFactor = mFactor + mDirection * step;
        if (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    /// <summary>Plays towards `to` (forward) or back towards `from`, from where it is now.</summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        mDelayLeft = delay;
        mPlayed = true;
        enabled = true;
    }

    /// <summary>Back to the start of the current direction, with the value applied.</summary>
    public void ResetToBeginning()
    {
        mDelayLeft = delay;
        tweenFactor = mDirection > 0f ? 0f : 1f;
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
    public float from;
    public float to = 1f;

    float mAlpha = 1f;

    /// <summary>The alpha of the widget or panel on this object (kept here when there is none).</summary>
    public float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            return rect != null ? rect.alpha : mAlpha;
        }
        set
        {
            mAlpha = value;
            UIRect rect = GetComponent<UIRect>();
            if (rect != null) rect.alpha = value;
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}
