/*
 * Shows a short message bubble that closes itself after two seconds or when touched. Either path
 * calls EndLayer, which plays the Notice animation. The animation's end event calls
 * onAnimationEnd, which destroys the object.
 */
using UnityEngine;

public class NoticePopUp : BCLayer
{
    public MentBubble ment;
    public Animator anim;

    public void setNoticePopUp(string message)
    {
        ment.setMent(message);
    }
    public void screenTouch()
    {
        // Stops the pending AutoClose so that EndLayer doesn't run a second time after the touch.
        StopAllCoroutines();
        EndLayer();
    }
    System.Collections.IEnumerator AutoClose(float time)
    {
        yield return new WaitForSeconds(time);
        EndLayer();
    }

    void OnEnable()
    {
        // Started by name, so it runs on every enable; a touch before it fires stops it.
        StartCoroutine("AutoClose", 2f);        
        AudioController.Play("e_tip_popup");
    }
    public override void StartLayer()
    {
        base.StartLayer();

        gameObject.SetActive(true);
    }
    public override void EndLayer()
    {
        base.EndLayer();

        anim.Play("Notice");
    }
    public void onAnimationEnd()
    {
        Close();
    }
    private void Close()
    {
        Destroy(gameObject);
    }
}
