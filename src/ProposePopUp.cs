/*
 * Reuses the ok popup to announce a gift from a boy. The message and ok callback go through
 * messagePopUp, and the item label and icon come from boyIdx.
 */
using UnityEngine;

public class ProposePopUp : OkPopUpManager
{
    public UILabel itemLabel;
    public UISprite itemImage;

    private readonly string[] images =
    {
        "s_g1_acc_4",
        "s_g1_acc_5",
        "s_g1_acc_6",
        "s_g1_acc_7",
        "s_g1_acc_8"
    };

    /// <summary>
    /// images has five entries, so boyIdx must be 0 to 4 for the icon lookup.
    /// </summary>
    public void setProposePopUp(int boyIdx, EventDelegate.Callback okDel)
    {
        messagePopUp(TransLanguageManager.Instance.getTranslateText("BOY_GIFT_DESC"), okDel);
        string lbl = string.Format(TransLanguageManager.Instance.getTranslateText("BOY_PRESENT"), TransLanguageManager.Instance.getTranslateText(TranslateKey.BoyFriendlyNamesKey[boyIdx]));
        itemLabel.text = lbl;
        itemImage.spriteName = images[boyIdx];
        itemImage.MakePixelPerfect();
    }

    
}
