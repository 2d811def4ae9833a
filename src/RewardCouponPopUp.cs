/*
 * A gold reward popup with an extra coupon icon. The icon is loaded from Resources under coupon/
 * after the base popup has set its tag, message, amount and callback.
 */
using UnityEngine;

public class RewardCouponPopUp : RewardGoldPopUp
{
    public UI2DSprite iconImg;

    private readonly string imgResPath = "coupon/";

    public void setRewardCouponPopUp(string imgName, string tag, string message, int reward, EventDelegate.Callback OnClose = null)
    {
        setRewardGoldPopUp(tag, message, reward, OnClose);
        iconImg.sprite2D = Resources.Load<Sprite>(imgResPath + imgName);
        iconImg.MakePixelPerfect();
    }
}
