// Stand-in for NGUI's UILabel: a widget showing text in a bitmap or dynamic font.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow
    {
        ResizeFreely,
        ResizeHeight,
    }

    string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public UIFont font { get; set; }
    public Font trueTypeFont { get; set; }
    public Overflow overflowMethod { get; set; }
}
