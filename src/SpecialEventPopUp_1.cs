/*
 * Popup with a link button and a checkbox whose value is stored in DataTable.IsEventCheck; closing
 * plays an animation and destroys the popup when OnCloseAniEnd runs.
 */
using UnityEngine;

public class SpecialEventPopUp_1 : BCLayer {

    const string URL = "http://shop.example/shop/goods/goods_list.php?&category=007";

    public UIToggle checkBox;

    bool isUseMethod = true;

    public void setCheckbox(bool value)
    {
        if (isUseMethod)
        {
            Singleton<DataTable>.Instance.IsEventCheck = value;
        }
    }

    public void GoBtnClicked()
    {
        Application.OpenURL(URL);
    }

    public override void StartLayer()
    {
        base.StartLayer();
        // isUseMethod is off while the stored value is copied into checkBox, so if setting the
        // toggle calls setCheckbox, the write back to DataTable is skipped.
        isUseMethod = false;
        checkBox.value = Singleton<DataTable>.Instance.IsEventCheck;
        isUseMethod = true;

        gameObject.SetActive(true);
    }

    public void closePopUP()
    {
        if (BCSceneManager.Instance.CurrentScene().name == SceneList.Main.ToString())
        {
            Day7ADLib.Instance.ShowADMainIcon();
        }

        base.EndLayer();
        Destroy(gameObject);
    }

    public override void EndLayer()
    {
        GetComponent<Animator>().Play("Close");
        AudioController.Play("e_button");
    }

    public void OnCloseAniEnd()
    {
        closePopUP();
    }
}
