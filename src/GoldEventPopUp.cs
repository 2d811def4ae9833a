/*
 * Runs social reward events as parallel rows of buttons, gold markers and completion markers, with
 * completion kept in DataTable.IsCompleteEvent. Start hides rows that are already complete and
 * wires buttons 0 to 5 to their handlers. Link events pay 60 gold, record completion and open a
 * page at once, then finish their UI on the next application resume through eventNumber. The
 * Twitter share copies a sprite into a texture and posts it, asking for storage permission first
 * if needed, and pays when TwitterManager reports success. isSomeEvent is shared with derived
 * pop-ups.
 */
using UnityEngine;
using System.Collections;
using System;

public class GoldEventPopUp : BCLayer
{
    public static readonly string TWITTER_CONSUMER_KEY = "YOUR_TWITTER_CONSUMER_KEY";
    public static readonly string TWITTER_CONSUMER_SECRET = "YOUR_TWITTER_CONSUMER_SECRET";
    /// <summary>
    /// Static, so it persists across pop-up instances; only a successful OnTwitterAuth sets it.
    /// </summary>
    public static bool IsTwitterAuntifivated = false;

    public static readonly string Shared_URL = "http://share.example/app";
    public static readonly string FaceBook_Icon_URL = "https://cdn.example/thumbnail/icon.jpg";

    /// <summary>
    /// Looked up in the translation table on every read, so it follows the current language.
    /// </summary>
    public static string Shared_URL_Str
    {
        get
        {
            return TransLanguageManager.Instance.getTranslateText("SHRE_URL_ALL");
        }
    }

    #region Event

    public static readonly int EventCount = 6;
    /// <summary>
    /// Set true by each handler that starts an event; it is protected so derived pop-ups can set
    /// and read it too.
    /// </summary>
    protected bool isSomeEvent;

    #region Event Variable

    /// <summary>
    /// Btns, Golds and Completes are parallel arrays indexed by event number. Start wires Btns[0]
    /// through Btns[5], so at least six buttons are required.
    /// </summary>
    [SerializeField]
    public UIButton[] Btns;
    [SerializeField]
    public GameObject[] Golds;
    [SerializeField]
    public GameObject[] Completes;
    [SerializeField]
    public TransImageNGUI TLImage;

    #endregion
    /// <summary>
    /// Per-button guard against a second payout while a link event waits for the app to resume; it
    /// is cleared on resume.
    /// </summary>
    bool[] LockBtns;


    #region 이벤트 전용

    /// <summary>
    /// True from the storage permission request until the app resumes; shareCheck waits on it.
    /// </summary>
    bool isPermissionPause = false;
    /// <summary>
    /// Index of the link event waiting for the app to resume; -1 means none is pending.
    /// </summary>
    int eventNumber = -1;
    #endregion
    #endregion

    #region 설정

    #region Event
    /// <summary>
    /// Saved completion is applied before the handlers are wired. IsCompleteEvent needs at least
    /// Btns.Length entries.
    /// </summary>
    protected virtual void Start()
    {

        LockBtns = new bool[Btns.Length];
        for (int i = 0; i < LockBtns.Length; i++)
        {
            LockBtns[i] = false;
        }

        for (int i = 0; i < Btns.Length; i++)
        {
            if (Singleton<DataTable>.Instance.IsCompleteEvent[i])
            {
                CompleteEvent(i);
            }
        }

        Btns[0].onClick.Add(new EventDelegate(ShareFaceBook));
        Btns[1].onClick.Add(new EventDelegate(ShareTiwtter));
        Btns[2].onClick.Add(new EventDelegate(FollowTiwtter));
        Btns[3].onClick.Add(new EventDelegate(AddYellowIDKakao));
        Btns[4].onClick.Add(new EventDelegate(SubscribeFaceBook));
        Btns[5].onClick.Add(new EventDelegate(SubscribeKakaoStory));


    }

    /// <summary>
    /// Only the Twitter post result is listened for; OnShareSuccess grants the share reward.
    /// </summary>
    protected virtual void OnEnable()
    {
        Singleton<TwitterManager>.Instance.OnTwitterPostSuccess += OnShareSuccess;
    }

    protected virtual void OnDisable()
    {
        Singleton<TwitterManager>.Instance.OnTwitterPostSuccess -= OnShareSuccess;

    }

    #endregion

    #endregion

    #region Event 설정


    public void ShareFaceBook()
    {
        isSomeEvent = true;
        AudioController.Play("e_button");//이벤트 수령 안함
        shareFb();
    }
    private void shareFb()
    {
    }

    /// <summary>
    /// Without storage permission, a confirm dialog is shown and sharing waits for
    /// ShareCheckTwitter; with permission, sharing starts at once.
    /// </summary>
    public void ShareTiwtter()
    {
        if (!Day7AdPlugin.AndroidInterface.checkPermission(Day7AdPlugin.PERMISSION.WRITE_EXTERNAL_STORAGE))
        {
            Singleton<MasterPopUpManager>.Instance.OkCancelPopOpen(Localization.Get("Permission_Title") + "\n\n" + Localization.Get("Permission_Ment") + "\n\n" + Localization.Get("Permission_StorageSpace"),
            string.Empty, "ok", "cancel", ShareCheckTwitter);
        }

        else
        {
            isSomeEvent = true;
            AudioController.Play("e_button");
            shareTiwt();
        }
    }

    void ShareCheckTwitter()
    {
        // The flag is set before the request so that the resume after the system dialog clears it.
        isPermissionPause = true;
        Day7AdPlugin.AndroidInterface.requestPermission(Day7AdPlugin.PERMISSION.WRITE_EXTERNAL_STORAGE);
        StartCoroutine(shareCheck());
    }

    /// <summary>
    /// Polls once per frame until OnApplicationPause clears isPermissionPause, then runs the same
    /// steps as the permitted branch of ShareTiwtter.
    /// </summary>
    IEnumerator shareCheck()
    {
        while (isPermissionPause)
        {
            yield return null;
        }

        isSomeEvent = true;
        AudioController.Play("e_button");
        shareTiwt();
    }

    private void shareTiwt()
    {
        #region Twitter

        #region 이미지 파일 Sprite 텍스쳐2D로 변경
        // Only the sprite's rectangle is copied out of its texture, which may hold other images.
        // GetPixels needs the source texture to be readable.
        Sprite sprite = TLImage.getSprite();
        string shareUrl = Shared_URL_Str;

        Texture2D spriteImage = new Texture2D((int)sprite.textureRect.width, (int)sprite.textureRect.height);
        Color[] data = sprite.texture.GetPixels((int)sprite.textureRect.x,
                                      (int)sprite.textureRect.y,
                                      (int)sprite.textureRect.width,
                                      (int)sprite.textureRect.height);

        spriteImage.SetPixels(data);
        spriteImage.Apply();
        // SHARE-MENT_3 is a format string whose {0} receives the translated share URL. The
        // temporary texture is destroyed once the call returns.
        Singleton<TwitterManager>.Instance.TwitterPostSend(String.Format(TransLanguageManager.Instance.getTranslateText("SHARE-MENT_3"), shareUrl), spriteImage);
        UnityEngine.Object.Destroy(spriteImage);
        #endregion

        #endregion
    }
    /// <summary>
    /// Example: the first tap sets eventNumber and LockBtns[2], pays 60 gold, records completion
    /// and opens the page. Later taps do nothing until the app resumes, when OnApplicationPause
    /// marks row 2 complete and clears the lock.
    /// </summary>
    public void FollowTiwtter()
    {
        isSomeEvent = true;
        eventNumber = 2;

        if (!LockBtns[eventNumber])
        {
            LockBtns[eventNumber] = true;
            GoldManager.gainGold(60);
            Singleton<DataTable>.Instance.IsCompleteEvent[2] = true;
            AudioController.Play("e_button");
            Application.OpenURL("https://twitter.com/example_studio");
        }
    }
    /// <summary>
    /// Same flow as FollowTiwtter, for event 3.
    /// </summary>
    public void AddYellowIDKakao() //카카오톡
    {
        isSomeEvent = true;
        eventNumber = 3;

        if (!LockBtns[eventNumber])
        {
            LockBtns[eventNumber] = true;
            GoldManager.gainGold(60);
            Singleton<DataTable>.Instance.IsCompleteEvent[3] = true;
            AudioController.Play("e_button");
            Application.OpenURL("http://goto.kakao.com/@example_studio");
        }
    }

    public void SubscribeFaceBook()
    {
        isSomeEvent = true;
        eventNumber = 4;

        if (!LockBtns[eventNumber])
        {
            LockBtns[eventNumber] = true;
            GoldManager.gainGold(60);
            Singleton<DataTable>.Instance.IsCompleteEvent[4] = true;
            AudioController.Play("e_button");
            Application.OpenURL("https://www.facebook.com/example_studio");
        }
    }

    public void SubscribeKakaoStory() //카카오스토리
    {
        isSomeEvent = true;
        eventNumber = 5;

        if (!LockBtns[eventNumber])
        {
            LockBtns[eventNumber] = true;
            GoldManager.gainGold(60);
            Singleton<DataTable>.Instance.IsCompleteEvent[5] = true;
            AudioController.Play("e_button");
            Application.OpenURL("https://story.kakao.com/ch/example_studio");
        }
    }

    /// <summary>
    /// Swaps the event's button and gold marker for its completion marker. It changes only the UI;
    /// DataTable is left as it is.
    /// </summary>
    private void CompleteEvent(int idx)
    {
        Btns[idx].gameObject.SetActive(false);
        Golds[idx].SetActive(false);
        Completes[idx].SetActive(true);
    }
    #endregion
    #region 이벤트 전용

    /// <summary>
    /// Acts only on resume. The pending index is copied and reset before use, so a later resume
    /// cannot complete it again. The +60 notice only reports gold already paid when the page was
    /// opened.
    /// </summary>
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

            if (eventNumber > -1)
            {
                int pendingEvent = eventNumber;
                eventNumber = -1;
                CompleteEvent(pendingEvent);
                LockBtns[pendingEvent] = false;
                Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen("+60 " + TransLanguageManager.Instance.getTranslateText("GOLD"));
            }
        }
    }

    private void OnTwitterInit(TWResult res)
    {
        Debug.Log("OnTwitterInit : " + res.IsSucceeded);

        if (res.IsSucceeded)
        {
        }
    }

    private void OnTwitterAuth(TWResult res)
    {
        Debug.Log("OnTwitterAuth : " + res.IsSucceeded);

        if (res.IsSucceeded)
        {
            IsTwitterAuntifivated = true;
            shareTiwt();
        }
    }

    private void OnTwitterPost(TWResult res)
    {
        Debug.Log("OnTwitterPost : " + res.IsSucceeded);

        if (res.IsSucceeded)
        {
            GoldManager.gainGold(60);
            Singleton<DataTable>.Instance.IsCompleteEvent[1] = true;

            CompleteEvent(1);
            Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen("+60 " + TransLanguageManager.Instance.getTranslateText("GOLD"));
        }
    }

    private void TwitterTextSend(string message)
    {
        Singleton<TwitterManager>.Instance.TwitterPostSend(message, null);
    }

    /// <summary>
    /// Waiting for the end of the frame lets ReadPixels copy the fully rendered screen into the
    /// RGB24 texture.
    /// </summary>
    private IEnumerator TwitterScreenShotSend(string message)
    {
        yield return new WaitForEndOfFrame();
        // Create a texture the size of the screen, RGB24 format
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new UnityEngine.Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        Singleton<TwitterManager>.Instance.TwitterPostSend(message, tex);
        UnityEngine.Object.Destroy(tex);
    }

    private void TwitterSendImage(string message, Sprite Image)
    {
        Texture2D tex2d = Image.texture;
        tex2d.Apply();
        Singleton<TwitterManager>.Instance.TwitterPostSend(message, tex2d);
        UnityEngine.Object.Destroy(tex2d);
    }

    private void OnShareSuccess(bool _isSuccess)
    {
        // Event 1 pays only on a reported success, so a failed post leaves it open to retry.
        if (!_isSuccess)
        {
            return;
        }
        GoldManager.gainGold(60);
        Singleton<DataTable>.Instance.IsCompleteEvent[1] = true;

        CompleteEvent(1);
        Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen("+60 " + TransLanguageManager.Instance.getTranslateText("GOLD"));
    }

    private void FacebookTextSend(string link, string linkName, string linkCaption, string linkDescription, string picture)
    {
    }

    private void OnFacebookInit()
    {
        Debug.Log("OnFacebookInit");
    }


    #endregion
}
