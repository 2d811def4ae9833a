/*
 * Runs coupon entry in a pop-up layer. The typed code is normalized and sent to the singleton
 * CouponManager. The result comes back through the manager's OnReward and OnFailed events, which
 * the layer subscribes to only while enabled. A reward list grants gold, items or pop-ups for each
 * reward kind and then closes the layer; a failure shows a translated warning and also closes it.
 * Closing takes two steps: EndLayer only starts the Close animation and sound, and the layer is
 * ended and destroyed when OnCloseAniEnd runs Close.
 */
using UnityEngine;
using System;
using System.Text;

public class CouponPopUp : BCLayer
{
    /// <summary>
    /// Final teardown, reached only through OnCloseAniEnd once the Close animation started by
    /// EndLayer has run. base.EndLayer runs before the GameObject is destroyed.
    /// </summary>
    private void Close()
    {
        base.EndLayer();
        Destroy(gameObject);
    }
    #region CouponDelegate
    /// <summary>
    /// Subscribing in OnEnable ties the handlers to the active state, so a disabled pop-up receives
    /// no coupon results.
    /// </summary>
    private void OnEnable()
    {
        SA.Common.Pattern.Singleton<CouponManager>.Instance.OnReward += getReward;
        SA.Common.Pattern.Singleton<CouponManager>.Instance.OnFailed += Onfailed;
    }

    private void OnDisable()
    {
        // Unsubscribing is skipped when the manager instance is null, which avoids dereferencing a
        // missing manager while disabling.
        if (SA.Common.Pattern.Singleton<CouponManager>.Instance != null)
        {
            SA.Common.Pattern.Singleton<CouponManager>.Instance.OnReward -= getReward;
            SA.Common.Pattern.Singleton<CouponManager>.Instance.OnFailed -= Onfailed;
        }
    }
    #endregion

    #region Layer
    public override void StartLayer()
    {
        base.StartLayer();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Only starts the closing animation and button sound; the layer stays alive until
    /// OnCloseAniEnd calls Close.
    /// </summary>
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

    /// <summary>
    /// Sends the code only when the device reports some network reachability. The result is not
    /// returned here: it arrives through the OnReward or OnFailed subscriptions, and the pop-up
    /// stays open until one of them closes it. With no network, a warning is shown and nothing is
    /// sent.
    /// </summary>
    public void okBtnClicked(string input)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            SA.Common.Pattern.Singleton<CouponManager>.Instance.CouponCheck(CodeCheck(input));
        }
        else
        {
            Singleton<MasterPopUpManager>.Instance.WarningPopUpOpen(TransLanguageManager.Instance.getTranslateText("COUPON_INPUT"), TransLanguageManager.Instance.getTranslateText("NETWORK_ERROR_2"));
        }

        AudioController.Play("e_button");
        Debug.Log("input: " + input);
    }

    /// <summary>
    /// Normalizes a code into three dash-separated groups of four. All dashes are removed, and if
    /// exactly 12 characters remain they are regrouped. Example: "abcd-efghijkl" strips to
    /// "abcdefghijkl" and returns "abcd-efgh-ijkl". Any other length returns the input unchanged
    /// with its dashes, so "ab-cd" stays "ab-cd". A null code throws on Contains.
    /// </summary>
    public string CodeCheck(string code)
    {
        string strippedCode = string.Empty;

        if (code.Contains("-"))
        {
            // Splitting on '-' and joining the parts drops every dash, including leading, trailing
            // or doubled ones, because those only produce empty parts.
            string[] parts = code.Split('-');
            StringBuilder userCode = new StringBuilder(string.Empty);

            for (int i = 0; i < parts.Length; i++)
            {
                userCode.Append(parts[i]);
            }

            strippedCode = userCode.ToString();
        }
        else
        {
            strippedCode = code;
        }

        if (strippedCode.Length == 12)
        {
            string[] groups = {
            strippedCode.Substring(0, 4), //1~4
            strippedCode.Substring(4, 4), //5~8
            strippedCode.Substring(8, 4)  //9~12
        };

            StringBuilder userCode = new StringBuilder(string.Empty);
            for (int i = 0; i < groups.Length; i++)
            {
                userCode.Append(groups[i]);

                // Dashes go only between groups, so the result is always 14 characters with no
                // trailing dash.
                if (i < groups.Length - 1)
                {
                    userCode.Append('-');
                }
            }

            return userCode.ToString();
        }

        return code;
    }
    /// <summary>
    /// Applies each reward in array order and then starts closing; an empty array just closes the
    /// pop-up.
    /// </summary>
    private void getReward(CouponServerData.Reward[] rewards)
    {
        for (int i = 0; i < rewards.Length; i++)
        {
            getReward(rewards[i]);
        }

        EndLayer();
    }
    /// <summary>
    /// Dispatches on the server's compIdx, and each case grants its own gold or items and opens its
    /// own result pop-up. An unknown compIdx falls to default, which grants and shows nothing.
    /// </summary>
    private void getReward(CouponServerData.Reward reward)
    {
        int compIdx = reward.compIdx;
        string itemID = string.Empty;
        int gold = 0;
        string storeID = string.Empty;

        switch (compIdx)
        {
            case 0: //예약배포 쿠폰
                itemID = "101002";
                // The fixed 600 gold is paid whether or not the item is already owned.
                gold = 600;

                GoldManager.gainGold(gold);
                // The ownership check keeps the item from being granted twice. The purchase log is
                // sent only when the analytics table has an entry for "ITEM_" plus the ID.
                if (!Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(itemID))
                {
                    Singleton<ShopManager>.Instance.BuyComplete(itemID);

                    //PurchaseLogs
                    AnalyzeTable analyzeTable = new AnalyzeTable();
                    // itemid 101002
                    var analyzeItem = analyzeTable.getItem("ITEM_" + itemID);
                    if (analyzeItem != null)
                    {
                        Day7OfferwallAds.Instance.SendRetention(analyzeItem.ItemName);
                    }
                }
                else
                {
                    // An already-owned item is paid out as gold equal to its shop price. That
                    // price is stored as a string, so int.Parse throws if it is not a plain
                    // integer, which stops the reward loop before EndLayer.
                    GoldManager.gainGold(int.Parse(Singleton<ShopManager>.Instance.getShopItemData[itemID].price));
                }
                Singleton<MasterPopUpManager>.Instance.RewardCouponPopUpOpen("image_gift", TransLanguageManager.Instance.getTranslateText("RESERVATION_GIFT"), TransLanguageManager.Instance.getTranslateText("COMMON_CELEBRATE"));
                break;
            case 1: //개발자 쿠폰
                // The gold amount comes from the reward's compCnt rather than a fixed value.
                gold = reward.compCnt;
                GoldManager.gainGold(gold);
                Singleton<MasterPopUpManager>.Instance.RewardGoldPopUpOpen(TransLanguageManager.Instance.getTranslateText("EVENT_REWARD"), TransLanguageManager.Instance.getTranslateText("COMMON_CELEBRATE"), gold);
                break;
            case 2: //불주먹 쿠폰
                itemID = "101003";

                // This case gives no base gold. The player gets either the item or, if it is
                // already owned, its shop price in gold, and each path opens a matching pop-up.
                if (!Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(itemID))
                {
                    Singleton<ShopManager>.Instance.BuyComplete(itemID);

                    //PurchaseLogs
                    AnalyzeTable analyzeTable = new AnalyzeTable();
                    var analyzeItem = analyzeTable.getItem("ITEM_" + itemID);
                    if (analyzeItem != null)
                    {
                        Day7OfferwallAds.Instance.SendRetention(analyzeItem.ItemName);
                    }

                    Singleton<MasterPopUpManager>.Instance.RewardCouponPopUpOpen("image_gift2", TransLanguageManager.Instance.getTranslateText("EVENT_REWARD"), TransLanguageManager.Instance.getTranslateText("COMMON_CELEBRATE"));
                }
                else
                {
                    GoldManager.gainGold(int.Parse(Singleton<ShopManager>.Instance.getShopItemData[itemID].price));
                    Singleton<MasterPopUpManager>.Instance.RewardGoldPopUpOpen(TransLanguageManager.Instance.getTranslateText("EVENT_REWARD"), TransLanguageManager.Instance.getTranslateText("COMMON_CELEBRATE"), int.Parse(Singleton<ShopManager>.Instance.getShopItemData[itemID].price));
                }

                break;
            case 3: //봄의추억 쿠폰
                storeID = "ilzzinglobal_package_9999";
                itemID = "101016";
                // The gold amount mirrors product_give_cash of the in-app product looked up by
                // storeID.
                gold = Singleton<Day7InappManager>.Instance.getProduct(storeID).product_give_cash;

                GoldManager.gainGold(gold);

                string[] bonusItemIDs = { "302001", "303001", "304001", "305001", "306001", "402001", "403001", "404001", "405001", "406001" };
                // All ten bonus items go through BuyComplete without an ownership check.
                for (int i = 0; i < bonusItemIDs.Length; i++)
                {
                    Singleton<ShopManager>.Instance.BuyComplete(bonusItemIDs[i]);
                }

                // The equip call runs in BuyItem's callback, not directly after BuyItem returns.
                Singleton<ShopManager>.Instance.BuyItem(itemID, () =>
                {
                    Singleton<ShopManager>.Instance.EquipItem(0, itemID, null, true);
                });

                // Two notices open in sequence: first the item's charisma bonus, then the gold
                // amount.
                Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen(TransLanguageManager.Instance.getTranslateText("FULL_ATTRACTION") + " +" + Singleton<ShopManager>.Instance.getShopItemData[itemID].charisma);//코디아이템
                Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen(String.Format("+{0} {1}", gold, TransLanguageManager.Instance.getTranslateText("GOLD")));//골드
                break;
            case 4: //고탈출 + 골드 쿠폰
                storeID = "ilzzin_goldpackage";
                itemID = "500001";
                gold = Singleton<Day7InappManager>.Instance.getProduct(storeID).product_give_cash;

                GoldManager.gainGold(gold);
                Singleton<ShopManager>.Instance.BuyComplete(itemID);

                Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen(String.Format("+{0} {1}", gold, TransLanguageManager.Instance.getTranslateText("GOLD")));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Maps a failure code to a warning. Each of the seven listed codes is used as its own
    /// translation key. Any other code shows the generic network error text with the code appended
    /// in parentheses, so code "X" ends in "(X)". The pop-up closes after every failure.
    /// </summary>
    private void Onfailed(string code, string des)
    {
        switch (code)
        {
            case "CUBU":
                Singleton<MasterPopUpManager>.Instance.WarningPopUpOpen(TransLanguageManager.Instance.getTranslateText("COUPON_INPUT"), TransLanguageManager.Instance.getTranslateText(code));
                break;
            case "CUA":
                Singleton<MasterPopUpManager>.Instance.WarningPopUpOpen(TransLanguageManager.Instance.getTranslateText("COUPON_INPUT"), TransLanguageManager.Instance.getTranslateText(code));
                break;
            case "CEA":
                Singleton<MasterPopUpManager>.Instance.WarningPopUpOpen(TransLanguageManager.Instance.getTranslateText("COUPON_INPUT"), TransLanguageManager.Instance.getTranslateText(code));
                break;
            case "IC":
                Singleton<MasterPopUpManager>.Instance.WarningPopUpOpen(TransLanguageManager.Instance.getTranslateText("COUPON_INPUT"), TransLanguageManager.Instance.getTranslateText(code));
                break;
            case "NEU":
                Singleton<MasterPopUpManager>.Instance.WarningPopUpOpen(TransLanguageManager.Instance.getTranslateText("COUPON_INPUT"), TransLanguageManager.Instance.getTranslateText(code));
                break;
            case "AC":
                Singleton<MasterPopUpManager>.Instance.WarningPopUpOpen(TransLanguageManager.Instance.getTranslateText("COUPON_INPUT"), TransLanguageManager.Instance.getTranslateText(code));
                break;
            case "N":
                Singleton<MasterPopUpManager>.Instance.WarningPopUpOpen(TransLanguageManager.Instance.getTranslateText("COUPON_INPUT"), TransLanguageManager.Instance.getTranslateText(code));
                break;
            default:
                Singleton<MasterPopUpManager>.Instance.WarningPopUpOpen(TransLanguageManager.Instance.getTranslateText("COUPON_INPUT"), TransLanguageManager.Instance.getTranslateText("NETWORK_ERROR_1") + "(" + code + ")");
                break;
        }

        EndLayer();
    }
}
