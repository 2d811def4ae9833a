using UnityEngine;

/// <summary>
/// Builds every popup from its prefab under the current scene and shows it as that scene's layer;
/// also drives the top bar (back button, gold bar, bar background, title) that lives in the first
/// scene for the whole run.
/// </summary>
public class MasterPopUpManager : Singleton<MasterPopUpManager>
{
    private const string PopUpPath = "PopUp/";

    //상단 UI
    public GameObject backBtn;
    public GoldBar goldBar;
    public GameObject topBar;
    public UILabel titleLabel;

    /// <summary>
    /// The popup built by the last Open call. A property, so it is not an inspector field.
    /// </summary>
    public BCLayer nowpop { get; private set; }

    void Awake()
    {
        // The back button's tap is the hardware back key: close the top layer or leave the scene.
        if (backBtn != null)
        {
            UIButton button = backBtn.GetComponent<UIButton>();
            if (button == null)
            {
                button = backBtn.AddComponent<UIButton>();
            }
            button.onClick.Add(new EventDelegate(backBtnClick));
        }
    }

    private void backBtnClick()
    {
        baseManager.Instance.backPress();
    }

    #region Top UI

    /// <summary>
    /// back: the back button, gold: the gold bar, bar: the bar background, title: the title label.
    /// </summary>
    public void setTopUI(bool back, bool gold, bool bar, bool title = false)
    {
        setActive(backBtn, back);
        setActive(goldBar != null ? goldBar.gameObject : null, gold);
        setActive(topBar, bar);
        setActive(titleLabel != null ? titleLabel.gameObject : null, title);
    }

    public void setTitleTxt(string title)
    {
        titleLabel.text = title;
    }

    private void setActive(GameObject obj, bool value)
    {
        if (obj != null && obj.activeSelf != value)
        {
            obj.SetActive(value);
        }
    }

    #endregion

    #region Build

    /// <summary>
    /// The top scene's BCScene; with no scene above the first one, the first scene's baseManager.
    /// </summary>
    private BCScene currentScene()
    {
        var info = BCSceneManager.Instance.CurrentScene();
        if (info != null && info.scene != null)
        {
            BCScene scene = info.scene.GetComponent<BCScene>();
            if (scene != null)
            {
                return scene;
            }
        }
        return baseManager.Instance;
    }

    /// <summary>
    /// Instantiates "PopUp/" + prefabName under the current scene's root and makes it nowpop. The
    /// copy stays as built (inactive) until it is shown.
    /// </summary>
    private T build<T>(string prefabName) where T : BCLayer
    {
        GameObject obj = Instantiate(Resources.Load<GameObject>(PopUpPath + prefabName));
        obj.transform.parent = currentScene().transform;
        obj.transform.localPosition = new Vector3(0, 0, 0);
        obj.transform.localScale = new Vector3(1, 1, 1);

        T pop = obj.GetComponent<T>();
        nowpop = pop;
        return pop;
    }

    private T build<T>() where T : BCLayer
    {
        return build<T>(typeof(T).Name);
    }

    /// <summary>
    /// Shows the popup at once as a layer of the scene it was built under.
    /// </summary>
    private void show(BCLayer pop)
    {
        pop.gameObject.SetActive(true);
        pop.transform.parent.GetComponent<BCScene>().AddLayer(pop);
    }

    /// <summary>
    /// Queues the popup to show after the layers already open on its scene.
    /// </summary>
    private void showWait(BCLayer pop)
    {
        pop.transform.parent.GetComponent<BCScene>().AddWaitLayer(pop);
    }

    #endregion

    #region Message PopUp

    public void OkPopUpOpen(string message, EventDelegate.Callback okDel)
    {
        OkPopUpManager pop = build<OkPopUpManager>();
        pop.messagePopUp(message, okDel);
        show(pop);
    }

    public void OkCancelPopOpen(string message, string caution, string okText, string cancelText, EventDelegate.Callback okDel, EventDelegate.Callback cancelDel = null, bool isGoldBar = false, bool isDontDestroy = false)
    {
        OkCancelPopUp pop = build<OkCancelPopUp>();
        pop.isDontDestroy = isDontDestroy;
        pop.setChoicePopUP(message, caution, okText, cancelText, okDel, cancelDel, isGoldBar);
        show(pop);
    }

    public void EndingCheckPopUpOpen(string message, string caution, string okText, string cancelText, EventDelegate.Callback okDel, EventDelegate.Callback cancelDel)
    {
        OkCancelPopOpen(message, caution, okText, cancelText, okDel, cancelDel);
    }

    public void WarningPopUpOpen(string tag, string message)
    {
        WarningPopUp pop = build<WarningPopUp>();
        pop.setWarningPopUp(tag, message);
        show(pop);
    }

    public void NoticePopUpOpen(string message)
    {
        NoticePopUp pop = build<NoticePopUp>();
        pop.setNoticePopUp(message);
        show(pop);
    }

    #endregion

    #region Reward PopUp

    /// <summary>
    /// isWait queues the popup behind the layers already open (attendance and competition
    /// rewards); otherwise it shows at once.
    /// </summary>
    public void RewardGoldPopUpOpen(string tag, string message, int reward, EventDelegate.Callback onClose = null, bool isWait = false)
    {
        RewardGoldPopUp pop = build<RewardGoldPopUp>();
        pop.setRewardGoldPopUp(tag, message, reward, onClose);
        if (isWait)
        {
            showWait(pop);
        }
        else
        {
            show(pop);
        }
    }

    /// <summary>
    /// The coupon reward shows its gift icon only; no amount is given, so 0 is shown.
    /// </summary>
    public void RewardCouponPopUpOpen(string imgName, string tag, string message)
    {
        RewardCouponPopUp pop = build<RewardCouponPopUp>();
        pop.setRewardCouponPopUp(imgName, tag, message, 0);
        show(pop);
    }

    public void RewardLikePopUpOpen(int[] chIdx, int[] like, EventDelegate.Callback onClose = null)
    {
        RewardLikePopUp pop = build<RewardLikePopUp>();
        pop.setRewardLikePopUp(chIdx, like, onClose);
        show(pop);
    }

    #endregion

    #region Menu PopUp

    /// <summary>
    /// Opens on the tab in GoldChargePopUp.page.
    /// </summary>
    public void ChargePopOpen()
    {
        show(build<GoldChargePopUp>());
    }

    public void CouponPopUpOpen(bool flag)
    {
        show(build<CouponPopUp>());
    }

    public void InsertNamePopUpOpen()
    {
        show(build<InsertNamePopUp>());
    }

    public void SpecialEventPopUpOpen()
    {
        show(build<SpecialEventPopUp>());
    }

    public void HisRoomPopUpOpen()
    {
        show(build<HisRoomPopUp>());
    }

    public void LikeCheckPopUpOpen()
    {
        show(build<LikeCheckPopUp>());
    }

    /// <summary>
    /// The all-set package (item 101016).
    /// </summary>
    public void PackagePopUpOpen()
    {
        PackagePopUp pop = build<PackagePopUp>();
        pop.packageID = "pkg_1";
        pop.IAP_sku_Android = "ilzzinglobal_package_9999";
        show(pop);
    }

    /// <summary>
    /// The gold package (item 500001).
    /// </summary>
    public void PackagePopUpOpen2()
    {
        PackagePopUp pop = build<PackagePopUp>();
        pop.packageID = "pkg_2";
        pop.IAP_sku_Android = "ilzzin_goldpackage";
        show(pop);
    }

    #endregion

    #region Story PopUp

    public void MinicutPopUpOpen(string imageName, EventDelegate.Callback onEnd)
    {
        MinicutPopUp pop = build<MinicutPopUp>();
        pop.setMinicutPopUp(imageName, onEnd);
        show(pop);
    }

    public void DateMinicutPopUpOpen(string imageName, EventDelegate.Callback onEnd)
    {
        MinicutPopUp pop = build<MinicutPopUp>("DateMinicutPopUp");
        pop.setMinicutPopUp(imageName, onEnd);
        show(pop);
    }

    public void InsertImagePopUpOpen(string imageName, EventDelegate.Callback onEnd)
    {
        MinicutPopUp pop = build<MinicutPopUp>("InsertImagePopUp");
        pop.setMinicutPopUp(imageName, onEnd);
        show(pop);
    }

    public void DateMinicutBtnPopUpOpen(string resName)
    {
        DateMinicutBtnPopUp pop = build<DateMinicutBtnPopUp>();
        pop.setIllustBtnPopUpPopUp(resName);
        show(pop);
    }

    public void IllustBtnPopUpOpen(string resName, EventDelegate.Callback onClose = null)
    {
        IllustBtnPopUp pop = build<IllustBtnPopUp>();
        pop.setIllustBtnPopUpPopUp(resName, onClose);
        show(pop);
    }

    /// <summary>
    /// Queued behind the layers already open (an ending's gift and illustration); otherwise it shows at once.
    /// </summary>
    public void SpinOffPopUpOpen(int boyIdx, EventDelegate.Callback onOk = null, EventDelegate.Callback onClose = null)
    {
        SpinOffPopUp pop = build<SpinOffPopUp>();
        pop.setSpinOffPopUp(boyIdx, onOk, onClose);
        showWait(pop);
    }

    public void DatePopUpOpen(int boyIdx)
    {
        DatePopUp pop = build<DatePopUp>();
        pop.setDatePopUp(boyIdx);
        show(pop);
    }

    /// <summary>
    /// The caller records the gift itself when the illustration closes, so OK only closes.
    /// </summary>
    public void ProposePopUpOpen(int boyIdx)
    {
        ProposePopUp pop = build<ProposePopUp>();
        pop.setProposePopUp(boyIdx, null);
        show(pop);
    }

    public void RivalCheckPopUpOpen(int compNum, EventDelegate.Callback onOk)
    {
        RivalCheckPopUp pop = build<RivalCheckPopUp>();
        pop.setRivalCheckPopUp(compNum, onOk);
        show(pop);
    }

    public void AnswerBuyPopUpOpen(int chIdx, EventDelegate.Callback onBuy)
    {
        AnswerBuyPopUp pop = build<AnswerBuyPopUp>();
        pop.setAnswerBuyPopUp(chIdx, onBuy);
        show(pop);
    }

    public void EndingSelectPopUpOpen(string message, int idx, EventDelegate.Callback del)
    {
        EndingSelectPopUp pop = build<EndingSelectPopUp>();
        pop.setEndingSelectPopUp(message, idx, del);
        show(pop);
    }

    #endregion

    #region Shop PopUp

    /// <summary>
    /// Built but not shown: the caller takes it from nowpop and queues or destroys it.
    /// </summary>
    public void LookChangeSharePopUpOpen(string itemID, int leftIdx = -1, int rightIdx = -1, Transform leftCharacter = null)
    {
        LookChangeSharePopUp pop = build<LookChangeSharePopUp>();
        pop.setLookChangeSharePopUp(itemID, leftIdx, rightIdx, leftCharacter);
    }

    public void LookChangeSharePopUpOpen(ItemMetaData itemInfo)
    {
        LookChangeSharePopUp pop = build<LookChangeSharePopUp>();
        pop.setLookChangeSharePopUp(itemInfo);
    }

    public void ItemBuyPopUpOpen(EquipItemManager item, EventDelegate.Callback ok, EventDelegate.Callback cancel, float itemYPosPix = 0)
    {
        ItemBuyPopUp pop = build<ItemBuyPopUp>();
        pop.setItemBuyPopUp(item, ok, cancel, itemYPosPix);
        show(pop);
    }

    public void ItemBuyPopUpOpen(ItemMetaData itemMeta, int customBgW, int customBgH, EventDelegate.Callback ok, EventDelegate.Callback cancel)
    {
        ItemBuyPopUp pop = build<ItemBuyPopUp>();
        pop.setItemBuyPopUp(itemMeta, customBgW, customBgH, ok, cancel);
        show(pop);
    }

    #endregion
}
