/*
 * Waits one second, then replaces this scene with "permission" while the PlayerPrefs key
 * "Permission" is zero or missing, otherwise with "Intro".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PermissionIntroManager : BCScene
{
	// Use this for initialization
    void Start()
    {
		StartCoroutine(IntroStart());
    }

	IEnumerator IntroStart()
	{
		yield return new WaitForSeconds(1.0f);
		if(PlayerPrefs.GetInt("Permission", 0) == 0)
		{
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE,"permission");
		}
		else
		{
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "Intro");
		}
	}
}
