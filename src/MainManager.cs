/*
 * Runs the main menu. The start and record buttons first load asset bundles through BundleLogic,
 * whose OnCompleteLoad event then routes into the game or the record screen. Start handles ads,
 * the daily event reset, the banner, music and the saved sound setting. A language change rebuilds
 * BundleLogic so later loads use that language's data.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

public class MainManager : BCScene
{
	public UISprite soundBtn;

	public GameObject[] DeActives;
	public UIGrid leftBtns;
	public GameObject event2obj;
	BundleManager.BundleLogic bundleLogic;

	public static bool isMidAD = false;

	/// <summary>
	/// A new game without both names opens the name popup; with both names it inserts the prologue.
	/// A saved game goes by EndingState: Before opens MyRoom, Start calls MyRoomLogic.StartEnding,
	/// Select opens the Ending scene and Result loads the saved EndingSelect. Other values do
	/// nothing.
	/// </summary>
	public void StartGame()
	{
		if (Singleton<DataTable>.Instance.IsNewGame)
		{
			if (Singleton<DataTable>.Instance.LastName == string.Empty || Singleton<DataTable>.Instance.UserName == string.Empty)
			{
				PrologueManager.pState = PrologueManager.State.State_1;
				Singleton<MasterPopUpManager>.Instance.InsertNamePopUpOpen();
			}
			else
			{
				PrologueManager.pState = PrologueManager.State.State_1;
				BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT,
					SceneList.Main.ToString(), SceneList.Prologue.ToString());
			}
		}
		else
		{
			switch (Singleton<DataTable>.Instance.EndingState)
			{
			case MyRoomManager.EndingState.Before:
				BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT,
					SceneList.Main.ToString(), SceneList.MyRoom.ToString());
				break;
			case MyRoomManager.EndingState.Start:
				MyRoomManager.MyRoomLogic myLogic = new MyRoomManager.MyRoomLogic();
				myLogic.StartEnding();
				break;
			case MyRoomManager.EndingState.Select:
				BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, 
					SceneList.Main.ToString(), SceneList.Ending.ToString());
				break;
			case MyRoomManager.EndingState.Result:
				EndingLogicManager endingLogic = new EndingLogicManager ();
				endingLogic.LoadEnding(Singleton<DataTable>.Instance.EndingSelect, false);
				break;
			default:
				break;
			}
		}

        Day7ADLib.Instance.HideADMainIcon();
	}

	public void GoRecord()
	{
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.Main.ToString(), SceneList.Record.ToString());
        Day7ADLib.Instance.HideADMainIcon();
	}

	/// <summary>
	/// StartGame runs when the loader raises OnCompleteLoad; the loading coroutine starts here only
	/// when CacheCheck returns true.
	/// </summary>
	public void StartBtnClicked()
	{
		BundleManager.BundleLogic.OnCompleteLoad += StartGame;
		if (bundleLogic.CacheCheck())
		{
			StartCoroutine (bundleLogic.LoadBundles ());
		}
		AudioController.Play("e_button");
	}

	public void RecordBtnClicked()
	{
		BundleManager.BundleLogic.OnCompleteLoad += GoRecord;
		if (bundleLogic.CacheCheck ())
		{
			StartCoroutine (bundleLogic.LoadBundles ());
		}
		AudioController.Play("e_button");
	}

	public void soundBtnClick()
	{
		Singleton<DataTable>.Instance.IsSoundOn = !Singleton<DataTable>.Instance.IsSoundOn;

		setSoundBtn(Singleton<DataTable>.Instance.IsSoundOn);

		AudioController.Play("e_button");
	}

	/// <summary>
	/// Volume is global through AudioListener. The button's normalSprite is changed as well as the
	/// sprite, so the button returns to the right icon after hover or press.
	/// </summary>
	void setSoundBtn(bool value)
	{
		AudioListener.volume = value == false ? 0.0f : 1.0f;

		string spriteName = value == false ? "btn_main_sound_off" : "btn_main_sound_on";

		soundBtn.GetComponent<UIButton>().normalSprite = spriteName;
		soundBtn.spriteName = spriteName;

	}

	public void couponBtnClick()
	{
		Singleton<MasterPopUpManager>.Instance.CouponPopUpOpen(false);
		AudioController.Play("e_button");
	}

	public void EventBtnClicked()
	{
		// Set before opening so the popup shows that page.
		GoldChargePopUp.page = 1;
		Singleton<MasterPopUpManager>.Instance.ChargePopOpen();
		AudioController.Play("e_button");
        Day7ADLib.Instance.HideADMainIcon();
	}
	public void Event2BtnClicked()
	{
        Day7ADLib.Instance.HideADMainIcon();
        Singleton<MasterPopUpManager>.Instance.SpecialEventPopUpOpen();
        AudioController.Play("e_loveup");
    }

	void eventTimeCheck()
    {
		if(Application.internetReachability == NetworkReachability.NotReachable || !Day7ADLib.Instance.isUseDay7Ad())
        {
            event2obj.SetActive(false);
            return;
        }
        else
		{
            event2obj.SetActive(true);
        }
	}

	void Awake()
	{
		bundleLogic = new BundleManager.BundleLogic ();

		// Writes the stored value back, defaulting to 0, so the key exists before Start reads it.
		PlayerPrefs.SetInt("First_Ads", PlayerPrefs.GetInt("First_Ads", 0));
	}

	void OnEnable()
	{
		TransLanguageManager.Instance.OnGlobalLanguageChange += OnLanguageChange;
		baseManager.Instance.social.SetActive(false);
	}

	void OnDisable()
	{
		TransLanguageManager.Instance.OnGlobalLanguageChange -= OnLanguageChange;
	}

	void OnLanguageChange(TransLanguageManager.LanguageType language)
	{
		// Bundle Data 바꾼다.
		bundleLogic = new BundleManager.BundleLogic ();
	}

	private static void ClosedAdFrontDel()
	{
		bool isMain = BCSceneManager.Instance.CurrentScene().name == SceneList.Main.ToString();
		if (isMain)
		{
		}
	}

	void Start()
	{
		// Start sets First_Ads to 1 after this test, so the first Start on a device skips the
		// front ad, and later ones show it once ads are initialized.
		if (PlayerPrefs.GetInt("First_Ads", 0) == 1 && Day7ADLib.Instance.isInitSuccess)
		{
			Day7ADLib.Instance.ShowADFront(Day7ADLib.AniType.scale);
		}
		PlayerPrefs.SetInt("First_Ads", 1);

        Day7ADLib.Instance.ShowADMainIcon();

		// One-shot static flag: it is cleared before the mid ad is shown, so the ad plays once per
		// request.
		if (isMidAD)
		{
			isMidAD = false;
			Day7ADLib.Instance.ShowADMid(Day7ADLib.AniType.none);
		}

        dailyEventCheck();

		leftBtns.gameObject.SetActive(true);

		baseManager.ActiveBanner(true);
		AudioController.PlayMusic("bgm_main");

		setSoundBtn(Singleton<DataTable>.Instance.IsSoundOn);
        Singleton<MasterPopUpManager>.Instance.setTopUI(false,false,false);
    }


    private void dailyEventCheck()
    {
        if(Singleton<TimeManager>.Instance.isSuccess)
        {
            // Runs only with a valid server time. The first launch on a new day clears
            // IsEventCheck, stores the time and zeroes VideoCount; for example, last 23:50 and now
            // 00:10 the next day triggers the reset.
            DateTime now = Singleton<TimeManager>.Instance.Now;
            // Compares the calendar date, year included.
            if(now.Date!=Singleton<DataTable>.Instance.EventLastTime.Date)
            {
                //다른 날.
                Singleton<DataTable>.Instance.IsEventCheck = false;
                Singleton<DataTable>.Instance.EventLastTime = Singleton<TimeManager>.Instance.Now;
                Singleton<DataTable>.Instance.VideoCount = 0;

            }            
        }
        else
        {
            Debug.LogError("[dev] getServerTime failed");
        }
    }
}
