/*
 * Fills a purchase confirmation popup with the item being bought, then resizes the item frame and
 * the background to a given size. Each overload wires the OK and cancel callbacks through
 * setChoicePopUP and copies the name, price and image into targetItem. It then moves the image
 * vertically by ItemYPosPix and marks targetItem as on sale. The first overload takes its size
 * from the source item's UISprite, and the last builds the display from ItemMetaData instead of an
 * existing item.
 */
using UnityEngine;

public class ItemBuyPopUp : OkCancelPopUp {
	public EquipItemManager targetItem;	
	public UISprite BG;

	public void setItemBuyPopUp(EquipItemManager item, EventDelegate.Callback OkCallback, EventDelegate.Callback CancelCallback, float ItemYPosPix = 0) {
        int _customBgH = item.GetComponent<UISprite>().height;
        int _customBgW = item.GetComponent<UISprite>().width;
        setItemBuyPopUp(item, _customBgW, _customBgH, OkCallback, CancelCallback, ItemYPosPix);
    }


    public void setItemBuyPopUp(EquipItemManager item, int customBgW, int customBgH, EventDelegate.Callback OkCallback, EventDelegate.Callback CancelCallback, float ItemYPosPix = 0)
    {

        setChoicePopUP(OkCallback, CancelCallback);

        // A 2D sprite is used before an atlas sprite. If the source has neither, SetItem is not
        // called, so the name and price are not copied either.
        if (item.Item2DSprite != null)
        {
            targetItem.SetItem(item.ItemNameLabel.text, item.ItemPrice, item.Item2DSprite.sprite2D, string.Empty, 0);
            targetItem.Item2DSprite.transform.localPosition = new Vector3(0, ItemYPosPix);
        }
        else if (item.ItemSprite != null)
        {
            targetItem.ItemSprite.atlas = item.ItemSprite.atlas;
            targetItem.SetItem(item.ItemNameLabel.text, item.ItemPrice, item.ItemSprite.spriteName, string.Empty, 0);

            targetItem.ItemSprite.transform.localPosition = new Vector3(0, ItemYPosPix);
        }

        UISprite targetSprite = targetItem.GetComponent<UISprite>();
        // The background grows by the same amount as the item frame. Example: a frame 100 high
        // with customBgH 140 gives changeLength 40, so BG gains 40.
        int changeLength = customBgH - targetSprite.height;

        // With the pivot at Top, the height change moves the bottom edge and leaves the top in
        // place. The pivot is then set to Bottom.
        BG.pivot = UIWidget.Pivot.Top;
        BG.height = BG.height + changeLength;
        BG.pivot = UIWidget.Pivot.Bottom;
        targetSprite.height = customBgH;
        targetSprite.width = customBgW;

        targetItem.setItemState(EquipItemManager.ItemState.Sale);
    }


    public void setItemBuyPopUp(ItemMetaData itemMeta, int customBgW, int customBgH, EventDelegate.Callback OkCallback, EventDelegate.Callback CancelCallback, float ItemYPosPix = 0, ImageType type = ImageType.UISprite, UIAtlas atlas = null) {

        setChoicePopUP(OkCallback, CancelCallback);
        switch (type) {
            case ImageType.UISprite:

                if (atlas != null)
                {
                    targetItem.ItemSprite.atlas = atlas;
                }
                // int.Parse throws if the price text is not a plain integer.
                targetItem.SetItem( itemMeta.name, int.Parse(itemMeta.price), itemMeta.iconImg, itemMeta.ID, 0);
                targetItem.ItemSprite.transform.localPosition = new Vector3(0, ItemYPosPix);
                break;
            case ImageType.UI2dSprite:
                // The icon comes from the Shop folder in Resources and not from an atlas, so the
                // atlas argument has no effect in this branch.
                Sprite iconSprite = Resources.Load<Sprite>("Shop/" + itemMeta.iconImg);
                targetItem.SetItem( itemMeta.name, int.Parse(itemMeta.price), iconSprite, itemMeta.ID, 0);
                targetItem.Item2DSprite.transform.localPosition = new Vector3(0, ItemYPosPix);
                break;
        }

        UISprite targetSprite = targetItem.GetComponent<UISprite>();
        int changeLength = customBgH - targetSprite.height;

        BG.pivot = UIWidget.Pivot.Top;
        BG.height = BG.height + changeLength;
        BG.pivot = UIWidget.Pivot.Bottom;
        targetSprite.height = customBgH;
        targetSprite.width = customBgW;

        targetItem.setItemState(EquipItemManager.ItemState.Sale);
    }

}
