/*
 * Shows each character's like increase one after another, then lets the player touch to close.
 * setRewardLikePopUp stores the character indexes, like values and close callback. StartLayer
 * builds one grid item per character and reveals the items on a timer. The Close animation's end
 * event runs the callback and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class RewardLikePopUp : BCLayer
{
    public UIGrid grid;
    public LikePopItem iconItem;
    public UILabel message;

    public GameObject touchObj;

    private int[] ch_Idx;
    private int[] like;

    private EventDelegate.Callback OnEnd;

    /// <summary>
    /// ch_Idx and like are read in parallel by index, so like needs at least as many entries as
    /// ch_Idx. ch_Idx values are 1-based, because StartLayer subtracts one before indexing CH_Icon.
    /// </summary>
    public void setRewardLikePopUp(int[] ch_Idx, int[] like, EventDelegate.Callback OnClose = null)
    {
        this.ch_Idx = ch_Idx;
        this.like = like;
        OnEnd = OnClose;
    }
    IEnumerator delayExecute(EventDelegate.Callback del, float time)
    {
        yield return new WaitForSeconds(time);
        del();
    }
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

        for (int i = 0; i < ch_Idx.Length; i++)
        {
            LikePopItem t_Item = Instantiate(iconItem);
            t_Item.transform.parent = grid.transform;
            t_Item.transform.localScale = new Vector3(1f, 1f, 1f);
            t_Item.transform.localPosition = new Vector3(0f, 0f, 0f);
            t_Item.setItem(DataTable.CH_Icon[ch_Idx[i] - 1], like[i], i);
            t_Item.name = string.Format("LikePopItem_{0:D5}", i);
            // Copied into a local so that each delayed lambda keeps its own value.
            int c_like = like[i];
            // Item i appears at i*0.25 s, and the message switches to that item's like value;
            // three items would appear at 0, 0.25 and 0.5 s.
            StartCoroutine(delayExecute(() =>
            {
                t_Item.gameObject.SetActive(true);
                message.text = string.Format(TransLanguageManager.Instance.getTranslateText("LIKE-VALUE_UP"), c_like);
            }, i*0.25f));
        }
        grid.Reposition();
        // Touch is enabled one second after the last item appears; for three items that is
        // (3-1)*0.25+1 = 1.5 s.
        StartCoroutine(delayExecute(() =>
        {
            touchObj.SetActive(true);
        }, ((ch_Idx.Length - 1) * 0.25f) + 1f));
        AudioController.Play("e_loveup");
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
