/*
 * Shows one icon with a number. Each setItem call adds the id to the icon's depth, so a higher id
 * draws above a lower one.
 */
using UnityEngine;

public class LikePopItem : MonoBehaviour {

    private int ItemIdx;
    public ImageNumber number;
    public UISprite icon;

    public void setItem(string iconName, int num  , int id)
    {
        icon.spriteName = iconName;
        number.setNumber(num);
        ItemIdx = id;
        icon.depth += ItemIdx;

    }
}
