/*
 * Keeps the gold balance in the DataTable singleton and tells UI listeners when it changes. The
 * static gainGold and loseGold write the new balance at once, then use the single GoldManager
 * instance to run goldUIset at the end of the frame with the balance computed at call time. While
 * enabled, the component also listens for offerwall rewards and in-app purchase successes. It
 * turns those into gold gains, item grants and notice popups.
 */
using UnityEngine;
using System.Collections;
public class GoldManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; static calls that reach StartCoroutine need a GoldManager that has
    /// already woken and whose object is active.
    /// </summary>
    static GoldManager instance;
    public static event System.Action<int> goldUIset;
    public static void gainGold(int gold, bool isSound = true)
    {
        int _gold = Singleton<DataTable>.Instance.Gold;
        _gold += gold;
        Singleton<DataTable>.Instance.Gold = _gold;

        if (goldUIset != null)
        {
            // The listener call is deferred, but the value is captured now: with a balance of
            // 1000, gainGold(250) stores 1250 at once, and listeners receive 1250 at the end of
            // the frame.
            instance.StartCoroutine(instance.lateExecute(delegate()
            {
                goldUIset(_gold);
            }));
        }
        if (isSound)
            AudioController.Play("e_gold");
    }

    /// <summary>
    /// gold is the price to spend; a shortage opens a recharge prompt instead.
    /// </summary>
    public static void loseGold(int gold, EventDelegate.Callback callback)
    {
        int _gold = Singleton<DataTable>.Instance.Gold;
        // With a balance of 300 and a price of 500, the recharge prompt opens and nothing is
        // deducted or called back.
        if (gold > _gold)
        {
            Singleton<MasterPopUpManager>.Instance.OkCancelPopOpen(
                TransLanguageManager.Instance.getTranslateText("RECHARGE_GOLD"), 
                string.Empty, 
                TransLanguageManager.Instance.getTranslateText("COMMON_OK_2"),
                TransLanguageManager.Instance.getTranslateText("COMMON_CANCEL_2"),
                Singleton<MasterPopUpManager>.Instance.ChargePopOpen,
                null);
            return;
        }

        // The callback runs before the deduction, so while it runs DataTable still holds the old
        // balance.
        if(callback != null)
            callback();

        _gold -= gold;

        // Balance is clamped at zero.
        if (_gold < 0)
            _gold = 0;
        Singleton<DataTable>.Instance.Gold = _gold;

        if (goldUIset != null)
        {
            instance.StartCoroutine(instance.lateExecute(delegate()
            {
                goldUIset(_gold);
            }));
        }
    }
    IEnumerator lateExecute(UnityEngine.Events.UnityAction Routine)
    {
        // WaitForEndOfFrame lets everything else in the current frame finish before the routine
        // runs.
        yield return new WaitForEndOfFrame();
        if (Routine != null)
            Routine();
    }

    //무료충전 버튼을 누르면 호출됨
    public void FreeCharge1()
    {
        Day7OfferwallAds.Instance.ShowOfferwallAdpopcorn();
    }

    public void FreeCharge2()
    {
        Day7OfferwallAds.Instance.ShowOfferwallTapjoy();
    }

    public void FreeCharge3()
    {
    }

    public void FreeCharge4()
    {
        Day7OfferwallAds.Instance.ShowOfferwall4();
    }

    /// <summary>
    /// Subscriptions live only while the component is enabled; OnDisable removes the same handlers
    /// so a disabled manager is not called.
    /// </summary>
    void OnEnable()
    {
        //무료충전이 완료되면 오퍼윌 클래스에서 호출을 해줄 이벤트를 구독함
        Day7OfferwallAds.Event_OfferwallSuccess += OfferwallSuccess;
        //구글 결제가 완료되면 인앱매니저 클래스에서 실행하도록 이벤트 등록
        Day7InappManager.PurchaseSucceedEvent += OnPurchaseSucceed;
    }

    void OnDisable()
    {
        Day7OfferwallAds.Event_OfferwallSuccess -= OfferwallSuccess;
        Day7InappManager.PurchaseSucceedEvent -= OnPurchaseSucceed;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        //Inapp Billing 초기화
        Singleton<Day7InappManager>.Instance.Init();
    }
    
    void OfferwallSuccess(int point)
    {
        // Offerwall reward points go through gainGold, so the coin sound and the UI update happen
        // as for any other gain.
        gainGold(point);
        Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen(string.Format("+{0} {1}", point, TransLanguageManager.Instance.getTranslateText("GOLD")));
    }

    void OnPurchaseSucceed(Day7InappManager.Product product)
    {
        // Every purchase first credits product_give_cash; the package branches below only add
        // items on top of it.
        gainGold(product.product_give_cash);

        string ID;
        if (product.product_id == "ilzzin_goldpackage")
        {
            //골드 패키지
            ID = "500001";
            Singleton<ShopManager>.Instance.BuyComplete(ID);
            if (BCSceneManager.Instance.CurrentScene().name == SceneList.MyRoom.ToString() &&
                BCSceneManager.Instance.CurrentScene().scene != null)
            {
                BCSceneManager.Instance.CurrentScene().scene.SendMessage("packageBtnCheck");
            }
        }

        // This package grants ten shop items, then buys one more item and equips it in its
        // callback. In MyRoom, the pending static package popup is taken out of MyRoomManager and
        // queued as a wait layer on the current scene.
        if (product.product_id == "ilzzinglobal_package_9999")
        {
            //올 세트 패키지
            string[] shopID = new[]{"302001", "303001", "304001", "305001", "306001", "402001", "403001", "404001", "405001", "406001"};
            for (int i = 0; i < shopID.Length; i++)
            {
                Singleton<ShopManager>.Instance.BuyComplete(shopID[i]);
            }

            ID = "101016";
            Singleton<ShopManager>.Instance.BuyItem(ID, delegate()
            {
                //바지는 강제로 입힌다.
                Singleton<ShopManager>.Instance.EquipItem(0, ID, null);
            });
            if (BCSceneManager.Instance.CurrentScene().name == SceneList.MyRoom.ToString() &&
                BCSceneManager.Instance.CurrentScene().scene != null)
            {
                BCSceneManager.Instance.CurrentScene().scene.SendMessage("packageBtnCheck");
                BCLayer packagePopUp =  MyRoomManager.packagePopUp;
                MyRoomManager.packagePopUp = null;
                BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(packagePopUp);
            }

            // Charisma is read from the shop data for the item bought above, and the gold notice
            // below also opens, so this package shows two notices.
            Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen(TransLanguageManager.Instance.getTranslateText("FULL_ATTRACTION") + " +" + 
                                                                    Singleton<ShopManager>.Instance.getShopItemData[ID].charisma);
        }

        Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen(string.Format("+{0} {1}", product.product_give_cash, TransLanguageManager.Instance.getTranslateText("GOLD")));

        AnalyzeTable aTable = new AnalyzeTable();
        // Only product ids that have an "IAP_" entry in AnalyzeTable are reported to the offerwall
        // side; others are skipped.
        AnalyzeTable.AnalyzeItem item = aTable.getItem("IAP_" + product.product_id);
        if(item != null)
        {
            //구매 항목을 오퍼월측으로 전송
            Day7OfferwallAds.Instance.SendBuy(item.ItemName);
        }        
    }
    
}
