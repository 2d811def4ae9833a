// Stand-in for NGUI's UIButton: a tap runs its onClick list unless the button is disabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    /// <summary>
    /// A plain flag here; in NGUI, isEnabled reads and switches the button's collider.
    /// </summary>
    public bool isEnabled { get; set; } = true;

    string mNormalSprite;
    Sprite mNormalSprite2D;

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = value;
            }
        }
    }

    public Sprite normalSprite2D
    {
        get { return mNormalSprite2D; }
        set
        {
            mNormalSprite2D = value;
            UI2DSprite sprite = GetComponent<UI2DSprite>();
            if (sprite != null)
            {
                sprite.sprite2D = value;
            }
        }
    }

    // What a tap on the button does.
    public void OnClick()
    {
        if (!enabled || !isEnabled)
        {
            return;
        }
        UIButton previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = previous;
        }
    }
}
