/*
 * Fills a message row with an icon, a name and bubble text, and gives its bottom as its local y
 * plus the bubble's bottom.
 */
using UnityEngine;

public class boyMessage : MonoBehaviour
{
	public MentBubble message;
    public UISprite icon;
    public UILabel name;

    public void setBoyMessage(string iconName, string name, string message)
	{
        icon.spriteName = iconName;
        this.name.text = name;
        this.message.setMent(message);
	}

	public float getBottomY()
	{
		return transform.localPosition.y + message.getBottomY();
	}
}
