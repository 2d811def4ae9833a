/*
 * Sizes a speech bubble to its text. The label first grows freely to measure the text; if it is
 * too wide, its width is capped and the label switches to the configured overflow mode. The
 * background is then sized to the label plus padding.
 */
using UnityEngine;

public class MentBubble : MonoBehaviour
{
    public bool OnlyHorizontal;
    public UISprite mentBg;
    public UILabel mentLabel;
    public int AddWidth;
    public int AddHeight;
    public float MaxWidth;
    public UILabel.Overflow Overflow = UILabel.Overflow.ResizeHeight;


    public void setMent(string ment)
    {
        // Lets the label grow to fit the text so localSize gives the text's natural size.
        mentLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
        Vector3 bgPosition = mentBg.transform.localPosition;

        mentLabel.text = ment;
        float width = mentLabel.localSize.x;
		float height = mentLabel.localSize.y;

        if(width > MaxWidth && OnlyHorizontal == false)
        {
            Vector3 originalPosition = mentLabel.transform.localPosition;

            mentLabel.overflowMethod = this.Overflow;
            Debug.Log(mentLabel.overflowMethod.ToString());
            // Caps the width; with ResizeHeight, the text wraps and the label grows taller. Width
            // 300 with MaxWidth 250 becomes 250.
            mentLabel.SetRect(0, 0, MaxWidth, mentLabel.height);

            // SetRect can move the transform, so the saved position is put back.
            mentLabel.transform.localPosition = originalPosition;
            width = mentLabel.localSize.x;
            height = mentLabel.localSize.y;
        }

        // Padding is added on top of the measured size: a 250 by 40 label with AddWidth 20 and
        // AddHeight 10 gives a 270 by 50 background.
        mentBg.SetRect(0, 0, width + AddWidth, height + AddHeight);
        mentBg.transform.localPosition = bgPosition;
    }

    public float getBottomY()
    {
        // Takes the background's height away from the bubble's local y.
        return transform.localPosition.y - mentBg.height;
    }

}
