/*
 * Fills each UI2DSprite from the bundle fetched in Awake, using the name at the same index plus
 * ".png". Mismatched counts log an error and load nothing, and empty names leave that sprite as
 * is.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Manage2DSprite : MonoBehaviour {

	public BundleManager.BundleName bundleName;

	public string ResourceDir;

	public UI2DSprite[] sprite2d;
	public List<string> imageName;

	AssetBundle bundle;

	public void loadImages()
	{
		if (sprite2d.Length != imageName.Count)
		{
			Debug.LogError("loadImages() Error. Different length of List" );
			return;
		}

		for (int i = 0; i < imageName.Count; i++)
		{
			if (imageName[i] != string.Empty)
			{
				sprite2d[i].sprite2D = bundle.LoadAsset<Sprite>(imageName[i] + ".png");
			}
		}
	}

	void Awake()
	{
		bundle = BundleManager.BundleLogic.getAssetBundle(bundleName);
	}

	void Start ()
	{
		loadImages();
	}
}
