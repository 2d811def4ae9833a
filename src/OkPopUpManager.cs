/*
 * Single-button message popup. OnClick runs the optional stored callback at once and then plays
 * the Close animation. The animation's end event calls OnCloseAniEnd, which ends the layer and
 * destroys the object. OnClose closes without running the callback.
 */
using UnityEngine;

public class OkPopUpManager : BCLayer
{
    public UIButton okBtn;
    public UILabel messageLabel;

    private EventDelegate.Callback okDel;

    public void messagePopUp(string mes)
    {
        messageLabel.text = mes;
        gameObject.SetActive(true);
    }

    public void messagePopUp(string mes, EventDelegate.Callback del)
    {
        messageLabel.text = mes;

        // A null delegate leaves any earlier callback in place.
        if (del != null)
        {
            okDel = del;
        }

        gameObject.SetActive(true);
    }

    public void closePopUP()
    {
		base.EndLayer();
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
        closePopUP();
    }

    public void OnClick()
    {
        if(okDel != null)
        {
            okDel();
            okDel = null;
        }
        EndLayer();
    }

    public void OnClose()
    {
        EndLayer();
    }

}
