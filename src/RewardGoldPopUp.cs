/*
 * Shows a reward tag, a message and a number. StartLayer plays the gold sound and EndLayer plays
 * Close. The animation's end event runs the stored callback once and then destroys the object.
 */
using UnityEngine;

public class RewardGoldPopUp : BCLayer
{
    public UILabel tag;
    public UILabel message;
    public ImageNumber number;

    private EventDelegate.Callback OnEnd;

    private void Close()
    {
        base.EndLayer();

        if (OnEnd != null) OnEnd();
        OnEnd = null;
        Destroy(gameObject);
    }

    public override void StartLayer()
    {
        base.StartLayer();
        gameObject.SetActive(true);
        AudioController.Play("e_gold");
    }
    public override void EndLayer()
    {
        GetComponent<Animator>().Play("Close");
    }

    public void OnCloseAniEnd()
    {
            Close();
    }

    /// <summary>
    /// A null OnClose means nothing extra runs when the popup closes.
    /// </summary>
    public void setRewardGoldPopUp(string tag, string message, int reward, EventDelegate.Callback OnClose = null)
    {
        this.tag.text = tag;
        this.message.text = message;
        number.setNumber(reward);
        OnEnd = OnClose;
    }
}
