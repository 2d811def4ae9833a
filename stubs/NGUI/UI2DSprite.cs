// Stand-in for NGUI's UI2DSprite: a widget drawing a Unity Sprite.
using UnityEngine;

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D { get; set; }
}
