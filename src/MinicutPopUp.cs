/*
 * Shows a single cutscene image from an asset bundle and lets the player dismiss it by touch once
 * its animation has finished. setMinicutPopUp loads the image and stores the end callback. Start
 * hides the buttons and disables touch, and AnimationEnd turns both back on. EndLayer runs the
 * callback and destroys the object.
 */
using UnityEngine;
using BundleManager;

public class MinicutPopUp : BCLayer
{
    public UI2DSprite image;
    public UISprite imageSprite;
    public UIButton TouchObj;
    public GameObject Btns;
    public EventDelegate.Callback OnEnd;

    /// <summary>
    /// bundleType picks both the bundle that is fetched and the branch of setMinicutPopUp that
    /// fills the image: minicut sets a 2D sprite, while insertimg picks a named sprite from an
    /// atlas prefab.
    /// </summary>
    public BundleName bundleType = BundleName.minicut;
    public string      commonPath = "Minicut/";
    
    private void close()
    {
        Destroy(gameObject);
    }
    
	void Start ()
    {
        if(Btns != null)
        {
            Btns.SetActive(false);
        }
        // Touch stays off until AnimationEnd, so the cut can't be dismissed while it is still
        // animating.
        TouchObj.enabled = false;
    }

    public override void StartLayer()
    {
        base.StartLayer();
        gameObject.SetActive(true);
    }
    public override void EndLayer()
    {
        base.EndLayer();

        // The callback runs before the object is destroyed, so it can still read this popup's
        // state.
        if (OnEnd != null) OnEnd();
        close();
    }

    public void AnimationEnd()
    {
        TouchObj.enabled = true;

        if (Btns != null)
        {
            Btns.SetActive(true);
        }
    }

    public void setMinicutPopUp(string ImageName, EventDelegate.Callback OnEndCut)
    {
        var bundle = BundleLogic.getAssetBundle(bundleType);

        switch(bundleType)
        {
            case BundleName.minicut:
                image.sprite2D = Resources.Load<Sprite>(commonPath + ImageName);
                image.sprite2D = bundle.LoadAsset<Sprite>(ImageName + ".png") ;
                image.MakePixelPerfect();
                break;

            case BundleName.insertimg:

                // The atlas comes from the insertImage prefab inside the bundle, and ImageName is
                // used as the sprite name within that atlas.
                imageSprite.atlas = bundle.LoadAsset<GameObject>("insertImage.prefab").GetComponent<UIAtlas>();
                imageSprite.spriteName = ImageName;
                imageSprite.MakePixelPerfect();
                break;
        }

        // Assigned after the image is loaded; EndLayer invokes it and then closes.
        OnEnd = OnEndCut;
    }
}
