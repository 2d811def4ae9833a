/*
 * Builds a share screen after a look change. It places up to two characters in the left and right
 * slots, adds a particle effect and chooses a share message. Each character comes from the caller
 * or, when none is given, is instantiated from the character bundle by its index in
 * DataTable.chPrefabName. One layout number picks both the particle and the message.
 */
using UnityEngine;

public class LookChangeSharePopUp : BCLayer {
	public SNSImageShareScreenShot sns;
	public Transform left;
	public Transform right;
	public Transform leftParticle;
	public Transform centerParticle;



    #region Override Methods
    public override void StartLayer() {
        base.StartLayer();
        gameObject.SetActive(true);
		AudioController.Play("e_lookchange");
	}
	public override void EndLayer() {
        base.EndLayer();

	    close();
	}
	#endregion
		
	private void close() {
		Destroy(gameObject);
	}
	
	public void setLookChangeSharePopUp(string itemID , int leftIdx = -1, int rightIdx = -1, Transform leftCharacter = null, Transform RightCharacter = null) {

        var itemInfo = Singleton<ShopManager>.Instance.getShopItemData[itemID];
        setLookChangeSharePopUp(itemInfo , leftIdx, rightIdx, leftCharacter, RightCharacter);
    }

    public void setLookChangeSharePopUp(ItemMetaData itemInfo, int leftIdx = -1, int rightIdx = -1, Transform leftCharacter = null, Transform RightCharacter = null) {
  
		sns.Init(itemInfo.ID);

        AssetBundle bundle = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.character);
        // A negative index, the default, leaves that side empty.
        if (leftIdx >= 0) {
            Transform chtr = leftCharacter;
            if (leftCharacter == null) {
                Debug.Log("left is null");
                GameObject original = bundle.LoadAsset<GameObject>(DataTable.chPrefabName[leftIdx] + ".prefab");
                chtr = GameObject.Instantiate(original.transform);
            }
			// Assigning parent keeps the world transform, so the local position and scale are
			// reset to seat the model at the slot origin.
			chtr.parent = left;
			chtr.localPosition = new Vector3(0,0,0);
			chtr.localScale = new Vector3(1.0f,1.0f,1.0f);
            chtr.gameObject.SetActive(true);
		}
		if (rightIdx >= 0) {
            Transform chtr = RightCharacter;
            if (RightCharacter == null)
            {
                GameObject original = bundle.LoadAsset<GameObject>(DataTable.chPrefabName[rightIdx] + ".prefab");
                chtr = GameObject.Instantiate(original.transform);
            }
			chtr.parent = right;
			chtr.localPosition = new Vector3(0,0,0);
			chtr.localScale = new Vector3(1.0f,1.0f,1.0f);
            chtr.gameObject.SetActive(true);
		}
		// Layout stays 0 unless leftIdx is above 0 (layout 1) or both indices are set (layout 2,
		// with the centre particle). Example: leftIdx 0 alone gives 0, leftIdx 2 alone gives 1,
		// and leftIdx 0 with rightIdx 2 gives 2.
		int layout = 0;
		Transform location = leftParticle;
		if (leftIdx > 0) {
			layout = 1;
		}
		if (leftIdx >= 0 && rightIdx >= 0) {
			layout = 2;
			location = centerParticle;
		}
		LookChangeParticle(location,layout);

        string[] mentList = new string[]{
            string.Format(TransLanguageManager.Instance.getTranslateText("MY-ITEM_SHARE-MENT_1"), itemInfo.name, itemInfo.charisma, GoldEventPopUp.Shared_URL_Str),
            string.Format(TransLanguageManager.Instance.getTranslateText("MY-ITEM_SHARE-MENT_2"), itemInfo.name, GoldEventPopUp.Shared_URL_Str),
            string.Format(TransLanguageManager.Instance.getTranslateText("MY-ITEM_SHARE-MENT_3"), itemInfo.name, GoldEventPopUp.Shared_URL_Str),
        };
		// Layout can only be 0 to 2, which matches the three messages and the three particle
		// paths.
		sns.message = mentList[layout];
	}

	private void LookChangeParticle(Transform location, int type = 0) {

        string[] particlePaths = new string[]{
            "Particle/star1" , "Particle/star2" , "Particle/heart"    
        };

		// The prefab's local position, rotation and scale are read before instantiating and set
		// again after reparenting, so the effect keeps its prefab offset inside location.
		Transform original = (Transform)Resources.Load(particlePaths[type], typeof(Transform));
		Vector3 pos = original.localPosition;
		Quaternion rot = original.localRotation;
		Vector3 scale = original.localScale;
		Transform particle = Instantiate(original);
		particle.parent = location;
		particle.localPosition = pos;
		particle.localRotation = rot;
		particle.localScale = scale;
		// Only the root object moves to the UI layer; its children keep their own layers.
		particle.gameObject.layer = LayerMask.NameToLayer("UI");
	}
}
