/*
 * Lists rooms under translated titles and, on a choice, stores the chosen index and pushes the
 * room scene. Closing plays the Close animation and destroys the layer only when OnCloseAniEnd
 * runs.
 */
using UnityEngine;

public class HisRoomPopUp : BCLayer {

    [SerializeField]
    public UILabel[] itemName;

    /// <summary>
    /// The index is stored in the static DataTable.hisRoomBoyIdx before the push, and then the
    /// pop-up starts closing.
    /// </summary>
    public void EnterBtnClick(int num) {
        DataTable.hisRoomBoyIdx = num;
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.HisRoom.ToString());
        EndLayer();
    }

    public override void StartLayer() {
        base.StartLayer();

        for (int i = 0; i < itemName.Length; i++)
        {
            // Label i gets the key BOY_ROOM_TITLE_{i+1}, so label 0 shows BOY_ROOM_TITLE_1.
            itemName[i].text = TransLanguageManager.Instance.getTranslateText(string.Format("BOY_ROOM_TITLE_{0}", (i+1)));
        }
    }

    private void Close() {
        base.EndLayer();
        Destroy(gameObject);
    }

    public override void EndLayer() {
        GetComponent<Animator>().Play("Close");
        AudioController.Play("e_button");
    }

    public void OnCloseAniEnd() {
        Close();
    }
}
