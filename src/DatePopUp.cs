/*
 * Shows a date invitation pop-up with a translated message chosen by index. On OK it either runs
 * the caller's callback or sets DateManager.page from bIdx and replaces the current scene with the
 * Date scene.
 */
using UnityEngine;

public class DatePopUp : SpinOffPopUp {
    [SerializeField]
    public UILabel mentLabel;

    readonly string[] ments = {
        "DATE_INDUCE_MENT_1",
        "DATE_INDUCE_MENT_2",
        "DATE_INDUCE_MENT_3",
        "DATE_INDUCE_MENT_4",
        "DATE_INDUCE_MENT_5"
    };

    public void setDatePopUp(int boyIdx, EventDelegate.Callback OnOk = null, EventDelegate.Callback OnClose = null) {
        setSpinOffPopUp(boyIdx, OnOk, OnClose);

        // boyIdx must be 0 to 4 to match the five message keys; any other value throws.
        string ment = TransLanguageManager.Instance.getTranslateText(ments[boyIdx]);
        mentLabel.text = ment;
    }

    public override void okBtnClick() {
        // Clearing OnClose first stops the close callback from also firing for an OK press.
        OnClose = null;

        if (OnOk != null) {
            OnOk();
        }
        else {
            DateManager.page = bIdx;
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Date.ToString());
        }

        if (parentScene != null)
        {
            parentScene.RemoveLayer(this);
            parentScene = null;
        }

        // CloseSceneEnd is hooked to the scene change end only after the pop-up has detached from
        // its parent scene.
        BCSceneManager.Instance.SceneChageEnd += CloseSceneEnd;
        AudioController.Play("e_button");
    }
}
