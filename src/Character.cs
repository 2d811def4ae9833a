using UnityEngine;

/// <summary>
/// A dressable character: one sprite per ShopManager.ITEMTYPE part. While it lives it is
/// registered in ShopManager.mainCharacters[chIdx], so equips reach it, and it starts dressed in
/// the saved outfit.
/// </summary>
public class Character : MonoBehaviour
{
    //0 : 여주인공, 1~5 : 남자 캐릭터
    public int chIdx;

    //파츠
    public UI2DSprite face;
    public UI2DSprite acc;
    public UI2DSprite hair;
    public UI2DSprite bottom;
    public UI2DSprite top;
    public UI2DSprite set;
    public UI2DSprite couple;

    private Sprite[] defaultSprites;
    private ShopManager shop;

    /// <summary>
    /// False for a display copy that is neither registered nor dressed from the saved data.
    /// </summary>
    protected virtual bool isEquipable
    {
        get { return true; }
    }

    void Awake()
    {
        // The sprites the character is built with are its default look.
        int count = System.Enum.GetValues(typeof(ShopManager.ITEMTYPE)).Length;
        defaultSprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            UI2DSprite part = getPart((ShopManager.ITEMTYPE)i);
            defaultSprites[i] = part != null ? part.sprite2D : null;
        }

        // A display copy must be marked before it is first activated.
        if (!isEquipable)
        {
            return;
        }

        ShopManager manager = Singleton<ShopManager>.Instance;
        // Only the heroine and the five boys have slots; the rival has none.
        if (chIdx < 0 || chIdx >= manager.mainCharacters.Length)
        {
            return;
        }

        shop = manager;
        shop.mainCharacters[chIdx].Add(this);
        shop.characterUpdate(this);
    }

    void OnDestroy()
    {
        if (shop != null)
        {
            shop.mainCharacters[chIdx].Remove(this);
            shop = null;
        }
    }

    /// <summary>
    /// Dresses the part with the item image of that name.
    /// </summary>
    public void setPartByItem(ShopManager.ITEMTYPE part, string img)
    {
        UI2DSprite sprite = getPart(part);
        if (sprite != null)
        {
            sprite.sprite2D = Resources.Load<Sprite>("Character/Item/" + img);
        }
    }

    public void setDefaultPart(ShopManager.ITEMTYPE part)
    {
        // Before Awake the part still shows its default.
        UI2DSprite sprite = getPart(part);
        if (sprite != null && defaultSprites != null)
        {
            sprite.sprite2D = defaultSprites[(int)part];
        }
    }

    private UI2DSprite getPart(ShopManager.ITEMTYPE part)
    {
        switch (part)
        {
            case ShopManager.ITEMTYPE.face:
                return face;
            case ShopManager.ITEMTYPE.acc:
                return acc;
            case ShopManager.ITEMTYPE.hair:
                return hair;
            case ShopManager.ITEMTYPE.bottom:
                return bottom;
            case ShopManager.ITEMTYPE.top:
                return top;
            case ShopManager.ITEMTYPE.set:
                return set;
            case ShopManager.ITEMTYPE.couple:
                return couple;
            default:
                return null;
        }
    }
}
