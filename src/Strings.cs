/*
 * Holds the game's shared constants in one class: scene names, preference key strings, store
 * product IDs, share rewards, sound names and remote addresses. GetVersionDataPath is its only
 * method, and it joins the version folder address with the version file name.
 */
using System.Text;

public class Strings {

    /// <summary>
    /// readonly only fixes the array reference; any code can still overwrite its elements.
    /// </summary>
    public readonly static string[] MAIN_BGM_LIST = { "bgm_main", "bgm_leo" };
    public readonly static string[] MAIN_CHARACTER_ARRAY = {"b1", "b2", "b3", "b4", "b5", "n1"};

    //URL
    public const string SERVER_TIME_URL = "http://coupon.gameserver.example/couponService/init/getCurrentTime.ctv";
    /// <summary>
    /// const values are compiled into every caller, so a changed value takes effect only where the
    /// code is rebuilt.
    /// </summary>
    public const string USER_INFO_PROCESSING_URL = "http://admin.adserver.example/provision/provision.php?lang=en";
    /// <summary>
    /// Ends with a slash, so GetVersionDataPath can append VERSION_FILE directly.
    /// </summary>
    public const string VERSION_URL = "http://fileserver.gameserver.example/v1/AUTH_ACCOUNT_ID/new7day/DuckOfTheDuck/Android/";
    public const string BUNDLE_URL = "https://s3-ap-northeast-1.amazonaws.com/new7day.gameserver.example/DuckOfTheDuck_Global/Android/";
    public const string GUIDE_URL_EN = "http://news.gameserver.example/newsService_v1.0/api/notice/regView.ctv?appPackage=day7&noticeId=d1db671cce96f958b24b613b26577451";
    public const string GUIDE_URL_TW = "http://news.gameserver.example/newsService_v1.0/api/notice/regView.ctv?appPackage=day7&noticeId=b34442304af04631faa2644947a9fd48";
	/// <summary>
	/// File name that GetVersionDataPath appends to VERSION_URL.
	/// </summary>
	public const string VERSION_FILE = "VersionData.xml";
	/// <summary>
	/// Each read returns a new, empty builder, so separate callers never share contents.
	/// </summary>
	public static StringBuilder sBuilder { get { return new StringBuilder(); } }

    //Secene Name
    public const string BASE_SCENE = "BaseScene";
    /// <summary>
    /// Scene names must match the scene names known to the build, or loading them by name fails.
    /// </summary>
    public const string PERMISSION_SCENE = "PermissionScene";
    public const string INTRO_SCENE = "IntroScene";
    public const string TITLE_SCENE = "TitleScene";
    public const string BUNDLE_SCENE = "BundleScene";
    public const string PROLOGUE_SCENE = "PrologueScene";
    public const string PANSIGN_SCENE = "PansignScene";
    public const string WAIT_SCENE = "WaitScene";
    public const string COVER_SCENE = "CoverScene";
    public const string EPISODE_SCENE = "EpisodeScene";
    public const string MAN_SELECT_SCENE = "ManSelectScene";
    public const string DATE_ROOM_SCENE = "DateRoomScene";
    public const string PANDORA_SCENE = "PandoraScene";
    public const string MEMORY_SCENE = "MemoryScene";
    public const string ENDING_SELECT_SCENE = "EndingSelectScene";
    /// <summary>
    /// The key strings below are separate from their constant names. Callers use the constants, so
    /// a value can differ from its name without harm. Changing a value means anything already
    /// stored under the old string is no longer found.
    /// </summary>
    public const string HEROINE_FOLDER_OPEN_KEY = "heroineFolderOpenKey";

    //Acrylic
    public const string ACRYLIC_PATH = "Acrylic/";

    //Bundle Version
    public const string BUNDLE_VERSION_KEY = "bundleVersionKey";
    /// <summary>
    /// Key strings are compared exactly, including letter case.
    /// </summary>
    public const string LOGIN_FLAG_KEY = "loginFlagKey";
    public const string EQUIP_INFO_KEY = "equipInfoKey";
	public const string EQUIP_PACKAGE = "equipPackage";
	public const string COUPLE_LOOK = "coupleLook";
	public const string INVENTORY_KEY = "inventoryKey";
	public const string USER_FIRST_NAME_KEY = "userFirstNameKey";
	/// <summary>
	/// The value is used exactly as written, whatever its spelling.
	/// </summary>
	public const string USER_LAST_NAME_KEY = "userLasNameKey";
	public const string USER_BIRTHDAY_KEY = "userBirthdayKey";
	public const string USER_STAR_KEY = "userStarKey";
    public const string USER_BGM_VOLUME = "userBgmVolume";
    public const string USER_SFX_VOLUME = "userSfxVolume";
	public const string PROLOGUE_KEY = "prologueKey";
	public const string ATTRACTIVE_POINT_KEY = "attractivePointKey";
	public const string FAVORITE_POINT_KEY = "favoritePointKey";
	public const string STORY_DAY_KEY = "storyDayKey";
	public const string ATTACK_MAN_KEY = "attackManKey";
	public const string STORY_MAN_KEY = "storyManKey";
	public const string ENDING_VIEW = "endingView";
	public const string HAPPY_ENDING_VIEW = "happyEndingView";
	public const string FRIEND_ENDING_VIEW = "friendEndingView";
	public const string WATCHING_ENDING = "watchingEnding";
	public const string ILLUST_CUT_KEY = "illustCutKey";
	public const string MISSION_KEY = "missionKey";
	public const string MISSION_TIME_KEY = "missionTimeKey";
	public const string ATTEND_TIME_KEY = "attendTimeKey";
	public const string ATTEND_COUNT_KEY = "attendCountKey";
	public const string DAY_VIDEO_KEY = "dayVideoKey";
	public const string SELECT_KEY = "selectKey";
	public const string SELECT_POINT_KEY = "selectPointKey";
	public const string HINT_KEY = "hintKey";
	public const string EVENT_CHECK_STORY_KEY = "eventCheckStoryKey";
	public const string VIDEO_HINT_KEY = "videoHintKey";
	public const string DRAWING_KEY = "drawingKey";
	public const string FAVORITE_OPEN_KEY = "favoriteOpenKey";
	public const string TWITTER_SHARE_KEY = "twitterShareKey";
	public const string ADD_YELLOW_FRIEND_KEY = "addYellowFriendKey";
	public const string FACEBOOK_LIKE_KEY = "facebookLikeKey";
	public const string TWITTER_FOLLOW_KEY = "twitterFollowKey";
	public const string TUMBLR_FOLLOW_KEY = "tumblrFollowKey";
	public const string YOUTUBE_KEY = "YoutubeKey";
	public const string INSTAGRAM_KEY = "InstagramKey";
	public const string SNS_DATA_LIST_KEY = "SNSDataListKey";
	public const string FIRST_PROLOGUE_KEY = "firstPrologueKey";
	public const string VIEW_ALL_ENDING_KEY = "viewAllEndingKey";
	public const string MAID_PACKAGE_KEY = "maidPackageKey";
	public const string AD_DELETE = "adDeleteKey";
	public const string RESTORE = "Restore";
	public const string STAR_PACKAGE_KEY = "starPacakageKey";
	public const string INAPP_HINT_KEY = "inappHintKey";
	public const string MID_AD_KEY = "midAdKey";
	public const string BIRTHDAY_MONTH_KEY = "birthdayMonthKey";
	public const string BIRTHDAY_DAY_KEY = "birthdayDayKey";
	public const string PELRARA_FREE_KEY = "PelraRaFreeKey";
	public const string MISSION_COMPLETE_KEY = "missionCompleteKey";
	public const string TEASER_ALBUM_KEY = "teaserAlbumKey";
	public const string TEASER_ALBUM_ALARM_KEY = "teaserAlrarmKey";
	public const string FULL_ALBUM_ALARM_KEY = "fullAlrarmKey";
	public const string USER_ID_KEY = "userIdKey";
	public const string ILLUST_SHARE_KEY = "illustShareKey";
	public const string PACKAGE_POPUP_KEY = "packagePopupKey";
	public const string REVIEW_KEY = "reviewKey";
	public const string SAW_REVIEW_KEY = "sawReviewKey";
	public const string ENDING_ACHIEVE_KEY = "endingAchieveKey";
	public const string SPIN_OFF_CHECK_KEY = "spinOffCheckKey";
	public const string SPIN_OFF_CHARACTER_KEY = "spinOffCharacterKey";

	//IAB Android
	public const string gs_star_3300 = "gs_glo_star_3300";
	/// <summary>
	/// Store product identifiers; each must match the identifier registered with the store exactly.
	/// </summary>
	public const string gs_star_5500 = "gs_glo_star_5500";
	public const string gs_star_11000 = "gs_glo_star_11000";
	public const string gs_star_16500 = "gs_glo_star_16500";
	public const string gs_package_13000 = "gs_glo_package_13000";
	public const string gs_package_5500 = "gs_glo_package_5500";
	public const string gs_package_3300 = "gs_glo_package_3300";

	//Sharing Reward
	public const string ILLUST_SHARE_REWARD = "40";
	/// <summary>
	/// Rewards are kept as strings, so callers must parse them before doing arithmetic.
	/// </summary>
	public const string CLOSET_SHARE_REWARD = "60";
	public const string SET_SHARE_REWARD = "300";

    //SOUND
    public const string WAIT_BGM = "bgm_room";
    /// <summary>
    /// Names of audio entries; each must match an entry known to the audio system.
    /// </summary>
    public const string POSTER_BGM = "bgm_poster";
    public const string STORY_BGM = "bgm_story";
    public const string DATE_BGM = "bgm_date";
    public const string SELECT_BGM = "bgm_ch";
    public const string GACHA_BGM = "bgm_gacha";
    public const string PANDORA_BGM = "bgm_box";
    public const string MEMORY_BGM = "bgm_usb";
    public const string MOBILE_BGM = "bgm_mobile";
    /// <summary>
    /// Effect sound names, kept apart from the background music names above.
    /// </summary>
    public const string BUTTON_SOUND = "button";
    public const string POPUP_SOUND = "popup";
    public const string ALERT_SOUND = "alert";
    public const string STAR_SOUND = "star";
    public const string CHANGE_SOUND = "change";
    public const string COVER_SOUND = "cover";
    public const string LOVEUP_SOUND = "loveup";
    public const string OPEN_SOUND = "open";
    public const string DRAW_RESULT_SOUND = "drawResult";
    public const string TRUCK_SOUND = "truck";

    public static string GetVersionDataPath()
    {
        // Joins VERSION_URL and VERSION_FILE, using a new builder from sBuilder each time.
        return sBuilder.AppendFormat("{0}{1}", VERSION_URL, VERSION_FILE).ToString();
    }

    /// <summary>
    /// Store page address for the app.
    /// </summary>
    public const string APP_LINK = "https://play.google.com/store/apps/details?id=com.welnebex.girlssecretglobal";
}
