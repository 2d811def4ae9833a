/*
 * Asks the player to confirm a social action and reports the choice. PopSetting stores the social
 * type and callback and sets the localized message. OnClick calls the callback with true, while
 * OnClose instead tells SocialIconManager to toggle that type's setting. Closing deactivates the
 * object rather than destroying it, so it can be set up again.
 */
using UnityEngine;

public class SNSpopup : BCLayer
{
    public UILabel mLabel_mes;

    #region Social
    /// <summary>
    /// Kept for OnClick and OnClose, which both act on the type that PopSetting chose.
    /// </summary>
    private SocialType.SOCIAL_TYPE SOCIAL_TYPE;

    private System.Action<SocialType.SOCIAL_TYPE, bool> popupEvent;
    #endregion

    public override void StartLayer()
    {
        base.StartLayer();
        gameObject.SetActive(true);
    }
    public override void EndLayer()
    {
        base.EndLayer();
        gameObject.SetActive(false);
    }

    public void PopSetting(SocialType.SOCIAL_TYPE _type , System.Action<SocialType.SOCIAL_TYPE, bool> _popupEvent)
    {
        SOCIAL_TYPE = _type;
        popupEvent = _popupEvent;

        string text = string.Empty;

        // Types without a case here, such as TWITTER_FOLLOW, leave the message empty.
        switch (_type)
        {
            case SocialType.SOCIAL_TYPE.TWITTER_SHARE:
                text = Localization.Get("SNSPopupText_8", true);
                break;
            case SocialType.SOCIAL_TYPE.YOUTUBE:
                text = Localization.Get("SNSPopupText_7", true);
                break;
            case SocialType.SOCIAL_TYPE.INSTAGRAM:
                text = Localization.Get("SNSPopupText_6", true);
                break;
            case SocialType.SOCIAL_TYPE.FACEBOOK_LIKE:
                text = Localization.Get("SNSPopupText_4", true);
                break;
            case SocialType.SOCIAL_TYPE.TUMBLR:
                text = Localization.Get("SNSPopupText_5", true);
                break;
        }
        mLabel_mes.text = text;
    }

    public void OnClick()
    {
        // Only confirmation passes true; no path in this class passes false.
        if (popupEvent != null) popupEvent(SOCIAL_TYPE, true);
        EndLayer();
        AudioController.Play("e_button");

    }
    public void OnClose()
    {
        Singleton<SocialIconManager>.Instance.SettingsTogglePopup(SOCIAL_TYPE);
        EndLayer();
        AudioController.Play("e_button");
    }

    #region Social Member
    /// <summary>
    /// Maps each social type to its preference key and saves true under it, recording that the
    /// player joined.
    /// </summary>
    private void JoinSocialEventSave(SocialType.SOCIAL_TYPE _type )
    {
        string key = string.Empty;

        switch (_type)
        {
            case SocialType.SOCIAL_TYPE.TWITTER_SHARE:
                key = "twitterShareKey";
                break;
            case SocialType.SOCIAL_TYPE.YOUTUBE:
                key = "YoutubeKey";
                break;
            case SocialType.SOCIAL_TYPE.INSTAGRAM:
                key = "InstagramKey";
                break;
            case SocialType.SOCIAL_TYPE.TWITTER_FOLLOW:
                key = "twitterFollowKey";
                break;
            case SocialType.SOCIAL_TYPE.FACEBOOK_LIKE:
                key = "facebookLikeKey";
                break;
            case SocialType.SOCIAL_TYPE.TUMBLR:
                key = "tumblrFollowKey";
                break;
        }

        Prefs.Save<bool>(key, true);
    }
    #endregion
}
