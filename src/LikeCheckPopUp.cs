/*
 * Shows how far the player's like points have come toward each ending's required points, with a
 * bar, a percentage label and a tag for each one, and shows the current episode. InitPopUp fills
 * these on Start. EndLayer only plays the Close animation; the layer is ended and destroyed when
 * OnCloseAniEnd runs. The social UI is hidden while the popup is enabled and shown again when it
 * is disabled.
 */
using UnityEngine;

public class LikeCheckPopUp : BCLayer {

    public UI2DSprite[] tags;
    public UIProgressBar[] progress;
    public UILabel[] Percents;
    public UILabel EpisodeLabel;

    #region Click Envet Methods
    public void ChargeBtnClick() {
		Singleton<MasterPopUpManager>.Instance.ChargePopOpen();
		AudioController.Play("e_button");
	}
	public void BuyClothBtnClick() {
		EndLayer();
	}
	#endregion


	private void Close() {
		base.EndLayer();
		Destroy(gameObject);
	}
	public override void StartLayer() {
        base.StartLayer();
	}
	public override void EndLayer() {
		GetComponent<Animator>().Play("Close");
		AudioController.Play("e_button");
	}

	public void OnCloseAniEnd() {
		Close();
	}

    private void InitPopUp()
    {
        Singleton<MasterPopUpManager>.Instance.setTopUI(true, false, true, true);
        Singleton<MasterPopUpManager>.Instance.setTitleTxt(TransLanguageManager.Instance.getTranslateText("LIKE-VALUE_CHECK"));

        // The loop runs over Percents, so progress, tags, LikePoint and EndingConditionP must be
        // at least as long.
        for (int i = 0; i < Percents.Length; i++)
        {
            // Example: 30 points against a requirement of 40 gives 0.75, which shows as 75. A rate
            // above 1 fills the bar, and the label stops at 100.
            float rate = (float)Singleton<DataTable>.Instance.LikePoint[i] / (float)DataTable.EndingConditionP[i];
            progress[i].value = rate;
            Percents[i].text = System.Math.Min((int)(rate * 100), 100).ToString();

            if (rate >= 1)
            {
                tags[i].sprite2D = Resources.Load<Sprite>(TransLanguageManager.resPath + "Popup/LikeCheck/tag_p13_2");
            }
            else {
                tags[i].sprite2D = Resources.Load<Sprite>(TransLanguageManager.resPath + "Popup/LikeCheck/tag_p13_1");
            }
            tags[i].MakePixelPerfect();
        }

        EpisodeLabel.text = "Episode : " + Singleton<DataTable>.Instance.Episode;
    }

    void Start() {
        InitPopUp();
        
    }
    void OnEnable()
    {
        baseManager.Instance.social.SetActive(false);
    }
    void OnDisable()
    {
        Singleton<MasterPopUpManager>.Instance.setTopUI(true, true, true, false);
        baseManager.Instance.social.SetActive(true);
    }
}
