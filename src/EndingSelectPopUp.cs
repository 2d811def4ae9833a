/*
 * A choice pop-up that shows one ending's image and plays that ending's animation when started.
 * imageName and AniName are parallel arrays, so idx must be 0 to 5.
 */
using UnityEngine;

public class EndingSelectPopUp : OkCancelPopUp {

    [SerializeField]
    public UI2DSprite centerImage;

    private string path = "Ending/";
    private string[] imageName = {
        "btn_p11_1",
        "btn_p11_2",
        "btn_p11_3",
        "btn_p11_4",
        "btn_p11_5",
        "btn_p11_6"
    };
    private string[] AniName = {
        "ending1",
        "ending2",
        "ending3",
        "ending4",
        "ending5",
        "NormalEnding"
    };
    private string selectAni = string.Empty;

    public void setEndingSelectPopUp(string mes, int idx, EventDelegate.Callback del)
    {
        setChoicePopUP(mes, del);

        AssetBundle bundle = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.ending);
        centerImage.sprite2D = bundle.LoadAsset<Sprite>(imageName[idx] + ".png");
        // setEndingSelectPopUp must run before StartLayer, because StartLayer plays the clip
        // chosen here.
        selectAni = AniName[idx];
        centerImage.MakePixelPerfect();
    }

    public override void StartLayer()
    {
        base.StartLayer();
        GetComponent<Animator>().Play(selectAni);
    }
}
