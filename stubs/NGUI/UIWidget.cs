// Stand-in for NGUI's UIWidget (with UIRect's alpha): size, depth, colour and pivot of a drawn element.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        Top,
        Center,
        Bottom,
    }

    public int depth { get; set; }
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
    public Pivot pivot { get; set; } = Pivot.Center;
    public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

    public float alpha
    {
        get { return color.a; }
        set
        {
            Color c = color;
            c.a = value;
            color = c;
        }
    }

    public Vector2 localSize
    {
        get { return new Vector2(width, height); }
    }

    public void SetRect(float x, float y, float width, float height)
    {
        this.width = (int)width;
        this.height = (int)height;
    }

    // Art is a blank placeholder, so there is no native size to snap to.
    public void MakePixelPerfect()
    {
    }
}
