/*
 * Hides the banner at start, replaces the scene with Main on EnterGame, and listens for ad
 * initialization only while enabled, logging a successful result.
 */
using UnityEngine;

public class IntroManager : BCScene
{
	void Start()
	{
		baseManager.ActiveBanner (false);
	}

	public void EnterGame()
	{
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Main.ToString(), null);
	}

    private void OnEnable()
    {
        Day7ADLib.InitAdComplete += initAdComplete;
    }

    private void OnDisable()
    {
        Day7ADLib.InitAdComplete -= initAdComplete;
    }

    private void initAdComplete(bool isInitSuccess)
    {
        if (isInitSuccess)
            Debug.Log("initAdComplete");
    }
}
