/*
 * Shows social buttons by system language and pays a one-time gold reward per social type, tracked
 * by a bool Prefs key per type. OnSocialEvent shows a popup unless the key is set; SnsResult opens
 * the page and, while the key is unset, saves it and starts SocialEventJoin, which pays after a
 * short wait. SettingsTogglePopup sets a key without paying. Each path that sets a key refreshes
 * every button's marker.
 */
using UnityEngine;
using System.Collections;

public class SocialIconManager : Singleton<SocialIconManager> 
{
	public GameObject[] socialIcon;
	public GameObject freeChargeBt;

	public UIGrid iconGrid;

	void OnEnable()
	{
		// Traditional Chinese shows icons 0, 1 and 4, English and Korean show 0 to 3, and any
		// other language hides every icon and shows freeChargeBt; the first two cases need at
		// least five icons.
		switch(Application.systemLanguage)
		{
		case SystemLanguage.ChineseTraditional:
			socialIcon[0].SetActive(true);
			socialIcon[1].SetActive (true);	
			socialIcon[2].SetActive (false);	
			socialIcon[3].SetActive (false);	
			socialIcon[4].SetActive (true);	
			freeChargeBt.SetActive(false);
			break;
		case SystemLanguage.English:
		case SystemLanguage.Korean:
			socialIcon[0].SetActive(true);
			socialIcon[1].SetActive (true);	
			socialIcon[2].SetActive (true);	
			socialIcon[3].SetActive (true);
			socialIcon[4].SetActive (false);	
			freeChargeBt.SetActive(false);
			break;
		default:
			for(int i = 0; i<socialIcon.Length; i++)
			{
				socialIcon[i].SetActive(false);
			}
			freeChargeBt.SetActive(true);
			break;
		}
		// Re-lays the grid after the icons' active states change.
		iconGrid.Reposition ();
	}

	public void OnSocialEvent(SocialType.SOCIAL_TYPE _type)
	{
		string typeKey = string.Empty;
		switch(_type)
		{
		case SocialType.SOCIAL_TYPE.TWITTER_SHARE:
			typeKey = "twitterShareKey";
			break;
		case SocialType.SOCIAL_TYPE.YOUTUBE:
			typeKey = "YoutubeKey";
			break;
		case SocialType.SOCIAL_TYPE.INSTAGRAM:
			typeKey = "InstagramKey";
			break;
		case SocialType.SOCIAL_TYPE.FACEBOOK_LIKE:
			typeKey = "facebookLikeKey";
			break;
		case SocialType.SOCIAL_TYPE.TUMBLR:
			typeKey = "tumblrFollowKey";
			break;
		}

		// With the key unset the popup is shown with SnsResult as its callback; with it set
		// SnsResult still opens the page, and the set key keeps it from paying gold.
		if(!Prefs.Load<bool>(typeKey))
		{
			baseManager.Instance.SnsPopup (_type, SnsResult);
		}
		else
		{
			SnsResult (_type, false);
		}
		
	}
	public void SnsResult(SocialType.SOCIAL_TYPE _type, bool reward = true)
	{
		string typeKey = string.Empty;
		int rewardGold = 0;
		switch(_type)
		{
		case SocialType.SOCIAL_TYPE.TWITTER_SHARE:
			Application.OpenURL("https://social.example/twitter/studio");
			rewardGold = 60;
			typeKey = "twitterShareKey";
			break;
		case SocialType.SOCIAL_TYPE.YOUTUBE:
			// Traditional Chinese opens the first page for this type and for FACEBOOK_LIKE, other
			// languages the second.
			if(Application.systemLanguage == SystemLanguage.ChineseTraditional) 
				Application.OpenURL("https://social.example/youtube/channel-a");
			else
				Application.OpenURL("https://social.example/youtube/channel-b");
			rewardGold = 60;
			typeKey = "YoutubeKey";
			break;
		case SocialType.SOCIAL_TYPE.INSTAGRAM:
			Application.OpenURL("https://social.example/instagram/studio");
			rewardGold = 60;
			typeKey = "InstagramKey";
			break;
		case SocialType.SOCIAL_TYPE.FACEBOOK_LIKE:
			if(Application.systemLanguage == SystemLanguage.ChineseTraditional) 
				Application.OpenURL("https://social.example/facebook/page-a/");
			else
				Application.OpenURL("https://social.example/facebook/page-b/");
			rewardGold = 60;
			typeKey = "facebookLikeKey";
			break;
		case SocialType.SOCIAL_TYPE.TUMBLR:
			Application.OpenURL("https://social.example/tumblr/studio/");
			rewardGold = 60;
			typeKey = "tumblrFollowKey";
			break;
		}

		// Gold is paid only while the type's key is unset. A type with no case here keeps rewardGold
		// at 0 and pays nothing. The key is saved at once so a second tap before the payment pays
		// nothing.
		if(rewardGold != 0 && !Prefs.Load<bool>(typeKey))
		{
			Prefs.Save<bool>(typeKey, true);
			StartCoroutine (SocialEventJoin (_type, rewardGold));
		}
	}

	IEnumerator SocialEventJoin(SocialType.SOCIAL_TYPE _type, int _reward)
	{
		string typeKey = string.Empty;
		// The payment waits half a second of scaled game time.
		yield return new WaitForSeconds(0.5f);
		switch(_type)
		{
		case SocialType.SOCIAL_TYPE.TWITTER_SHARE:
			typeKey = "twitterShareKey";
			GoldManager.gainGold (_reward, true);
			break;
		case SocialType.SOCIAL_TYPE.YOUTUBE:
			typeKey = "YoutubeKey";
			GoldManager.gainGold (_reward, true);
			break;
		case SocialType.SOCIAL_TYPE.INSTAGRAM:
			typeKey = "InstagramKey";
			GoldManager.gainGold (_reward, true);
			break;
		case SocialType.SOCIAL_TYPE.FACEBOOK_LIKE:
			typeKey = "facebookLikeKey";
			GoldManager.gainGold (_reward, true);
			break;
		case SocialType.SOCIAL_TYPE.TUMBLR:
			typeKey = "tumblrFollowKey";
			GoldManager.gainGold (_reward, true);
			break;
		}
		// The key, already saved in SnsResult, makes this reward one-time; the buttons then refresh
		// their markers.
		Prefs.Save<bool>(typeKey, true);
		for(int i = 0; i<socialIcon.Length; i++)
		{
			// Every icon needs a SocialType component, or GetComponent returns null here.
			socialIcon[i].GetComponent<SocialType>().UpdateSocialEventBtn();
		}
	}
	/// <summary>
	/// Marks the type as done without paying gold, so a later SnsResult for it opens the page but
	/// pays nothing.
	/// </summary>
	public void SettingsTogglePopup(SocialType.SOCIAL_TYPE _type)
	{
		string typeKey = string.Empty;
		switch(_type)
		{
		case SocialType.SOCIAL_TYPE.TWITTER_SHARE:
			typeKey = "twitterShareKey";
			break;
		case SocialType.SOCIAL_TYPE.YOUTUBE:
			typeKey = "YoutubeKey";
			break;
		case SocialType.SOCIAL_TYPE.INSTAGRAM:
			typeKey = "InstagramKey";
			break;
		case SocialType.SOCIAL_TYPE.FACEBOOK_LIKE:
			typeKey = "facebookLikeKey";
			break;
		case SocialType.SOCIAL_TYPE.TUMBLR:
			typeKey = "tumblrFollowKey";
			break;
		}
		Prefs.Save<bool>(typeKey, true);
		for(int i = 0; i<socialIcon.Length; i++)
		{
			socialIcon[i].GetComponent<SocialType>().UpdateSocialEventBtn();
		}
	}
}
