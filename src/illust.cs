/*
 * Shows an illustration prefab from the illust asset bundle under the center holder and forwards
 * screen touches to the callback given when it was shown.
 */
using UnityEngine;

public class Illust : MonoBehaviour
{
	public GameObject center;

	public EventDelegate.Callback OnScreenTouch;

	public void ScreenTouch()
	{
		if(OnScreenTouch != null)
			OnScreenTouch();
	}

	public void AnimationEnd()
	{
	}
	public void setIllustPopUp(string resName, EventDelegate.Callback OnTouch)
	{
		AssetBundle bundle = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.illust);

		// Earlier illustrations are removed first, so only one shows at a time; the touch callback
		// is replaced as well.
		NGUITools.DestroyChildren (center.transform);

		Transform illustTransform = GameObject.Instantiate (bundle.LoadAsset<GameObject> (resName + ".prefab").transform);

		illustTransform.parent = center.transform;
		illustTransform.localScale = new Vector3 (1, 1, 1);
		illustTransform.localPosition = new Vector3 (0, 0, 0);

		OnScreenTouch = OnTouch;

	}
}
