/*
 * Popup with three link buttons that each set a persistent flag in DataTable and open a web page.
 * The mark for the clicked button appears once the app resumes from pause, because eventNumber
 * holds the pending index until then. Closing plays an animation first; the layer is ended and
 * destroyed only when OnCloseAniEnd runs.
 */
using UnityEngine;

public class SpecialEventPopUp : BCLayer {

    public GameObject[] marks;
    const string KasURL = "https://story.kakao.com/ch/samplechannel/post01";
    const string twitURL = "https://twitter.com/samplechannel/status/1000000000000000001";
    const string faceURL = "https://www.facebook.com/samplechannel/posts/1000000000000001";

    /// <summary>
    /// A value of -1 means nothing is pending; 0, 1 and 2 match the button order and the marks
    /// array.
    /// </summary>
    int eventNumber = -1;

    public void kasBtnClicked()
    {
        Singleton<DataTable>.Instance.SpecialEventMark[0] = true;
        eventNumber = 0;
        Application.OpenURL(KasURL);
    }

    public void twitBtnClicked()
    {
        Singleton<DataTable>.Instance.SpecialEventMark[1] = true;
        eventNumber = 1;

        Application.OpenURL(twitURL);
    }

    public void faceBtnClicked()
    {
        Singleton<DataTable>.Instance.SpecialEventMark[2] = true;
        eventNumber = 2;

        Application.OpenURL(faceURL);
    }

    public override void StartLayer()
    {
        base.StartLayer();
        eventNumber = -1;
        // marks must not be longer than DataTable.SpecialEventMark, since the same index reads
        // both.
        for (int i = 0; i < marks.Length; i++)
        {
            marks[i].SetActive(Singleton<DataTable>.Instance.SpecialEventMark[i]);
        }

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

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            return;
        }
        else
        {
            if (eventNumber > -1)
            {
                // eventNumber is cleared before CompleteEvent, so a later resume does not repeat
                // the same mark.
                int pendingEvent = eventNumber;
                eventNumber = -1;
                CompleteEvent(pendingEvent);
            }
        }
    }

    void CompleteEvent(int number)
    {
        marks[number].SetActive(true);
    }
}
