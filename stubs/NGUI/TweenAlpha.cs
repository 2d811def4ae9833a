// Stand-in for NGUI's TweenAlpha: fades the widget on its object from one alpha to another.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            // Only a UIWidget is faded here; NGUI's TweenAlpha can also fade a panel or a
            // renderer's material.
            UIWidget w = GetComponent<UIWidget>();
            return w != null ? w.alpha : 1f;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null)
            {
                w.alpha = value;
            }
        }
    }

    protected override void Sample(float factor)
    {
        value = from + (to - from) * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
    {
        TweenAlpha tween = go.GetComponent<TweenAlpha>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenAlpha>();
        }
        tween.from = tween.value;
        tween.to = alpha;
        tween.Play(duration, delay);
        return tween;
    }
}
