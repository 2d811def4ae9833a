using UnityEngine;
using System.Collections;
using SimpleJSON;
/// <summary>
/// Startup scene that sets device options, language, ads and Facebook, and applies screen fades on
/// scene changes.
/// </summary>
public class baseManager : BCScene {


    //게임 내 화면전환시 페이드 시간
    public static float fadeDuration = 0.7f;

    //static 인스턴스 변수
    public static baseManager Instance
    {
        get;
        set;
    }

    //인스펙터 뷰에서 연결할 필요 없는 단순 참조용 페이드 오브젝트
    public static GameObject fadeObj;

    //인스펙터 뷰에서 페이드 오브젝트를 연결합니다.
    public GameObject Fade;


    //static 배너 오브젝트
    public static GameObject bannerObj;

    //인스펙터 뷰에서 배너 오브젝트를 연결합니다.
    public GameObject banner;

    //static 블록 오브젝트
    public static GameObject blockObj;

    //인스펙터 뷰에서 블록 오브젝트를 연결합니다.
    //블록은 게임 내 연출을 진행할때 화면을 터치하여 갑자기 대화가 넘어가는 등의 불상사를 방지합니다.
    public GameObject block;

	//인스펙터 뷰에서 SNS관련 오브젝트를 연결합니다.
	public GameObject social;

	//인스펙터 뷰에서 SNS초대팝업 연결.
	public SNSpopup SNSpopup;


    void Awake()
    {   
        //인스턴스 생성
        Instance = this;

        // These keys must be set before any EncryptedPlayerPrefs read or write.
        EncryptedPlayerPrefs.keys = new string[5];
        EncryptedPlayerPrefs.keys[0] = "PLACEHOLDER_KEY_0";
        EncryptedPlayerPrefs.keys[1] = "PLACEHOLDER_KEY_1";
        EncryptedPlayerPrefs.keys[2] = "PLACEHOLDER_KEY_2";
        EncryptedPlayerPrefs.keys[3] = "PLACEHOLDER_KEY_3";
        EncryptedPlayerPrefs.keys[4] = "PLACEHOLDER_KEY_4";

        //screen sleepTimeout 값을 -1(= NeverSleep)로 변경
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // With vSync off, the frame rate follows targetFrameRate, here 60.
        QualitySettings.vSyncCount = 0;     // VSyncCount를 설정
        Application.targetFrameRate = 60;   // VSync가 지원되지않을때만 동작.

        //변수 초기화
        fadeObj = Fade;
        bannerObj = banner;
        blockObj = block;

        //로컬라이징 언어 설정
        switch (Application.systemLanguage)
        {
            // Any language other than Japanese or Traditional Chinese falls to English.
            case SystemLanguage.Japanese:
                Localization.language = "JP";
                break;
            case SystemLanguage.ChineseTraditional:
                Localization.language = "TW";
                break;
            default:
            case SystemLanguage.English:
                Localization.language = "EN";
                break;
        }

        //백버튼 종료이벤트 등록
        BCSceneManager.Instance.Exit += Exit;

		//서버의 시간을 가져오는 루틴 실행
		Singleton<TimeManager>.Instance.startGetServerTime ();
    }


    void Start()
    {
        Singleton<MasterPopUpManager>.Instance.setTopUI(false, false, false, false);
        //퍼미션 체크 인트로로 넘어가기
        if (PlayerPrefs.GetInt("Permission") == 1)
        {
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Intro.ToString(), null);

            //IntroManager로 넘어가자마자 페이드 in이 먹지 않는 경우가 있어서 딜레이 후에 페이드 이벤트 실행
            StartCoroutine(addFadeEvent());
        }
        else
        {
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Permission_Intro.ToString(), null);

            //IntroManager로 넘어가자마자 페이드 in이 먹지 않는 경우가 있어서 딜레이 후에 페이드 이벤트 실행
            StartCoroutine(addFadeEvent());
        }

		// The ad library is set up for portrait at 720 by 1280.
		Day7ADLib.Instance.Init (
			Day7ADLib.Brand._DAY7, Day7ADLib.Orientation.Portrait, new Vector2 (720, 1280), Application.systemLanguage);


		Facebook.Unity.FB.Init(FacebookInitTest);  //FaceBook SDK
	}

    //인트로에서 퍼미션 창이 먼저 떠서 페이드 인 아웃이 이상해진다.
    //그래서 페이드 시간만큼 딜레이 후 이벤트를 추가한다.
    IEnumerator addFadeEvent()
    {
        // Waiting one fade length, 0.7 seconds, before subscribing keeps the first change into
        // Intro from running the fade handlers.
        yield return new WaitForSeconds(fadeDuration);

        //씬 변경 되었을 떄 페이드 이펙트 추가
		BCSceneManager.Instance.SceneChageStart += OnSceneChangeStart;
        BCSceneManager.Instance.SceneChageEnd += OnSceneChangeEnd;
    }


	/// <summary>
	/// Runs routine2 only after routine1 has finished, so fadeOut never overlaps fadeIn.
	/// </summary>
	IEnumerator OrderRoutine(Routine routine1, Routine routine2)
    {
        yield return StartCoroutine(routine1());
        StartCoroutine(routine2());
    }

	void FacebookInitTest(){
		if(Facebook.Unity.AccessToken.CurrentAccessToken != null)
        {
			Debug.Log ("페북:" + Facebook.Unity.AccessToken.CurrentAccessToken.ToString());
        }
        else
        {
			Debug.Log ("페북:AccessToken.CurrentAccessToken Null!!");
        }
	}

    public IEnumerator fadeIn()
    {
        // Covers the screen from alpha 0 to 1 over fadeDuration.
        fadeObj.GetComponent<UISprite>().alpha = 0;
        fadeObj.SetActive(true);
        TweenAlpha.Begin(fadeObj, fadeDuration, 1, 0);
        yield return new WaitForSeconds(fadeDuration);
    }
    public IEnumerator fadeOut()
    {
        fadeObj.GetComponent<UISprite>().alpha = 1;
        // Fades to 0.001 rather than 0, then hides the object once the tween time has passed.
        TweenAlpha.Begin(fadeObj, fadeDuration, 0.001f, 0);
        yield return new WaitForSeconds(fadeDuration);
        fadeObj.SetActive(false);
    }

    public void FadeInOut()
    {
        StartCoroutine(OrderRoutine(fadeIn, fadeOut));
    }

    public void OnSceneChangeStart(string sceneName)
    {
		// Delays the scene switch by one fade length so the cover finishes before the new scene
		// appears.
		BCSceneManager.Instance.sceneChageStartDelay = fadeDuration;
        StartCoroutine("fadeIn");
    }

    public void OnSceneChangeEnd(string sceneName)
    {

        StartCoroutine("fadeOut");
    }

    /// <summary>
    /// Back-key exit shows the end ad when the ad library is ready; otherwise the app quits at
    /// once.
    /// </summary>
    public void Exit()
    {
        if (Day7ADLib.Instance.isInitSuccess)
        {
            Day7ADLib.Instance.ShowADEnd();
        }
        else
        {
            Application.Quit();
        }
    }

	//SNS 통합팝업 열기기능
	public void SnsPopup(SocialType.SOCIAL_TYPE _type, System.Action<SocialType.SOCIAL_TYPE,bool> _popupEvent){
		SNSpopup.PopSetting(_type,_popupEvent);
		AddLayer (SNSpopup);
	}

    /// <summary>
    /// Static fade using twice the duration, 1.4 seconds; the object is hidden and the finish
    /// handlers removed when the tween ends.
    /// </summary>
    public static void FadeOut()
    {
        fadeObj.GetComponent<UISprite>().alpha = 0;
        fadeObj.SetActive(true);
        TweenAlpha.Begin(fadeObj, fadeDuration * 2, 1f, 0);
        EventDelegate onEnd = null;
        fadeObj.GetComponent<TweenAlpha>().onFinished.Add(onEnd = new EventDelegate(() =>
        {
            fadeObj.SetActive(false);
            fadeObj.GetComponent<TweenAlpha>().RemoveOnFinished(onEnd);
        }));
    }

    public static void FadeIn()
    {
        fadeObj.GetComponent<UISprite>().alpha = 1;
        fadeObj.SetActive(true);
        TweenAlpha.Begin(fadeObj, fadeDuration * 2, 0.001f, 0);
        EventDelegate onEnd = null;
        fadeObj.GetComponent<TweenAlpha>().onFinished.Add(onEnd = new EventDelegate(() =>
        {
            fadeObj.SetActive(false);
            fadeObj.GetComponent<TweenAlpha>().RemoveOnFinished(onEnd);
        }));
    }

    public void backPress()
    {
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_BACKKEY);
        AudioController.Play("e_button");
    }

	/// <summary>
	/// SetActive is called only when the state changes.
	/// </summary>
	public static void ActiveBanner(bool active){
		if(bannerObj.activeSelf != active){
			bannerObj.SetActive(active);
		}

		if(active)
		{
			if (BCSceneManager.Instance.CurrentScene ().name == SceneList.Main.ToString ()) {
			}
		}
	}

    delegate IEnumerator Routine();
}
