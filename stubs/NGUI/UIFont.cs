// Stand-in for NGUI's UIFont: a bitmap font, possibly replaced by another, with its dynamic font.
using UnityEngine;

public class UIFont : MonoBehaviour
{
    public UIFont replacement;
    public Font dynamicFont;
}
