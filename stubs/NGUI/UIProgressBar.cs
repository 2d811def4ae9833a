// Stand-in for NGUI's UIProgressBar: a bar filled to a value from 0 to 1.
using System;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    float mValue;

    public float value
    {
        get { return mValue; }
        set { mValue = Math.Clamp(value, 0f, 1f); }
    }
}
