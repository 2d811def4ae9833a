/*
 * Shows a purchase pop-up for one character's answer item and charges gold for it.
 * setAnswerBuyPopUp must run first: it loads the character sprite, the translated message, the
 * item ID and the price, and stores the callback that buyBtnClick later uses. A purchase goes
 * through GoldManager.loseGold, and the work after payment runs inside its callback. Closing
 * happens in two stages: EndLayer only starts the "Close" animation, and OnCloseAniEnd then tears
 * the layer down.
 */
using UnityEngine;
using BundleManager;

public class AnswerBuyPopUp : BCLayer
{
    public UI2DSprite[] character;
    public UILabel ment;
    public UILabel price;
    /// <summary>
    /// Price parsed in setAnswerBuyPopUp; buyBtnClick reads it, so the setup call must come first.
    /// </summary>
    int cost;
    private string itemID = string.Empty;

    private string[] boyMent = new string[] {
        "ANSWER-SHEET_MENT_1", "ANSWER-SHEET_MENT_2", "ANSWER-SHEET_MENT_3", "ANSWER-SHEET_MENT_4", "ANSWER-SHEET_MENT_5"
    };
    EventDelegate.Callback onBuy;

    public void setAnswerBuyPopUp(int chIdx, EventDelegate.Callback onbuy)
    {
        setCharacter(chIdx);

        // boyMent has five entries, so chIdx must be 2 to 6; chIdx 2 gives "ANSWER-SHEET_MENT_1".
        string mentText = TransLanguageManager.Instance.getTranslateText(boyMent[chIdx - 2]);
        ment.text = mentText;

        // AnswerItemID is indexed by chIdx itself, not by chIdx - 2 as the message is.
        itemID = Singleton<ShopManager>.Instance.AnswerItemID[chIdx];
        // int.Parse throws on a price string that is not numeric.
        cost = int.Parse(Singleton<ShopManager>.Instance.getShopItemData[itemID].price);

        price.text = cost.ToString();

        onBuy = onbuy;
    }

    void setCharacter(int chIdx)
    {
        AssetBundle asset = BundleLogic.getAssetBundle(BundleName.character);
        for (int i = 0; i < character.Length; i++)
        {
            // Sprite names use chIdx - 1, so chIdx 2 loads "b_p16_1.png" into every slot.
            character[i].sprite2D = asset.LoadAsset<Sprite>("b_p16_" + (chIdx - 1) + ".png");
            character[i].MakePixelPerfect();
        }

        // Set after the loop, so only the first sprite is enlarged, and only after it has been
        // made pixel perfect.
        character[0].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
    }

    public void buyBtnClick()
    {
        GoldManager.loseGold(cost, () =>
            {
                // Runs only from loseGold's callback, so the item is recorded and onBuy fires only
                // when that callback is invoked.
                Singleton<DataTable>.Instance.ItemBuyList.addItem(itemID);

                AnalyzeTable analyzeTable = new AnalyzeTable();
                AnalyzeTable.AnalyzeItem item = analyzeTable.getItem("ITEM_" + itemID);

                if (item != null)
                {
                    Day7OfferwallAds.Instance.SendRetention(item.ItemName);
                }

                if (onBuy != null)
                {
                    onBuy();
                }

                EndLayer();
            });

        // Plays right after loseGold returns, whether or not the payment callback has run.
        AudioController.Play("e_button");
    }

    public void cancelBtnClick()
    {
        EndLayer();
    }

    void close()
    {
        // Calls the base EndLayer so the overridden one, which would replay the close animation,
        // is skipped.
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
        // Reached from the close animation; this finishes the teardown that EndLayer started.
        close();
    }
}
