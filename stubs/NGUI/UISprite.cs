// Stand-in for NGUI's UISprite: a widget drawing a named sprite of an atlas.
public class UISprite : UIWidget
{
    public string spriteName { get; set; }
    public UIAtlas atlas { get; set; }
}
