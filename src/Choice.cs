/*
 * Shows a choice panel with two or three options and forwards the picked index to whoever set del.
 * setChoice3 resets every button, fills the three labels and stores the answer and target indexes.
 * It then checks whether the shop item for that target is already bought; if so, the answer is
 * highlighted at once and the buy button is hidden. setChoice2 hides the third button, shows the
 * gold cost only for a positive cost and highlights the first option. CloseChoice drops the
 * delegate and fires the close trigger.
 */
using UnityEngine;


public class Choice : MonoBehaviour
{
    public enum TYPE
    {
        normal,
        date
    }

    public UILabel ChoiceLabel_1;
    public UILabel ChoiceLabel_2;
    public UILabel ChoiceLabel_3;
    public GameObject[] ChoiceBtn;
	public GameObject[] marks;
    public GameObject GoldCost;
	public GameObject AnswerBtn;
    public UILabel Cost;
    /// <summary>
    /// Index into ShopManager.AnswerItemID, and the value handed to the answer purchase popup.
    /// </summary>
    private int targetIdx;
    /// <summary>
    /// Index of the correct option, used on both ChoiceBtn and marks, so it must be valid in both
    /// arrays.
    /// </summary>
    private int Answer;

    public delegate void ChoiceDel(int num);
    public Animator anim;

    public ChoiceDel del = null;

    /// <summary>
    /// Returns every option to the plain sprite and hides its mark; marks must be at least as long
    /// as ChoiceBtn.
    /// </summary>
    private void resetBtns()
    {
        for (int i = 0; i < ChoiceBtn.Length; ++i)
        {
            UISprite spr = ChoiceBtn[i].GetComponent<UISprite>();
            spr.spriteName = "btn_p2_1_1";
            UIButton btn = ChoiceBtn[i].GetComponent<UIButton>();
            btn.normalSprite = "btn_p2_1_1";
			marks[i].SetActive(false);
        }
		AnswerBtn.SetActive (true);
    }

    /// <summary>
    /// Fills the labels only; it sets the first button's spriteName but not its UIButton
    /// normalSprite.
    /// </summary>
    private void setChoice3(string ex1, string ex2, string ex3)
    {
        ChoiceLabel_1.text = ex1;
        ChoiceLabel_2.text = ex2;
        ChoiceLabel_3.text = ex3;
        ChoiceBtn[2].SetActive(true);
        GoldCost.SetActive(false);
        UISprite spr = ChoiceBtn[0].GetComponent<UISprite>();
        spr.spriteName = "btn_p2_1_1";
        gameObject.SetActive(true);
    }

    public void setChoice3(string ex1, string ex2, string ex3, int answer, int targetChIdx)
    {
		// The reset must come first, or a highlight and mark left over from the previous question
		// would stay visible.
		resetBtns ();
        setChoice3(ex1, ex2, ex3);
		targetIdx = targetChIdx;
        Answer = answer;

        //실질적 셋팅
		var answerItemIDs = Singleton<ShopManager>.Instance.AnswerItemID;
		// If the answer item for this target is already in the buy list, the answer is revealed
		// without the purchase popup.
		if (Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(answerItemIDs[targetChIdx]))
		{
			AnswerBtn.SetActive (false);
            markAnswer();
        }
    }

    private void markAnswer()
    {

        // Both the sprite and the button's normalSprite are set, so that the highlight is also the
        // sprite the button uses as its normal state.
        UISprite spr = ChoiceBtn[Answer].GetComponent<UISprite>();
        spr.spriteName = "btn_p2_1_2";
        UIButton btn = ChoiceBtn[Answer].GetComponent<UIButton>();
        btn.normalSprite = "btn_p2_1_2";
        marks[Answer].SetActive(true);
        AnswerBtn.SetActive(false);
    }
    public void setChoice2(string ex1, string ex2, int cost)
    {
		resetBtns ();
        ChoiceLabel_1.text = ex1;
        ChoiceLabel_2.text = ex2;
        ChoiceBtn[2].SetActive(false);
        // A cost of zero or less hides the gold cost display entirely.
        if(cost > 0)
        {
            Cost.text = cost.ToString();
            GoldCost.SetActive(true);
        }
        else
        {
            GoldCost.SetActive(false);
        }
		// In two-option mode the first option always gets the highlighted sprite, and the answer
		// button stays hidden.
		UISprite spr = ChoiceBtn[0].GetComponent<UISprite>();
		spr.spriteName = "btn_p2_1_2";
		UIButton btn = ChoiceBtn[0].GetComponent<UIButton>();
		btn.normalSprite = "btn_p2_1_2";
		AnswerBtn.SetActive(false);
        gameObject.SetActive(true);
    }

    public void choiceClicked(int num)
    {
        // The sound plays even when no delegate is set.
        if (del != null)
        {
            del(num);
        }
		AudioController.Play ("e_button");
    }

	public void AnswerBtnClicked()
	{
		// markAnswer runs only when the popup invokes the callback, and it uses Answer from the
		// last setChoice3 call.
		Singleton<MasterPopUpManager>.Instance.AnswerBuyPopUpOpen(targetIdx, ()=> {markAnswer();});
		AudioController.Play("e_button");
	}

    public void CloseChoice()
    {
        // Clearing del first means clicks made while the close animation plays are no longer
        // forwarded.
        del = null;
        anim.SetTrigger("Choice");
    }
}
