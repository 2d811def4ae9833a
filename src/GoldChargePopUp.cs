using UnityEngine;
using System.Collections;

public class GoldChargePopUp : GoldEventPopUp
{
    private const int vRewardGold = 60;
    private const int vLimit = 5;

    #region Daily Bouns

    [SerializeField]
    public UIToggle[] toggles;
    #endregion

    #region Video

    [SerializeField]
    public UILabel vReward;
    [SerializeField]
    public UILabel vCountLabel;
    private bool isUseAd;
    [SerializeField]
    public BoxCollider2D videoBtn;
    private bool isReward;

    #endregion

    #region 버튼 정의
    public static int page = 0;
    [SerializeField]
    public GameObject[] DeActives;

    #endregion

    bool isToggleSound = true;

    #region 설정

    protected override void OnEnable()
    {
        base.OnEnable();

#if UNITY_ANDROID || UNITY_IOS
        AdmobAdManager.VideoAdsFinished += OnVideoReward;
        AdmobAdManager.VideoAdsFailed += OnVideoFailed;
        AdmobAdManager.OnLoading += OnVideoOpen;
        AdmobAdManager.OnEndLoading += OnVideoEndLoading;
        AdmobAdManager.OnClosed += OnVideoClosed;
#endif
    }

    protected override void OnDisable()
    {
        base.OnDisable();

#if UNITY_ANDROID || UNITY_IOS
        AdmobAdManager.VideoAdsFinished -= OnVideoReward;
        AdmobAdManager.VideoAdsFailed -= OnVideoFailed;
        AdmobAdManager.OnLoading -= OnVideoOpen;
        AdmobAdManager.OnEndLoading -= OnVideoEndLoading;
        AdmobAdManager.OnClosed -= OnVideoClosed;
#endif
    }

    protected override void Start()
    {

        isUseAd = Day7ADLib.Instance.isUseDay7Ad();

        base.Start();
        VideoCountUpdate();

        //초기 세팅

        isToggleSound = false;
        var toggleNormal = toggles[page].GetComponent<TweenPosition>();
        Vector3 value = toggleNormal.from;
        toggleNormal.from = toggleNormal.to;
        toggleNormal.to = value;
        toggles[page].value = true;

        //팝업에 보여지는 리워드
        var strMent = "+{0}골드 즉석 충전소 ";
        if (TransLanguageManager.Instance.textDataTable.ContainsKey("RECHARD_GOLD_VALUE"))
        {
            strMent = TransLanguageManager.Instance.textDataTable["RECHARD_GOLD_VALUE"].text;
        }
        vReward.text = string.Format(strMent, vRewardGold);
    }
    #endregion

    public void ToggleChange(bool value)
    {
        if (value)
        {
            if (isToggleSound)
            {
                AudioController.Play("e_button");
            }
            else
            {
                isToggleSound = true;
            }
        }
    }

    #region Layer

    private void Close()
    {
        if (BCSceneManager.Instance.CurrentScene().name == SceneList.Main.ToString())
        {
            Day7ADLib.Instance.ShowADMainIcon();
        }

        if (!isSomeEvent && Day7ADLib.Instance.isUseDay7Ad())
        {
        }

        page = 0;
        base.EndLayer();
        Destroy(gameObject);
    }

    public override void StartLayer()
    {
        base.StartLayer();
    }

    public override void EndLayer()
    {
        GetComponent<Animator>().Play("Close");
        AudioController.Play("e_button");
    }

    public void OnCloseAniEnd()
    {
        Close();
    }

    #endregion

    public void FreeCharge1()
    {
        isSomeEvent = true;
        Day7OfferwallAds.Instance.ShowOfferwallAdpopcorn();
        AudioController.Play("e_button");
    }

    public void FreeCharge2()
    {
        isSomeEvent = true;
        Day7OfferwallAds.Instance.ShowOfferwallTapjoy();
        AudioController.Play("e_button");
    }

    public void FreeCharge3()
    {
    }

    public void FreeCharge4()
    {
    }

    public void VideoCharge()
    {
        isSomeEvent = true;
        Singleton<AdmobAdManager>.Instance.ShowAdmobVideo();
        AudioController.Play("e_button");
    }

    private void VideoCountUpdate()
    {
        videoBtn.enabled = (Singleton<DataTable>.Instance.VideoCount < vLimit);
        videoBtn.gameObject.SetActive(false);
        videoBtn.gameObject.SetActive(true);

        vCountLabel.text = string.Format("[{0}/{1}]", Singleton<DataTable>.Instance.VideoCount, vLimit);
    }

    #region 인앱결제
    public void InAppGold1()
    {
        isSomeEvent = true;
        Singleton<Day7InappManager>.Instance.InappPurchase("ilzzinglobal_gold_3300");
        AudioController.Play("e_button");
    }

    public void InAppGold2()
    {
        isSomeEvent = true;
        Singleton<Day7InappManager>.Instance.InappPurchase("ilzzinglobal_5500");
        AudioController.Play("e_button");
    }

    public void InAppGold3()
    {
        isSomeEvent = true;
        Singleton<Day7InappManager>.Instance.InappPurchase("ilzzinglobal_11000");
        AudioController.Play("e_button");
    }

    public void InAppGold4()
    {
        isSomeEvent = true;
        Singleton<Day7InappManager>.Instance.InappPurchase("ilzzinglobal_16500");
        AudioController.Play("e_button");
    }
    #endregion

    private void OnVideoReward()
    {
        Singleton<DataTable>.Instance.VideoCount = ((Singleton<DataTable>.Instance.VideoCount >= vLimit) ?
                                vLimit : Singleton<DataTable>.Instance.VideoCount + 1);

        GoldManager.gainGold(vRewardGold, false);
        isReward = true;
    }

    private void OnVideoFailed()
    {
        StartCoroutine(lateExecute(() =>
        {
            Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen(TransLanguageManager.Instance.getTranslateText("AD_FAIL"));
        }));
    }

    private void rewardVideoUI()
    {
        VideoCountUpdate();
        Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen(string.Format("+{0} {1}", vRewardGold, TransLanguageManager.Instance.getTranslateText("GOLD")));
    }

    private void OnVideoOpen()
    {
        baseManager.blockObj.SetActive(true);
    }

    private void OnVideoEndLoading()
    {
        baseManager.blockObj.SetActive(false);
    }

    private void OnVideoClosed()
    {
        if (isReward)
        {
            isReward = false;
            StartCoroutine(lateExecute(() =>
            {
                rewardVideoUI();
            }));
        }
    }

    private IEnumerator lateExecute(UnityEngine.Events.UnityAction Routine)
    {
        // 한 프레임뒤에 코루틴 실행
        yield return new WaitForEndOfFrame();

        if (Routine != null)
        {
            Routine();
        }
    }
}
