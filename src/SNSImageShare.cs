/*
 * Lets the player share an illustration on Twitter for a one-time gold reward per share ID. Init
 * or InitWithImg picks the share entry, its reward and whether the Twitter button still shows. A
 * click first checks storage permission; shareTwit then loads the image from the share bundle and
 * the text from the table, and posts them. Success arrives through OnTwitterPostSuccess, which is
 * subscribed while the object is enabled, or through OnTwitterPost. twitReward then grants the
 * gold, records the ID and hides the button. ScreenTouch toggles the button panel, at most once
 * per second.
 */
using UnityEngine;
using System.Collections;

public class SNSImageShare : MonoBehaviour
{
    public GameObject btns;
    public GameObject backBtn;
    public GameObject twitBtn;
    public GameObject faceBookBtn;
    public GameObject tip;
    public UILabel[] rewardLabel;


    private Sprite twitImage;
    private string twitMent;
    /// <summary>
    /// True from the permission request until the app resumes, which holds shareTwit back while the
    /// system permission prompt is open.
    /// </summary>
    private bool isPermissionPause = false;


    private string ShareID = string.Empty;
    /// <summary>
    /// Default reward, replaced by the table value in Init.
    /// </summary>
    private int rewGold = 20;

    protected bool twitBtnLock = false;
    protected bool faceBtnLock = false;
    private bool isdelay = false;


    /// <summary>
    /// Subscribing on enable and unsubscribing on disable keeps an inactive object from reacting to
    /// post results.
    /// </summary>
    protected virtual void OnEnable()
    {
        TwitterManager.Instance.OnTwitterPostSuccess += OnShareSuccess;
    }

    protected virtual void OnDisable()
    {
        TwitterManager.Instance.OnTwitterPostSuccess -= OnShareSuccess;
    }
    #region twitter

    public virtual void twitBtnClicked()
    {
        // Lock blocks double taps; it is released by OnTwitterAuth, OnTwitterPost or a cancelled
        // permission prompt.
        if(twitBtnLock == false)
        {
            twitBtnLock = true;
            if (!Day7AdPlugin.AndroidInterface.checkPermission(Day7AdPlugin.PERMISSION.WRITE_EXTERNAL_STORAGE))
            {
                // Without storage permission, ask first; shareTw requests it and then shares.
                // Cancel releases twitBtnLock.
                MasterPopUpManager.Instance.OkCancelPopOpen(Localization.Get("Permission_Title", true) + "\n\n" + Localization.Get("Permission_Ment", true) + "\n\n" + Localization.Get("Permission_StorageSpace", true), string.Empty, "ok", "cancel", shareTw, delegate { twitBtnLock = false; });
            }
            else
            {
                StartCoroutine(shareTwit());
            }
        }

    }

    private void shareTw()
    {
        // Set before the request so that shareTwit waits for the resume that follows the prompt.
        isPermissionPause = true;
        Day7AdPlugin.AndroidInterface.requestPermission(Day7AdPlugin.PERMISSION.WRITE_EXTERNAL_STORAGE);
        StartCoroutine(shareTwit());
        AudioController.Play("e_button");
    }

    private IEnumerator shareTwit()
    {
        // Checks once per frame until OnApplicationPause(false) clears the flag.
        while (isPermissionPause)
        {
            yield return null;
        }
        var bundle = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.share_illust);
        ImageShareTable table = new ImageShareTable();
        // ShareID must already have been set by Init to a key in the share table. The message's
        // placeholder is filled with the shared URL string.
        twitImage = bundle.LoadAsset<Sprite>(table.getTable()[ShareID].shareImg + ".png");
        twitMent = string.Format(table.getTable()[ShareID].message, GoldEventPopUp.Shared_URL_Str);

        yield return new WaitForSeconds(0.1f);
        TwitterSendImage(twitMent, twitImage);
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
        }
        else
        {
            if (isPermissionPause)
            {
                isPermissionPause = false;
            }
        }
    } 

    #endregion

    #region facebook

    public virtual void FaceBtnCliked()
    {
        if (faceBtnLock == false)
        {
            faceBtnLock = true;
            shareFb();
            AudioController.Play("e_button");
        }
    }

    private void shareFb()
    {
    }

    #endregion

    #region reward

    /// <summary>
    /// The saved key is ShareID plus the share type, so Init hides the Twitter button for that ID
    /// on later visits.
    /// </summary>
    protected virtual void twitReward()
    {
        GoldManager.gainGold(rewGold, false);
        DataTable.Instance.SharedIDList.addItem(ShareID + ImageShareTable.ShareType.twitter);
        twitBtn.SetActive(false);
        string ment = string.Format(TransLanguageManager.Instance.getTranslateText("SHARE-MENT_4"), rewGold);
        MasterPopUpManager.Instance.RewardGoldPopUpOpen(TransLanguageManager.Instance.getTranslateText("TWITTER_SHARE_1"), ment, rewGold, null, false);
        tip.SetActive(false);
    }

    /// <summary>
    /// Mirrors twitReward for Facebook, with its own saved key and fixed message strings.
    /// </summary>
    protected virtual void faceBookReward()
    {
        GoldManager.gainGold(rewGold, false);
        DataTable.Instance.SharedIDList.addItem(ShareID + ImageShareTable.ShareType.facebook);
        faceBookBtn.SetActive(false);
        string ment = string.Format("공유 보상으로 {0}골드를 받았습니다.", rewGold);
        MasterPopUpManager.Instance.RewardGoldPopUpOpen("페이스북 공유 보상", ment, rewGold, null, false);
        tip.SetActive(false);
    }

    #endregion

    public void ScreenTouch()
    {
        // TouchDelay holds isdelay for one second, so taps during the button animation are
        // ignored.
        if (!isdelay)
        {
            if (btns.activeSelf)
            {
                Debug.Log("deactive");
                // Hiding goes through the Disappear animation, while showing just activates the
                // panel.
                btns.GetComponent<Animator>().Play("Disappear");
            }
            else
            {
                Debug.Log("active");
                btns.SetActive(true);
            }
            StartCoroutine(TouchDelay(1f));
            AudioController.Play("e_button");
        }
    }

    IEnumerator TouchDelay(float time)
    {
        isdelay = true;
        yield return new WaitForSeconds(time);
        isdelay = false;
    }

    IEnumerator delayExecute(float time, EventDelegate.Callback del)
    {
        yield return new WaitForSeconds(time);
        del();
    }

    public void Init(string shareID)
    {
        ImageShareTable table = new ImageShareTable();
        ShareID = shareID;
        // The reward labels show this value; a table reward of 20 shows as "+20".
        rewGold = table.getTable()[ShareID].reward;

        twitBtn.SetActive(!DataTable.Instance.SharedIDList.ContainsItem(shareID + ImageShareTable.ShareType.twitter));
        // The Facebook button is always hidden here, so only Twitter sharing is offered.
        faceBookBtn.SetActive(false);

        for(int i=0;i<rewardLabel.Length;i++)
        {
            rewardLabel[i].text = "+" + rewGold;
        }

    }

    public void InitWithImg(string imgName)
    {
        ImageShareTable table = new ImageShareTable();
        string[] keys = table.getMatchKeys(imgName);

        for(int i=0;i<keys.Length;i++)
        {
            // Only entries of type 0 are used. If several match, the last one processed wins,
            // since each Init call overwrites ShareID.
            if(table.getTable()[keys[i]].type == 0)
                Init(keys[i]);
        }

        
    }

    #region twListener

    private void OnTwitterInit(TWResult res)
    {
        Debug.Log("OnTwitterInit : " + res.IsSucceeded);
        if (res.IsSucceeded)
        { 
        }
    }

    protected virtual void OnTwitterAuth(TWResult res)
    {
        Debug.Log("OnTwitterAuth : " + res.IsSucceeded);
        if (res.IsSucceeded)
        {
            // After a successful auth, shareTwit posts without going through the permission check
            // again.
            GoldEventPopUp.IsTwitterAuntifivated = true;

            StartCoroutine(shareTwit());
        }
        twitBtnLock = false;
    }

    private void OnTwitterPost(TWResult res)
    {
        Debug.Log("OnTwitterPost : " + res.IsSucceeded);
        if (res.IsSucceeded)
        {
            twitReward();
        }
        twitBtnLock = false;
    }

    #endregion

    #region twFunc

    private void TwitterTextSend(string message)
    {
        TwitterManager.Instance.TwitterPostSend(message, null);
    }

    protected IEnumerator TwitterScreenShotSend(string message)
    {
        // Copies the full screen into a new RGB texture, posts it, and then destroys the texture.
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        TwitterManager.Instance.TwitterPostSend(message, tex);
        Destroy(tex);
        yield return new WaitForSeconds(0.1f);
    }

    private void TwitterSendImage(string message, Sprite image)
    {

        Texture2D texture = image.texture;
        texture.Apply();
        // The texture belongs to the bundle's sprite, so it is not destroyed here.
        TwitterManager.Instance.TwitterPostSend(message, texture);

    }

    private void OnShareSuccess(bool _isSuccess)
    {
        // A failed post grants nothing and leaves the lock unchanged.
        if (!_isSuccess)
            return;

        twitReward();
    }

    #endregion

    #region FB Method

    protected void FacebookTextSend(string link, string linkName, string linkCaption, string linkDescription, string picture)
    {
    }

    private void OnFacebookInit()
    {
        Debug.Log("OnFacebookInit");
    }
    #endregion
}
