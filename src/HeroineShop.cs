/*
 * Drives one heroine outfit shop page, which shows a set of part items plus a bundle entry for the
 * whole set, and keeps each entry's buy and equip state in step with the player's owned and
 * equipped data. setNormalShopPage fills the page from ShopManager data and wires each entry's
 * buttons to the part and set handlers here. Buying and equipping go through ShopManager, whose
 * callbacks update the entry's state and call setItemCheck to recompute the bundle's state. The
 * shared isParticle flag lets a batch equip play the room's look-change particle at most once.
 */
using UnityEngine;

public class HeroineShop : BCLayer
{
    public MyRoomManager myroom;
    public UILabel tagLabel;
    public EquipItemManager setItem;
    public UILabel origPrice;
    public EquipItemManager[] partItems;
    public GameObject     [] otherShops;

    public Animator anim;
    public UILabel detail;

    private ShopManager.HeroineSet setInfo;
    private string[] partItemID;

    /// <summary>
    /// Index of the page currently shown; -1 means none, so the next setNormalShopPage call always
    /// rebuilds.
    /// </summary>
    int SetIndex = -1;
    /// <summary>
    /// When true, each equip plays the room particle; batch operations clear it around inner calls
    /// and restore it afterwards.
    /// </summary>
    bool isParticle = true;

    public void setNormalShopPage(int PageIdx)
    {
        // Rebuilding is skipped when the same page is requested again; only the button sound plays
        // in that case.
        if (SetIndex != PageIdx)
        {
            SetIndex = PageIdx;

            setInfo = Singleton<ShopManager>.Instance.NormalSetInfo[PageIdx];
            partItemID = setInfo.getIdArray();

            int setOrigin_Price = 0;
            int totalCharisma = 0;

            // partItemID[i] is paired with partItems[i], so the set's ID array must hold at least
            // as many entries as there are part slots.
            for (int i = 0; i < partItems.Length; ++i)
            {
                ItemMetaData storeData = Singleton<ShopManager>.Instance.getShopItemData[partItemID[i]];
                partItems[i].SetItem(TransLanguageManager.Instance.getTranslateText("ATTRACTION_VALUE") + storeData.charisma, int.Parse(storeData.price), storeData.iconImg, storeData.ID, i);
                // The shown original price is the sum of part prices, e.g. parts costing 100, 200
                // and 300 display 600 next to the set's own price.
                setOrigin_Price += int.Parse(storeData.price);
                totalCharisma += storeData.charisma;
                partItems[i].OnBuyBtnClick = partItemBuy;
                partItems[i].OnEquipBtnClick = partItemEquip;
                partItems[i].OnUnEquipBtnClick = partItemUnEquip;

                // Each part starts as Sale if not owned, otherwise Equip or UnEquipped depending
                // on whether character 0 wears it.
                if (Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(partItemID[i]))
                {
                    if (Singleton<DataTable>.Instance.CharEquipData.containsItem(0, partItemID[i]))
                    {
                        partItems[i].setItemState(EquipItemManager.ItemState.Equip);
                    }
                    else
                    {
                        partItems[i].setItemState(EquipItemManager.ItemState.UnEquipped);
                    }
                }
                else
                {
                    partItems[i].setItemState(EquipItemManager.ItemState.Sale);
                }
            }

            tagLabel.text = setInfo.name;
            detail.text = setInfo.detail;
            origPrice.text = setOrigin_Price.ToString();
            // The set icon name is 1-based, so page 0 uses "set_1"; the set entry has no item ID
            // of its own.
            setItem.SetItem(TransLanguageManager.Instance.getTranslateText("ATTRACTION_VALUE") + totalCharisma, int.Parse(setInfo.price), "set_" + (PageIdx + 1).ToString(), string.Empty, 0);
            setItem.OnBuyBtnClick = setItemBuy;
            setItem.OnEquipBtnClick = setItemEquip;
            setItem.OnUnEquipBtnClick = setItemUnEquip;

            setItemCheck();

            // Only one shop layer stays open: any other active shop is ended first.
            foreach (var shop in otherShops)
            {
                if(shop.activeSelf)
                {
                    shop.GetComponent<BCLayer>().EndLayer();
                }
            }

            // Removing before re-adding keeps this layer from being listed twice in the room's
            // layer list.
            if (myroom.ContainsLayer(this))
            {
                myroom.RemoveLayer(this);
            }

            myroom.AddWaitLayer(this);
        }

        AudioController.Play("e_button");
    }
    /// <summary>
    /// Derives the bundle entry's state from its parts: none owned is Sale, some owned is NotSale,
    /// all owned but not all worn is UnEquipped, and all worn is Equip. With three parts, two
    /// bought gives NotSale.
    /// </summary>
    void setItemCheck()
    {
        int buyCnt = 0;
        int equipedCnt = 0;

        for (int i = 0; i < partItems.Length; ++i)
        {
            if(Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(partItemID[i]))
            {
                buyCnt++;

                if(Singleton<DataTable>.Instance.CharEquipData.containsItem(0, partItemID[i]))
                {
                    equipedCnt++;
                }
            }
        }

        if(buyCnt < 1)
        {
            setItem.setItemState(EquipItemManager.ItemState.Sale);
        }
        else if(buyCnt < partItems.Length)
        {
            setItem.setItemState(EquipItemManager.ItemState.NotSale);
        }
        else if(equipedCnt < partItems.Length)
        {
            setItem.setItemState(EquipItemManager.ItemState.UnEquipped);
        }
        else
        {
            setItem.setItemState(EquipItemManager.ItemState.Equip);
        }
    }

    public void setItemBuy(int idx, string ID)
    {
        // The set's own catalog ID is chosen by SetIndex from this fixed list and used for the
        // share popup and the analytics lookup.
        string[] setIDs = new string[] { "111015", "111016", "111017" };

        ItemMetaData metaData = new ItemMetaData();
        metaData.ID = setIDs[SetIndex];
        metaData.name = setInfo.name;
        metaData.charisma = 0;

        // The charisma shown after purchase is the sum over all parts, matching totalCharisma on
        // the page.
        for (int i = 0; i < partItemID.Length; ++i)
        {
            metaData.charisma += Singleton<ShopManager>.Instance.getShopItemData[partItemID[i]].charisma;
        }

        // The share popup is opened first and captured from nowpop so that the buy popup's
        // callbacks can later queue or destroy it.
        Singleton<MasterPopUpManager>.Instance.LookChangeSharePopUpOpen(metaData);

        var sharePopUp = Singleton<MasterPopUpManager>.Instance.nowpop;

        Singleton<MasterPopUpManager>.Instance.ItemBuyPopUpOpen(setItem,

            () => {
                // Gold is spent once for the set price; each part is then recorded as bought
                // individually.
                GoldManager.loseGold(int.Parse(setInfo.price), () =>
                {
                    for (int i = 0; i < partItemID.Length; ++i)
                    {
                        Singleton<ShopManager>.Instance.BuyComplete(partItemID[i]);
                    }

                    // Particles are suppressed for the post-purchase auto-equip.
                    isParticle = false;
                    setItemEquip(idx, ID);
                    isParticle = true;

                    // On success the share popup is queued to show after the buy flow; on cancel
                    // it is destroyed instead.
                    myroom.AddWaitLayer(sharePopUp);

                    Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen(
                        TransLanguageManager.Instance.getTranslateText("FULL_ATTRACTION") +
                        " +" + metaData.charisma);

                    Day7OfferwallAds.Instance.SendRetention(setInfo.name);

                    AnalyzeTable analyzeTable = new AnalyzeTable();
                    // A second retention event is sent only when the analytics table has an entry
                    // for this set's ID.
                    var setData = analyzeTable.getItem("ITEM_" + metaData.ID);

                    if (setData != null)
                    {
                        Day7OfferwallAds.Instance.SendRetention(setData.ItemName);
                    }

                });
            }

            , () => {

                Destroy(sharePopUp.gameObject);

            }, -16f);

    }

    public void setItemEquip(int idx, string ID)
    {
        // The particle plays once here; the flag is cleared during the loop so partItemEquip does
        // not repeat it per part.
        if(isParticle)
        {
            myroom.LookChangeParticle();
        }

        isParticle = false;
        for (int i = 0; i < partItems.Length; ++i)
        {
            partItemEquip(i, partItems[i].ItemID);
        }
        isParticle = true;

        // The set state is forced to Equip immediately, while each part's callback also reruns
        // setItemCheck.
        setItem.setItemState(EquipItemManager.ItemState.Equip);
        AudioController.Play("e_button");
    }

    public void setItemUnEquip(int idx, string ID)
    {
        for (int i = 0; i < partItems.Length; ++i)
        {
            partItemUnEquip(i, partItems[i].ItemID);
        }

        setItem.setItemState(EquipItemManager.ItemState.UnEquipped);
        AudioController.Play("e_button");
    }

    public void partItemBuy(int idx, string ID)
    {
        Singleton<MasterPopUpManager>.Instance.LookChangeSharePopUpOpen(ID);

        var sharePopUp = Singleton<MasterPopUpManager>.Instance.nowpop;

        Singleton<MasterPopUpManager>.Instance.ItemBuyPopUpOpen(partItems[idx], 
        
            () => {
                // Purchase goes through ShopManager.BuyItem; on success the item is equipped
                // without a particle and the charisma notice shows.
                Singleton<ShopManager>.Instance.BuyItem(ID,
            () => {
                isParticle = false;
                partItemEquip(idx, ID);
                isParticle = true;

                myroom.AddWaitLayer(sharePopUp);

                Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen(
                    TransLanguageManager.Instance.getTranslateText("FULL_ATTRACTION") +
                    " +" + Singleton<ShopManager>.Instance.getShopItemData[ID].charisma);
            });
            
            }
            
            , () => {

                Destroy(sharePopUp.gameObject);

            });



        AudioController.Play("e_button");
    }

    public void partItemEquip(int idx, string ID)
    {
        // The callback updates this part's state and recomputes the bundle state; the particle
        // check runs right after the request, not inside the callback.
        Singleton<ShopManager>.Instance.EquipItem(0, ID,
            ()=> {
                partItems[idx].setItemState(EquipItemManager.ItemState.Equip);
                setItemCheck();
            }, true);
        if(isParticle)
        {
            myroom.LookChangeParticle();
        }
        AudioController.Play("e_button");
    }

    public void partItemUnEquip(int idx, string ID)
    {
        // Mirrors partItemEquip for character 0, but never plays the particle.
        Singleton<ShopManager>.Instance.UnEquipItem(0, ID,
            () => {
                partItems[idx].setItemState(EquipItemManager.ItemState.UnEquipped);
                setItemCheck();
            }, true);
        AudioController.Play("e_button");
    }

    public override void StartLayer()
    {
        base.StartLayer();
        gameObject.SetActive(true);
        anim.PlayInFixedTime("HeroineShop");
        AudioController.Play("e_button");
    }

    public override void EndLayer()
    {
        // Ends only when registered with the room; resetting SetIndex makes reopening the same
        // page rebuild it.
        if (myroom.ContainsLayer(this))
        {
            base.EndLayer();
            SetIndex = -1;
            anim.PlayInFixedTime("HeroineShopClose");
            AudioController.Play("e_button");
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
