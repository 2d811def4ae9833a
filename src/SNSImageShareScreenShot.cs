using UnityEngine;
using System.Collections;

/// <summary>
/// Share controls that post a screenshot of the screen with a set message instead of a table
/// image.
/// </summary>
public class SNSImageShareScreenShot : SNSImageShare
{
    //공유할 멘트
    public string message;

    public override void twitBtnClicked()
    {
        if (twitBtnLock == false)
        {
            twitBtnLock = true;
            StartCoroutine(shareScreenShot());
            AudioController.Play("e_button");
        }
    }

    IEnumerator shareScreenShot()
    {
        // The capture waits for the end of the frame, after the screen is drawn.
        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(TwitterScreenShotSend(message));
        twitBtnLock = false;
    }
}
