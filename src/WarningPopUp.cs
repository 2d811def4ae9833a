/*
 * Warning popup that shows a tag and a message, and runs an optional callback once on close, after
 * base.EndLayer and before Destroy.
 */
using UnityEngine;

public class WarningPopUp : BCLayer {
	
    public GameObject tagObj;
    public UILabel tag;
    public UILabel message;
    EventDelegate.Callback OnEnd;

    private void Close()
    {
        base.EndLayer();

        if (OnEnd != null)
            OnEnd();
        OnEnd = null;
        Destroy(gameObject);
    }
    public override void StartLayer()
    {
        base.StartLayer();
        gameObject.SetActive(true);
    }

    public override void EndLayer()
    {
        GetComponent<Animator>().Play("Close");
    }

    public void OnCloseAniEnd()
    {
        Close();
    }
    public void setWarningPopUp(string tag, string message, EventDelegate.Callback OnClose = null)
    {
        // An empty tag hides tagObj; nothing here shows it again.
        if(tag == string.Empty)
            tagObj.SetActive(false);
        this.tag.text = tag;
        this.message.text = message;
        OnEnd = OnClose;
    }
}
