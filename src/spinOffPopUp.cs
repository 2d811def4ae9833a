/*
 * Popup that shows one character picture, chosen by index, on every sprite in character. OK stores
 * the index in DataTable.hisRoomBoyIdx and either runs OnOk or replaces the scene with HisRoom,
 * then closes itself when the next scene change ends. The other close path, through the close
 * animation, runs OnClose.
 */
using UnityEngine;

public class SpinOffPopUp : BCLayer {
	
    protected int bIdx;
    public UI2DSprite[] character;
    protected EventDelegate.Callback OnOk;
    protected EventDelegate.Callback OnClose;
    public void setSpinOffPopUp(int boyIdx, EventDelegate.Callback OnOk = null, EventDelegate.Callback OnClose = null)
    {
        AssetBundle bundle = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.character);
        bIdx = boyIdx;

        string[] imgs = new string[]{"b_p16_1", "b_p16_2", "b_p16_3", "b_p16_4", "b_p16_5"};
        string path = "Character/Standing/";

        for (int i = 0;i < character.Length;i++)
        {
            // boyIdx must be 0 to 4 to index imgs; each sprite gets the same asset from the
            // character bundle.
            character[i].sprite2D = bundle.LoadAsset<Sprite>(imgs[boyIdx] + ".png");
            character[i].MakePixelPerfect();
        }

        this.OnOk = OnOk;
        this.OnClose = OnClose;
    }

    public virtual void okBtnClick()
    {
        DataTable.hisRoomBoyIdx = bIdx;
        // OnClose is dropped here so that closing after OK never runs the close callback.
        OnClose = null;

        if (OnOk != null)
            OnOk();
        else
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.HisRoom.ToString(), null);
        BCSceneManager.Instance.SceneChageEnd += CloseSceneEnd;
        AudioController.Play("e_button");
    }

    protected void CloseSceneEnd(string scene)
    {
        Debug.Log("close");
        // The handler removes itself, so it fires for one scene change only.
        BCSceneManager.Instance.SceneChageEnd -= CloseSceneEnd;
        Close();
    }
    private void Close()
    {
        base.EndLayer();

        if (OnClose != null)
            OnClose();

        for (int i = 0;i < character.Length;i++)
            character[i] = null;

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
}
