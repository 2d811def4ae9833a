/*
 * Asks for the player's last and first name, confirms them, stores them and starts the prologue
 * scene. okBtnClicked shows an alert when a field is empty; otherwise it opens an OK/cancel popup
 * whose OK action calls submit. submit writes both names into DataTable, inserts the Prologue
 * scene from Main, and closes the layer with isPrologue set, so the banner is not shown again.
 */
using UnityEngine;



public class InsertNamePopUp : BCLayer {


    private bool isPrologue = false;

	#region Click Event Methods
	public void okBtnClicked(string lastName, string name) {

        Debug.Log("성: " + lastName);
        Debug.Log("이름: " + name);

        // Only an exactly empty string is rejected, so a name made only of spaces passes this
        // check.
        if (lastName == string.Empty || name == string.Empty)
        {
            string desc = TransLanguageManager.Instance.getTranslateText("NAME_ALERT_1");
            Singleton<MasterPopUpManager>.Instance.OkPopUpOpen(desc, null);
        }
        else {

            string desc = string.Format("'{0} {1}'{2}", lastName, name, TransLanguageManager.Instance.getTranslateText("NAME_ALERT_2"));
            string title = TransLanguageManager.Instance.getTranslateText("NAME_ALERT_3");
            string ok = TransLanguageManager.Instance.getTranslateText("COMMON_OK");
            string cancel = TransLanguageManager.Instance.getTranslateText("COMMON_CANCEL");


            Singleton<MasterPopUpManager>.Instance.OkCancelPopOpen(desc, title, ok, cancel, () =>
            {
                submit(lastName, name);
            }, null, false, false);
        }


        AudioController.Play("e_button");
	}
	#endregion

	private void submit(string lastName, string name)
    {
        Singleton<DataTable>.Instance.LastName = lastName;
        Singleton<DataTable>.Instance.UserName = name;


        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.Main.ToString(), SceneList.Prologue.ToString(), null);

        // Must be set before EndLayer runs, because EndLayer reads it to keep the banner hidden
        // when the prologue starts.
        isPrologue = true;
        EndLayer();
    }

    #region Override Methods
    public override void EndLayer() {
		base.EndLayer();

        if (!isPrologue)
        {
            baseManager.ActiveBanner(true);
        }

        Destroy(gameObject);
    }

	public override void StartLayer() {


        base.StartLayer();
        baseManager.ActiveBanner(false);
           
        gameObject.SetActive(true);
	}
	#endregion

    #region AScreenShot

    /// <summary>
    /// Hides the banner again each time the app regains focus while this popup exists.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            baseManager.ActiveBanner(false);
        }
    }

    #endregion

}
