using UnityEngine;

/// <summary>
/// The in-story phone chat. Each line is a copy of a bubble template added to the grid; the phone
/// shows itself on the first line and starts a new chat each time it opens.
/// </summary>
public class StoryPhone : MonoBehaviour
{
    public UIGrid grid;
    public UILabel myTalk;
    public UILabel otherTalk;

    private int talkCount = 0;

    void Awake()
    {
        myTalk.gameObject.SetActive(false);
        otherTalk.gameObject.SetActive(false);
    }

    /// <summary>
    /// The player's own line.
    /// </summary>
    public void addMessage(string message)
    {
        open();
        addTalk(myTalk, message);
    }

    /// <summary>
    /// Another character's line; chId is the story's Ch_Id (1 = heroine), which picks the icon.
    /// </summary>
    public void addMessage(string name, string message, int chId)
    {
        open();
        UILabel talk = addTalk(otherTalk, name + " : " + message);

        UISprite icon = talk.GetComponentInChildren<UISprite>(true);
        if (icon != null && chId > 0 && chId <= DataTable.CH_Icon.Length)
        {
            icon.spriteName = DataTable.CH_Icon[chId - 1];
        }
    }

    private void open()
    {
        if (!gameObject.activeSelf)
        {
            NGUITools.DestroyChildren(grid.transform);
            talkCount = 0;
            gameObject.SetActive(true);
        }
    }

    private UILabel addTalk(UILabel template, string text)
    {
        UILabel talk = Instantiate(template);
        talk.transform.parent = grid.transform;
        talk.transform.localScale = new Vector3(1f, 1f, 1f);
        talk.transform.localPosition = new Vector3(0f, 0f, 0f);
        // Zero-padded names keep the grid in the order the lines came.
        talk.name = string.Format("talk_{0:D5}", talkCount++);
        talk.text = text;
        talk.gameObject.SetActive(true);

        grid.Reposition();
        return talk;
    }
}
