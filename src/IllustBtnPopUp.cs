/*
 * Shows an illustration popup. setIllustBtnPopUpPopUp prepares the share image and places the
 * illustration prefab, loaded from the illust asset bundle, under the popup object. From Start
 * until AnimationEnd is called, the touch button and the action buttons stay disabled, and the
 * banner stays hidden while the layer is open. Closing runs the stored callback, shows the banner
 * again and destroys the popup.
 */
using UnityEngine;

public class IllustBtnPopUp : BCLayer {
	// UI.
	public SNSImageShare sns;
	public GameObject backBtn;
	public GameObject popup;
	public GameObject Btns;

	public UIButton TouchObj;          //<---Slot눌렀을 때 넘어가는거 처리용 버튼.

	//이미지 경로.
	public string ImgCommonPath = "Illust/";

	//일러스트 창이 닫을 때 호출되는 함수.
	public EventDelegate.Callback OnIllustClose;

	private Sprite illustImage;
	#region Unity Methods
	void Start() {
		if(Btns != null) {
			Btns.SetActive(false);
		}
		TouchObj.enabled = false;
	}
	#endregion

	/// <summary>
	/// Turns back on the touch button and action buttons that Start switched off.
	/// </summary>
	public void AnimationEnd() {
		Debug.Log("AnimationEnd");
		TouchObj.enabled = true;
		if(Btns != null) {
			Btns.SetActive(true);
		}
	}

	#region Override Methods
	public override void StartLayer() {
		base.StartLayer();
		gameObject.SetActive(true);

        baseManager.ActiveBanner(false);
	}

	public override void EndLayer() {

		base.EndLayer();
		// OnClose is optional, and null means the caller gave no callback.
		if(OnIllustClose != null) {
			OnIllustClose();
		}

        baseManager.ActiveBanner(true);
		close();
		AudioController.Play("e_button");
	}
	#endregion

	#region Click Event Methods.
	
	private void close() {
		Destroy(gameObject);
	}

	//갤러리 버튼 클릭.
	public void galleryBtnClicked() {

	}
    #endregion

        public void setIllustBtnPopUpPopUp(string resName, EventDelegate.Callback OnClose = null) {
        sns.InitWithImg(resName);
        setImage(resName);

        backBtn.SetActive(true);
        OnIllustClose = OnClose;

    }

    protected virtual void setImage(string imgName) {

        AssetBundle bundle = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.illust);
        illustImage = bundle.LoadAsset<Sprite>(imgName + ".png");
        GameObject original = bundle.LoadAsset<GameObject>(imgName + ".prefab");
        Transform illust = GameObject.Instantiate(original.transform);
        
        // Assigning parent keeps the world transform, so local scale and position are reset
        // afterwards to sit the prefab at the popup's origin.
        illust.parent = popup.transform;
        illust.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        illust.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

    }
}
