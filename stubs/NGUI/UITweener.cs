// Stand-in for NGUI's UITweener: runs a tween on the game clock, then its onFinished list.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public float duration = 1f;
    public float delay;

    bool mRunning;
    float mElapsed;

    // Applies the tween at factor 0 (start) to 1 (end).
    protected abstract void Sample(float factor);

    protected void Play(float duration, float delay)
    {
        this.duration = duration;
        this.delay = delay;
        mElapsed = 0f;
        mRunning = true;
        enabled = true;
    }

    void Update()
    {
        if (!mRunning)
        {
            return;
        }
        mElapsed += Time.deltaTime;
        if (mElapsed < delay)
        {
            return;
        }
        float factor = duration > 0f ? Math.Min(1f, (mElapsed - delay) / duration) : 1f;
        Sample(factor);
        if (factor >= 1f)
        {
            mRunning = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void RemoveOnFinished(EventDelegate del)
    {
        onFinished.Remove(del);
    }
}
