/// <summary>
/// Where ItemBuyPopUp takes an item icon from: an atlas sprite, or a Resources sprite under Shop/.
/// </summary>
public enum ImageType
{
    UISprite,
    UI2dSprite
}
