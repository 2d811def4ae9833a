/*
 * Shows a button's first child as a marker until the Prefs key for its social type is set, then
 * hides it; the check runs on enable and whenever SocialIconManager refreshes the buttons.
 */
using UnityEngine;

public class SocialType : MonoBehaviour {
	public enum SOCIAL_TYPE { TWITTER_SHARE, TWITTER_FOLLOW, YOUTUBE, INSTAGRAM, FACEBOOK_LIKE, TUMBLR };

	public SOCIAL_TYPE socialType;

	public void UpdateSocialEventBtn()
	{
		string typeKey = string.Empty;
		switch (socialType) 
		{
		case SOCIAL_TYPE.TWITTER_SHARE:
			typeKey = "twitterShareKey";
			break;
		case SOCIAL_TYPE.FACEBOOK_LIKE:
			typeKey = "facebookLikeKey";
			break;
		case SOCIAL_TYPE.TWITTER_FOLLOW:
			typeKey = "twitterFollowKey";
			break;
		case SOCIAL_TYPE.YOUTUBE:
			typeKey = "YoutubeKey";
			break;
		case SOCIAL_TYPE.INSTAGRAM:
			typeKey = "InstagramKey";
			break;
		case SOCIAL_TYPE.TUMBLR:
			typeKey = "tumblrFollowKey";
			break;
		}
		if(Prefs.Load<bool>(typeKey))
		{
			transform.GetChild(0).gameObject.SetActive(false);
		}
		else
		{
			transform.GetChild(0).gameObject.SetActive(true);
		}
	}

	void OnEnable()
	{
		UpdateSocialEventBtn();
	}
}
