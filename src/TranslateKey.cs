/*
 * Holds the keys that code uses to look up translated text in the language manager's table; each
 * value must equal the key field of an entry in the loaded language XML, and the lookup compares
 * strings exactly, case and punctuation included.
 */
using UnityEngine;

public class TranslateKey : MonoBehaviour {

	/// <summary>
	/// Numbered 1 to 5 in array order, so index i holds "BOY_FRIENDLY-NAME_" followed by i + 1, and
	/// an index of 5 or more throws IndexOutOfRangeException.
	/// </summary>
	public static readonly string[] BoyFriendlyNamesKey = new string[]{	"BOY_FRIENDLY-NAME_1",
																		"BOY_FRIENDLY-NAME_2",
																		"BOY_FRIENDLY-NAME_3",
																		"BOY_FRIENDLY-NAME_4",
																		"BOY_FRIENDLY-NAME_5"};

	
	//상점 골드
	public const string Translate_GOLD = "GOLD";											// 골드
	/// <summary>
	/// Being const, each value is a compile-time literal that can also serve as a case label in a
	/// switch over key strings.
	/// </summary>
	public const string Translate_RECHARGE_GOLD = "RECHARGE_GOLD";							// 골드 충전
	public const string Translate_COMMON_BUY = "COMMON_BUY";								// 구매하기
	public const string Translate_COMMON_OK = "COMMON_OK";									// 확인
	/// <summary>
	/// The _2 variants are separate entries in the table, so each needs its own line in every
	/// language file.
	/// </summary>
	public const string Translate_COMMON_OK_2 = "COMMON_OK_2";								// 확인2 진단
	public const string Translate_COMMON_CANCEL = "COMMON_CANCEL";							// 취소
	
	public const string Translate_COMMON_CANCEL_2 = "COMMON_CANCEL_2";						// 취소 진단	

    // 엔딩 타이틀 텍스트
    public const string Translate_EndingAlert = "ENDING_ALERT";
    public const string Translate_EndingOutside = "ENDING_OUTSIDE";
    /// <summary>
    /// Points at the shared COMMON_BACK key, so this text changes with any other use of that entry.
    /// </summary>
    public const string Translate_EndingBack = "COMMON_BACK";

	//보이 방
	public const string Translate_RoomTitle = "BOY-ROOM";
    /// <summary>
    /// Holds a {0} placeholder: string.Format(Translate_RoomTitleFormat, 3) gives
    /// "BOY_ROOM_TITLE_3", which is then the key looked up.
    /// </summary>
    public const string Translate_RoomTitleFormat = "BOY_ROOM_TITLE_{0}";
	/// <summary>
	/// Keys here mix hyphens and underscores, as in "BOY-ROOM_LOCK_1", and must be written exactly
	/// that way in the XML.
	/// </summary>
	public const string Translate_Lock_1 = "BOY-ROOM_LOCK_1";
	public const string Translate_Lock_2 = "BOY-ROOM_LOCK_2";
	public const string Translate_Alert_1 = "BOY-ROOM_ALERT_1";
	public const string Translate_Alert_2 = "BOY-ROOM_ALERT_2";

	//보이 방 저장
	public const string videoTranslateKey = "RECHARD_GOLD_VALUE";
	public const string Translate_charisma = "FULL_ATTRACTION";								//data.Save.character.attraction 0001
	public const string Translate_ATTRACTION_VALUE = "ATTRACTION_VALUE";
	public const string Translate_getGold = "COMMON_GETGOLD";								//골드 획득 : data.Save.gold
	public const string Translate_celebrate = "COMMON_CELEBRATE";							//축하합니다.

	public const string Translate_SpdateOpen = "SPECIAL-DATE_OPEN";							//스페셜 데이트
	public const string Translate_SpdateAlert = "SPECIAL-DATE_ALERT_1";

	//보이 방 남친엔딩
	public const string Translate_NmEndingTitle = "ENDING_NORMAL-END";
	public const string Translate_HpEndingTitleFormat = "ENDING_HAPPY-END";
	public const string Translate_EndingSelect = "SELECT_ENDING";
	public const string Translate_EndingTitle = "ENDING_TITLE";

	//마이 룸
	public const string Translate_Attendance = "MY-ROOM_ATTENDANCE";							//출석
	public const string Translate_Record = "MY-ROOM_GO_RECORD";								//로그기록

	public const string Translate_ResourceApply = "RESOURCE_APPLY";
	public const string Translate_ResourceComplete = "RESOURCE_COMPLETE";
	public const string Translate_ResourceAlert_1 = "RESOURCE_ALERT_1";
	public const string Translate_ResourceAlert_2 = "RESOURCE_ALERT_2";

	public const string Translate_CouponInput = "COUPON_INPUT";

	public const string Translate_NETWORK_ERROR_1 = "NETWORK_ERROR_1";
	public const string Translate_NETWORK_ERROR_2 = "NETWORK_ERROR_2";

	//이벤트 화면
	public const string Translate_EVENT_REWARD = "EVENT_REWARD";

	//예약보이 선물 
	public const string Translate_RESERVATION_GIFT = "RESERVATION_GIFT";

	//공유url
	public const string Translate_ShareURL = "SHRE_URL_ALL";

	//길의 기로
	public const string Translate_SHARE_MENT_1 = "SHARE-MENT_1";
	/// <summary>
	/// The SHARE-MENT keys are numbered 1 to 4 as separate constants; unlike BoyFriendlyNamesKey
	/// they are not gathered into an array, so code refers to each by name.
	/// </summary>
	public const string Translate_SHARE_MENT_2 = "SHARE-MENT_2";
	public const string Translate_SHARE_MENT_3 = "SHARE-MENT_3";
    public const string Translate_SHARE_MENT_4 = "SHARE-MENT_4";

    public const string Translate_TWITTER_SHARE_1 = "TWITTER_SHARE_1";
    public const string Translate_TWITTER_AUTH_ERROR_IOS = "TWITTER_AUTH_ERROR_IOS";

	//내 아이템하고 있는 SNS link
	public const string Translate_MY_ITEM_SHARE_MENT_1 = "MY-ITEM_SHARE-MENT_1";
	public const string Translate_MY_ITEM_SHARE_MENT_2 = "MY-ITEM_SHARE-MENT_2";
	public const string Translate_MY_ITEM_SHARE_MENT_3 = "MY-ITEM_SHARE-MENT_3";


	//이름변경 
	public const string Translate_NAME_ALERT_1 = "NAME_ALERT_1";										// 욕설 1
	public const string Translate_NAME_ALERT_2 = "NAME_ALERT_2";										// 욕설 2
	public const string Translate_NAME_ALERT_3 = "NAME_ALERT_3";										// 글자 수 제한

	// 남자친구에게 도움이 된디!!!
	public const string Translate_BOY_PRESENT = "BOY_PRESENT";										// 보이 선물 화면
		public const string Translate_BOY_GIFT_DESC = "BOY_GIFT_DESC";											// 지갑이 열릴 것 같습니다!

	// 호감도 상승식 !! : 보이에게 선물을 주게 되면 3초 동안 나오는 글씨
	public const string Translate_LIKE_VALUE_UP = "LIKE-VALUE_UP";												// 제사기 호감도가 상승했습니당!!

	public const string Translate_STORY_BACK_ALERT = "STORY_BACK_ALERT";										// 스토리를 떠나시겠습니까?

	public const string Translate_PROLOGUE = "PROLOGUE";	// 프롤로그

	public const string Translate_STORY_SNS_ALERT = "STORY_SNS-ALERT";	// sns 스토리 경고문
	public const string Translate_STORY_SNS_SEND = "STORY_SNS-SEND";

	public const string Translate_SELECTION_BUY = "SELECTION_BUY";
	public const string Translate_LIKE_VALUE_CHECK = "LIKE-VALUE_CHECK";

	public const string Translate_ILLUST_OPEN = "ILLUST_OPEN";
}
