using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The Story scene. It shows the story title, hands extra story files to DialogueManager, and
/// leaves for the scene below once the last story has ended and its popups are closed.
/// </summary>
public class StoryManager : BCScene
{
    public DialogueManager dialogueManager;
    public UILabel titleLabel;

    private bool isWaitPopUp = false;

    void Start()
    {
        // Only the back button is shown over a story; DialogueManager hides it during illustrations.
        Singleton<MasterPopUpManager>.Instance.setTopUI(true, false, false, false);
    }

    void OnDisable()
    {
        stopWaitPopUp();
    }

    /// <summary>
    /// "title" (string) is shown on the scene; "storys" (string[]) are played after the current
    /// story, in order.
    /// </summary>
    public override void StartWithData(Dictionary<string, object> datas)
    {
        if (datas == null)
        {
            return;
        }

        if (datas.ContainsKey("title"))
        {
            titleLabel.text = (string)datas["title"];
        }

        if (datas.ContainsKey("storys"))
        {
            dialogueManager.EnqueueStorys((string[])datas["storys"]);
        }
    }

    /// <summary>
    /// Pops the Story scene once no layer is open on it. A popup that changes the scene itself
    /// (date, spin-off) ends the wait instead.
    /// </summary>
    public void popUpCheck()
    {
        if (GetLayerCount() == 0)
        {
            leave();
        }
        else if (!isWaitPopUp)
        {
            isWaitPopUp = true;
            BCSceneManager.Instance.SceneChageStart += OnSceneChangeStart;
        }
    }

    void Update()
    {
        if (isWaitPopUp && GetLayerCount() == 0)
        {
            stopWaitPopUp();
            leave();
        }
    }

    private void leave()
    {
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP);
    }

    private void OnSceneChangeStart(string sceneName)
    {
        stopWaitPopUp();
    }

    private void stopWaitPopUp()
    {
        if (isWaitPopUp)
        {
            isWaitPopUp = false;
            BCSceneManager.Instance.SceneChageStart -= OnSceneChangeStart;
        }
    }
}
