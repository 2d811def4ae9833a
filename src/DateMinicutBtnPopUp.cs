/*
 * Loads the pop-up's image by name plus ".png" from the minicut asset bundle and resizes the
 * sprite widget to the image's pixel size.
 */
using UnityEngine;

public class DateMinicutBtnPopUp : IllustBtnPopUp {
    [SerializeField]
    public UI2DSprite image;

    protected override void setImage(string imgName) {
        AssetBundle bundle = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.minicut);
        image.sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");
        image.MakePixelPerfect();
    }
}
