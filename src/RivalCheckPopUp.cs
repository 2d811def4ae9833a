/*
 * Warns the player about a rival check and fills its panel with one of three content prefabs,
 * chosen by compNum. The player can go ahead, which runs the stored OnJustGo callback, or jump to
 * the MyRoom scene. Both choices then play the Close animation, whose end event clears the
 * callback and destroys the object.
 */
using UnityEngine;

public class RivalCheckPopUp : BCLayer
{
    private const string resPath = "PopUp/RivalCheck/";

    public Transform panel;

    private EventDelegate.Callback OnJustGo;

    //compNum 0 : Advisor
    //compNum 1 : MiniGame
    //compNum 2 : all other
    public void setRivalCheckPopUp(int compNum, EventDelegate.Callback OnOk = null)
    {
        OnJustGo = OnOk;
        string internalResPath = string.Empty;
        // Maps 0, 1 and 2 to the b1, b3 and b245 prefabs under resPath. Any other value is logged
        // and returns with no content added, though OnJustGo has already been stored.
        switch(compNum)
        {
            case 0:
                internalResPath = "b1";
                break;
            case 1:
                internalResPath = "b3";
                break;
            case 2:
                internalResPath = "b245";
                break;
            default:
                Debug.LogError("RivalCheckPopUp setRivalCheckPopUp Error compNum : " + compNum);
                return;

        }
        // The prefab is parented to the panel and reset to unit scale at the origin, so it sits
        // where the panel places it.
        Transform content = Instantiate(Resources.Load<Transform>(resPath + internalResPath));
        content.parent = panel;
        content.localScale = new Vector3(1f, 1f, 1f);
        content.localPosition = new Vector3(0f, 0f, 0f);

    }

    private void close()
    {
        base.EndLayer();
        OnJustGo = null;
        Destroy(gameObject);   
    }



    public override void StartLayer()
    {
        base.StartLayer();
    }
    public override void EndLayer()
    {
        GetComponent<Animator>().Play("Close");
    }

    public void OnCloseAniEnd()
    {
        close();
    }

    public void JustGoClicked()
    {
        if(OnJustGo != null)
        {
            OnJustGo();
        }
        EndLayer();
    }

    public void StyleCheckClicked()
    {
        // Pops to the MyRoom scene with a 0.5 delay argument and then closes this popup.
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POPFORNAME, SceneList.MyRoom.ToString(), null, 0.5f);
        EndLayer();
    }
}
