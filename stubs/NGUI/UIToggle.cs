// Stand-in for NGUI's UIToggle: a check box or a tab of a group; a change runs its onChange list.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    public int group;
    // As in NGUI, a toggle saved on turns on when it starts, running its onChange list.
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mValue;

    // As in NGUI, a toggle of a group cannot be turned off directly: another one is turned on instead.
    public bool value
    {
        get { return mValue; }
        set
        {
            if (group == 0 || value)
            {
                Set(value);
            }
        }
    }

    void Set(bool state)
    {
        if (mValue == state)
        {
            return;
        }
        if (state && group != 0)
        {
            foreach (UIToggle other in FindObjectsOfType<UIToggle>())
            {
                if (other != this && other.group == group)
                {
                    other.Set(false);
                }
            }
        }
        mValue = state;
        UIToggle previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onChange);
        }
        finally
        {
            current = previous;
        }
    }

    void Start()
    {
        if (startsActive)
        {
            Set(true);
        }
    }

    // What a tap on the toggle does.
    public void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }
}
