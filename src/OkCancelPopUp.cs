/*
 * Confirmation dialog whose ok and cancel callbacks run only after its closing animation finishes.
 * Ok or Cancel copies the matching stored callback into OnClose and plays the Close animation. The
 * animation event calls OnCloseAniEnd, and closePopUP then runs OnClose once and resets the
 * dialog. The shorter setChoicePopUP overloads instead add the caller's delegate straight to the
 * ok button's listeners, so it runs on the click itself. With isDontDestroy set, the dialog is
 * hidden for reuse rather than destroyed.
 */
using UnityEngine;

public class OkCancelPopUp : BCLayer
{
    /// <summary>
    /// When true, closing only deactivates the object, so the same instance can be shown again.
    /// </summary>
    public bool isDontDestroy;

    public UILabel message;
    public UILabel cautionLabel;
    public UIButton okBtn;
    public UIButton cancelBtn;
    public UILabel okBtnLabel;
    public UILabel cancelBtnLabel;
    public GameObject gBar;

    private EventDelegate.Callback OnCancel;
    private EventDelegate.Callback OnOk;
    /// <summary>
    /// Holds whichever of OnOk or OnCancel was chosen, so closePopUP runs just that one.
    /// </summary>
    private EventDelegate.Callback OnClose;

    public void setChoicePopUP(string mes, string caution, string okText, string cancelText, EventDelegate.Callback okDel, EventDelegate.Callback cancelDel, bool goldBar = false)
    {
        // An empty string keeps the text already in the label; null is not equal to string.Empty,
        // so a null message is assigned.
        if (mes != string.Empty)
        {
            message.text = mes;
        }

        if (caution != string.Empty && cautionLabel != null)
        {
            cautionLabel.text = caution;
            cautionLabel.gameObject.SetActive(true);
        }

        // An empty ok or cancel text falls back to the translated common label.
        if (okText != string.Empty)
        {
            okBtnLabel.text = okText;
        }
        else
        {
            okBtnLabel.text = TransLanguageManager.Instance.getTranslateText("COMMON_OK_2");
        }

        if (cancelText != string.Empty)
        {
            cancelBtnLabel.text = cancelText;
        }
        else
        {
            cancelBtnLabel.text = TransLanguageManager.Instance.getTranslateText("COMMON_CANCEL_2");
        }
            
        
        // Null leaves the callback unset; closePopUP clears both for a reused dialog.
        if(okDel != null)
        {
            OnOk = okDel;
        }

        okBtn.onClick.Add(new EventDelegate(Ok)); // Send OnOk to OnClose;

        if(cancelDel != null)
        {
            OnCancel = cancelDel;
        }


        cancelBtn.onClick.Clear();
        cancelBtn.onClick.Add(new EventDelegate(Cancel)); // Send OnCancel to OnClose;

        if(gBar != null)
        {
            // The gold bar is shown only when goldBar is true and is hidden otherwise.
            gBar.SetActive(goldBar);
        }

        gameObject.SetActive(true);
    }

    public void setChoicePopUP(string mes, string caution, EventDelegate.Callback d)
    {
        message.text = mes;
        if(cautionLabel != null)
        {
            cautionLabel.text = caution;
            cautionLabel.gameObject.SetActive(true);
        }

        // The caller's delegate is added before Ok, so it runs on click, ahead of the close
        // animation, rather than through OnClose.
        okBtn.onClick.Add(new EventDelegate(d));
        okBtn.onClick.Add(new EventDelegate(Ok));
        gameObject.SetActive(true);
    }

    public void setChoicePopUP(string mes, EventDelegate.Callback d)
    {
        message.text = mes;
        okBtn.onClick.Add(new EventDelegate(d));
        okBtn.onClick.Add(new EventDelegate(Ok));

        gameObject.SetActive(true);
    }

    public void setChoicePopUP(EventDelegate.Callback d)
    {
        okBtn.onClick.Add(new EventDelegate(d));
        okBtn.onClick.Add(new EventDelegate(Ok));
        gameObject.SetActive(true);
    }

    public void setChoicePopUP(EventDelegate.Callback y, EventDelegate.Callback n)
    {
        okBtn.onClick.Add(new EventDelegate(y));
        okBtn.onClick.Add(new EventDelegate(Ok));
        // Sets OnCancel for Cancel to use; this overload adds no cancel listener of its own.
        if (n != null) OnCancel = n;
        gameObject.SetActive(true);
    }
    public void closePopUP()
    {
        base.EndLayer();

        if(OnClose != null)
        {
            // Cleared right after the call so that a repeated close can't run it twice.
            OnClose();
            OnClose = null;
        }

        // A reused dialog (isDontDestroy) starts without this use's callbacks. Only ok listeners
        // are cleared here; the first overload clears cancel listeners before adding its own.
        OnOk = null;
        OnCancel = null;
        okBtn.onClick.Clear();
        if (cautionLabel != null)
        {
            cautionLabel.gameObject.SetActive(false);
        }

        if(isDontDestroy)
        {
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    public override void StartLayer()
    {
        base.StartLayer();
        gameObject.SetActive(true);
        
    }
    /// <summary>
    /// Does not call base.EndLayer; that happens in closePopUP once the Close animation has ended.
    /// </summary>
    public override void EndLayer()
    {
        GetComponent<Animator>().Play("Close");
        AudioController.Play("e_button");
    }

    public void Ok()
    {
        if (OnOk != null)
        {
            OnClose = OnOk;
        }
        EndLayer();
    }
    public void Cancel()
    {
        if (OnCancel != null)
        {
            OnClose = OnCancel;
        }
        EndLayer();
    }
    public void OnCloseAniEnd()
    {
        closePopUP();
    }
}
