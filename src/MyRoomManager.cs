/*
 * Runs the my-room hub scene: it sets up the room buttons from the stored room state, routes the
 * go-to-school button into an episode, a competition or the ending, and runs daily-reward and
 * package checks on Start. Story transitions push a StoryCover scene whose touch callback
 * subscribes handlers to DialogueManager.OnEndDialogue and then replaces the cover with the Story
 * scene, so those handlers run once the story ends. After an episode, the static OnStart event
 * queues the review, package and mid-ad checks, which run and are cleared on the next Start of
 * this scene; OnDisable also clears them.
 */
using UnityEngine;
using Kakera;
using System;
using System.Collections.Generic;

public class MyRoomManager : BCScene {
    /// <summary>
    /// Normal shows all room buttons, Competition leaves only the first one active, and Ending
    /// swaps the first button's label and makes it open the ending.
    /// </summary>
    public enum RoomState
    {
        Normal,Competition,Ending
    }
    /// <summary>
    /// Within this file, StartEnding sets Start and its end-of-story handler sets Select.
    /// </summary>
    public enum EndingState
    {
        Before, Start,Select, Result
    }
    /// <summary>
    /// Index 0 is the go-to-school button, whose first child carries the label sprite;
    /// setMyRoomState needs at least one element.
    /// </summary>
    public GameObject[] myRoomBtns;
	public Transform ParticlePos;
    private string commonResPath { get { return TransLanguageManager.resPath + "MyRoom/"; } }
	public Transform HeroinePos;
	public GameObject packageBtn,packageBtn2;
	/// <summary>
	/// Static, and reset to null on each Start, so packagePageOpen opens its share popup at most
	/// once per visit to this scene.
	/// </summary>
	public static BCLayer packagePopUp;

	private MyRoomLogic logic = new MyRoomLogic();
	
	#region unity state func

	/// <summary>
	/// Static so that handlers added while the Story scene is playing are still there when this
	/// scene starts again.
	/// </summary>
	private static event EventDelegate.Callback OnStart = null;
	/// <summary>
	/// Competition only deactivates buttons 1 and up and Ending changes no active states, so only
	/// Normal brings hidden buttons back.
	/// </summary>
	void setMyRoomState(RoomState state)
    {
        switch (state)
        {
            case RoomState.Normal:
                for (int i = 0; i < myRoomBtns.Length; i++)
                    myRoomBtns[i].SetActive(true);
                myRoomBtns[0].transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(commonResPath + "btn_p3_2_1_txt1");
                break;

            case RoomState.Competition:
                for (int i = 1; i < myRoomBtns.Length; i++)
                    myRoomBtns[i].SetActive(false);
                myRoomBtns[0].transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(commonResPath + "btn_p3_2_1_txt1");
                break;

            case RoomState.Ending:
                myRoomBtns[0].transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(commonResPath + "btn_p3_2_1_txt2");
                break;
        }
    }

    public void GoSchoolBtnClicked()
    {
        switch (Singleton<DataTable>.Instance.RoomState)
        {
            case RoomState.Normal:
                // A true result means a competition story has already been started, so the normal
                // episode is skipped, and so is the button sound at the end.
                if (CompetitionCheck())
                    return;
                // For example, Episode 4 gives "episode_4" and the story XML path
                // ".../StoryScene/xml/Episode/episode_4".
                string intro = "episode_" + Singleton<DataTable>.Instance.Episode;
                DataTable.StoryXmlPath = TransLanguageManager.dataPath + "StoryScene/xml/Episode/" + intro;
                StoryCoverManager.StoryCoverData coverData = new StoryCoverManager.StoryCoverData(StoryCoverManager.CoverType.NmEpisode, intro, null);

				// SpinOffPop and DatePop subscribe their popups before the handler below, so those
				// popups open before the episode counter moves on.
				coverData.OnCoverTouch = ()=>{
                    SpinOffPop();
				    DatePop();

					DialogueManager.OnEndDialogue += ()=>{
						// The episode is read before the increment so that the analytics key names
						// the episode just played.
						int beforeEp = Singleton<DataTable>.Instance.Episode;
						
						// These checks run on the next Start and see the incremented episode, so
						// finishing episode 2 lets packageCheck see 3.
						OnStart += reviewCheck;
						OnStart += packageCheck;
						OnStart += midAdCheck;
							Singleton<DataTable>.Instance.Episode++;
							// Finishing episode 20 sets Episode to 21, and the room switches to
							// the ending state.
							if (Singleton<DataTable>.Instance.Episode > 20)
								Singleton<DataTable>.Instance.RoomState = RoomState.Ending;

						//first time experience
                        AnalyzeTable analyzer = new AnalyzeTable();
					    // The key looks like "PLAY_EP4"; when the table has no such item, nothing
					    // is sent.
					    AnalyzeTable.AnalyzeItem item = analyzer.getItem("PLAY_EP" + beforeEp);
					    if(item!=null)
					        Day7OfferwallAds.Instance.SendFirstTimeExperience(item.ItemName);
					};

					Dictionary<string, object> param = new Dictionary<string, object>();
					param.Add("title", coverData.StoryTitle);				
					BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Story.ToString(), param);
				};

				Dictionary<string, object> coverParam = new Dictionary<string, object>();
				coverParam.Add("CoverData",coverData);
				BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.StoryCover.ToString(),coverParam);
                break;

            case RoomState.Competition:
                // 0 pushes the Competition scene, 1 and 2 play the lose and win stories through
                // CompetitionLogic, and any other value is only logged.
                switch (Singleton<DataTable>.Instance.CompResult)
                {
                    case 0:
                        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Competition.ToString());
                        break;
                    case 1:
                        CompetitionManager.CompetitionLogic compLogic = new CompetitionManager.CompetitionLogic();
                        compLogic.loseStory();
                        break;
                    case 2:
                        compLogic = new CompetitionManager.CompetitionLogic();
                        compLogic.winStory();
                        break;
                    default:
                        Debug.LogError("GoSchoolBtnClicked Competition error CompResult : " + Singleton<DataTable>.Instance.CompResult);
                        break;
                }
                break;
            case RoomState.Ending:
                string txt = TransLanguageManager.Instance.getTranslateText("ENDING_ALERT");
                string ok = TransLanguageManager.Instance.getTranslateText("ENDING_OUTSIDE");
                string cancel = TransLanguageManager.Instance.getTranslateText("COMMON_BACK");
                // Confirming runs logic.StartEnding; the cancel callback is null.
                Singleton<MasterPopUpManager>.Instance.EndingCheckPopUpOpen(txt, string.Empty, ok, cancel, (logic.StartEnding), null);
                break;
        }
        AudioController.Play("e_button");
    }

	public void GoDateBtnClicked()
	{
		// NowCoupleBoy is treated as 1-based, so 3 opens page 2, and 0 or a negative value opens
		// page 0.
		int page = 0;
		if(Singleton<DataTable>.Instance.NowCoupleBoy>0)
			page = Singleton<DataTable>.Instance.NowCoupleBoy - 1;
		
		DateManager.page = page;
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Date.ToString());
		AudioController.Play("e_button");
	}

	public void GoHisRoomBtnClicked()
	{
		Singleton<MasterPopUpManager>.Instance.HisRoomPopUpOpen();
        AudioController.Play("e_button");
    }
	
	public void GoRecordBtnClicked()
	{
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Record.ToString());
		AudioController.Play("e_button");
	}
    public void LikeCheckClick()
    {
        Singleton<MasterPopUpManager>.Instance.LikeCheckPopUpOpen();
        AudioController.Play("e_button");
	}
    
    public void LookChangeParticle()
    {
		Transform likeParticle = Resources.Load<Transform>("Particle/star1");
		// The prefab's local pose is read before instantiating and applied again after parenting,
		// because assigning parent keeps the world pose and would change the local values.
		Vector3 position = likeParticle.localPosition;
		Quaternion rotation = likeParticle.localRotation;
		Vector3 scale = likeParticle.localScale;
		Transform particle = Transform.Instantiate(likeParticle);
		particle.parent = ParticlePos;
        particle.localPosition = position;
        particle.localRotation = rotation;
        particle.localScale = scale;
        AudioController.Play("e_lookchange");
    }
    #endregion

	#region custom func
	
	/// <summary>
	/// Instantiates the heroine from the character asset bundle under HeroinePos. The prefab is
	/// deactivated first, so the clone starts inactive and is only activated after it has been
	/// parented, scaled and placed at the origin.
	/// </summary>
	void Awake()
	{
		AssetBundle characterbundle = BundleManager.BundleLogic.getAssetBundle (BundleManager.BundleName.character);
        
        Transform heroine = characterbundle.LoadAsset<GameObject>("HeroineCharacter.prefab").transform;
        heroine.gameObject.SetActive(false);
		Transform heroineInstance = Transform.Instantiate (heroine);
        heroineInstance.parent = HeroinePos;
        heroineInstance.localScale = new Vector3(1.0f, 1, 1);
        heroineInstance.localPosition = new Vector3(0, 0, 0);
        heroineInstance.gameObject.SetActive(true);
	}

    void Start()
    {
		packagePopUp = null;
				
		// Cached for reviewCheck, which runs later from OnStart.
		isUseAd = Day7ADLib.Instance.isUseDay7Ad();

        Singleton<MasterPopUpManager>.Instance.setTopUI(true, true, true, false);
        baseManager.ActiveBanner(true);
        setMyRoomState(Singleton<DataTable>.Instance.RoomState);		
		
		// Runs before the package checks because a new day clears IsPackageCheck, which lets the
		// package pages open again.
		dailyRewardCheck();		
		SA.Common.Pattern.Singleton<TimeEventManager>.Instance.CheckEvent();
		// isPackageView is static, so the package pages open automatically only on the first Start
		// after the game launches, not on every visit.
		if(!isPackageView)
		{
			if(!Singleton<DataTable>.Instance.IsPackageCheck.ContainsItem("pkg_1"))
				packagePageOpen();
			if(!Singleton<DataTable>.Instance.IsPackageCheck.ContainsItem("pkg_2"))
				packagePageOpen2();
			
			isPackageView = true;
		}
		packageBtnCheck();
		
		// Queued handlers run once, in the order they were added, and are then cleared so they do
		// not run again on a later visit.
		if(OnStart!=null)
		{
			OnStart();
			OnStart = null;
		}
		AudioController.PlayMusic("bgm_myroom");
	}

	void OnEnable()
	{
        baseManager.Instance.social.SetActive (true);
	}
	
	void OnDisable()
	{
		OnStart = null;
		
	}

	/// <summary>
	/// Grants the attendance reward only when server time was obtained and its calendar date
	/// differs from LastTime. Several missed days still give one reward of 120 gold, and LastTime
	/// moves to the current time.
	/// </summary>
	void dailyRewardCheck()
	{
		if(Singleton<TimeManager>.Instance.isSuccess)
		{
			DateTime now = Singleton<TimeManager>.Instance.Now;
			// Compares the calendar date, year included.
			if(now.Date != Singleton<DataTable>.Instance.LastTime.Date)
			{
				//날짜 지나면 초기화
				Singleton<DataTable>.Instance.IsPackageCheck.delete();

				GoldManager.gainGold(120);
				Singleton<DataTable>.Instance.LastTime = Singleton<TimeManager>.Instance.Now;
				Singleton<MasterPopUpManager>.Instance.RewardGoldPopUpOpen(TransLanguageManager.Instance.getTranslateText("MY-ROOM_ATTENDANCE"),TransLanguageManager.Instance.getTranslateText("COMMON_CELEBRATE"),120,null,true);
			}
		}
		else
			Debug.LogError("[dev] getServerTime failed");
	}

    #region CompetitionCheck
    /// <summary>
    /// CompetitionCheck calls this with the zero-based position of the episode in its list, and
    /// that value is stored as the competition number.
    /// </summary>
    void Competition(int number)
    {
        Singleton<DataTable>.Instance.RoomState = RoomState.Competition;
        Singleton<DataTable>.Instance.Competition = number;
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Competition.ToString());
    }

    /// <summary>
    /// Episodes 5, 13 and 17 map to competitions 1, 2 and 3, and a competition plays while the
    /// stored Competition value is lower. For example, Episode 13 gives idx 1, which plays
    /// "competition_2" while Competition is below 2.
    /// </summary>
    bool CompetitionCheck()
    {
        List<int> specialEp = new List<int>() { 5, 13, 17 };
        if (specialEp.Contains(Singleton<DataTable>.Instance.Episode))
        {
			int idx = specialEp.IndexOf(Singleton<DataTable>.Instance.Episode);
			if(Singleton<DataTable>.Instance.Competition < idx+1)
			{
				string comp = "competition_"+(idx+1);                
				DataTable.StoryXmlPath = TransLanguageManager.dataPath + "StoryScene/xml/Competition/" + comp;
				StoryCoverManager.StoryCoverData coverData = new StoryCoverManager.StoryCoverData(StoryCoverManager.CoverType.Competition, comp, null);
				coverData.OnCoverTouch = delegate ()
				{       
                    // When the competition story ends, the room enters the Competition state and
                    // loads the Competition scene.
                    DialogueManager.OnEndDialogue += () => Competition(idx);
                    DialogueManager.ignorePopUpCheck = true;
					Dictionary<string, object> param = new Dictionary<string, object>();
					param.Add("title", coverData.StoryTitle);
					BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Story.ToString(), param);
				};
				Dictionary<string, object> coverParam = new Dictionary<string, object>();
				coverParam.Add("CoverData",coverData);
				BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.StoryCover.ToString(),coverParam);
				
				return true;
			}
        }
        return false;
	}
	/// <summary>
	/// spinEp and spinCh are parallel lists. For example, Episode 9 is at index 2 and opens
	/// spin-off popup 4 after the story. The caller ignores the return value.
	/// </summary>
	bool SpinOffPop()
	{
		List<int> spinEp = new List<int>(){5,7,9,10,14};
		List<int> spinCh = new List<int>(){2,0,4,1,3};
		if(spinEp.Contains(Singleton<DataTable>.Instance.Episode))
		{
			int idx = spinEp.IndexOf(Singleton<DataTable>.Instance.Episode);
			
    		DialogueManager.OnEndDialogue += () => Singleton<MasterPopUpManager>.Instance.SpinOffPopUpOpen(spinCh[idx]);
			
			return true;
		}
		
		return false;
	}
	bool DatePop()
	{
		// Runs on episodes 3, 6, 11, 13 and 17 and offers one randomly chosen date item from the
		// five codes that has not been bought yet. For example, if only "302001" and "305001" are
		// unbought, unboughtIdxs is {0, 3} and the popup gets 0 or 3.
		List<int> specialEp = new List<int>(){3,6,11,13,17};
		if(specialEp.Contains(Singleton<DataTable>.Instance.Episode))
		{
            List<int> unboughtIdxs = new List<int>();
			// Only items not yet bought can be offered; unboughtIdxs holds their indices into DateCheck.
			string[] DateCheck = new string[5]{"302001","303001","304001","305001","306001"}; 
			for(int i = 0 ; i<DateCheck.Length ; i++)
			{
				if(!Singleton<DataTable>.Instance.ItemBuyList.ContainsItem( DateCheck[i]))
					unboughtIdxs.Add(i);
			}
			int idx = -1;
			if(unboughtIdxs.Count>0)
			{
                // The int overload of Range excludes its upper bound, so idx is a valid index into
                // unboughtIdxs.
                idx = UnityEngine.Random.Range(0, unboughtIdxs.Count);
                // idx is fixed here, so the popup opened after the story uses the item picked now.
                DialogueManager.OnEndDialogue += () => Singleton<MasterPopUpManager>.Instance.DatePopUpOpen(unboughtIdxs[idx]);
                
				return true;
			}
			else
            {
                
                return false;
            }
		}
		return false;
	}
	#endregion

	bool isUseAd = false;
	static bool isPackageView = false;
    void reviewCheck()
    {
        if (isUseAd)
		{
			List<int> reviewEp = new List<int>(){3,9};
			if (reviewEp.Contains(Singleton<DataTable>.Instance.Episode) && !Singleton<DataTable>.Instance.IsReview)
			{
			}
		}
    }
	void packageCheck()
	{
        // Reads the episode after the increment, so it fires when the player reaches episode 3 or
        // 9. Each package page opens only if it has not been marked today.
        List<int> packageEp = new List<int>() { 3, 9 };
        if (packageEp.Contains(Singleton<DataTable>.Instance.Episode))
        {
            if (!Singleton<DataTable>.Instance.IsPackageCheck.ContainsItem("pkg_1"))
                packagePageOpen();
			
			if(!Singleton<DataTable>.Instance.IsPackageCheck.ContainsItem("pkg_2"))
				packagePageOpen2();
        }
	}
    
	/// <summary>
	/// Opens the package popup while item 101016 is unbought. On the first call of a visit it also
	/// opens the share popup and stores MasterPopUpManager.nowpop in packagePopUp, which blocks a
	/// second share popup.
	/// </summary>
	public void packagePageOpen()
	{
        string itemCode = "101016";
		if(!Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(itemCode))
		{
			Singleton<MasterPopUpManager>.Instance.PackagePopUpOpen();
			if(packagePopUp == null)
			{
				Singleton<MasterPopUpManager>.Instance.LookChangeSharePopUpOpen(itemCode,0,-1,null);
				packagePopUp = Singleton<MasterPopUpManager>.Instance.nowpop;
			}
		}
		
	}
	
	public void packagePageOpen2()
	{
		string itemCode = "500001";
		if(!Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(itemCode))
			Singleton<MasterPopUpManager>.Instance.PackagePopUpOpen2();
			
	}
    
    /// <summary>
    /// Each package button stays visible only while its item is unbought, using the same codes as
    /// packagePageOpen and packagePageOpen2.
    /// </summary>
    public void packageBtnCheck()
    {
        string itemCode = "101016";
        packageBtn.SetActive (!Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(itemCode));

        string itemCode2 = "500001";
        packageBtn2.SetActive (!Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(itemCode2));
    }
    
	void midAdCheck()
	{
		// Compared with the episode after the increment, so the ad shows when the player reaches
		// one of these episodes.
		List<int> midADview = new List<int>(){4,7,11,13,17,19};
		if(midADview.Contains(Singleton<DataTable>.Instance.Episode))
		{
			Day7ADLib.Instance.ShowADMid();
		}
	}
	#endregion

    public class MyRoomLogic
    {
        /// <summary>
        /// Runs as the confirm callback of the ending popup. It plays the ending-choice intro, then
        /// the intro of each completed route in a fixed order, and finally moves to the Ending
        /// scene in the Select state.
        /// </summary>
        public void StartEnding()
        {
            Singleton<DataTable>.Instance.EndingState = EndingState.Start;

            EndingLogicManager endingLogic = new EndingLogicManager();
            // A completed route index r goes to slot storyCoverIdx.IndexOf(r); for example, route
            // 0 goes to slot 2 and route 1 to slot 3. Every completed index has to appear in this
            // list.
            List<int> storyCoverIdx = new List<int>() { 5, 2, 0, 1, 6, 3, 4 };
            // Empty strings mark unused slots, and the loop below skips them.
            string[] storyxmls = new string[7] { "", "", "", "", "", "", "" };
            storyxmls[0] = endingLogic.CommonEndingPath + "ending_choice_before";
            storyxmls[4] = endingLogic.CommonEndingPath + "normalending_choice";
            int[] completeIdxes = Singleton<DataTable>.Instance.LikePoint.getCompltIdxs();


            for (int i = 0; i < completeIdxes.Length; i++)
            {
                storyxmls[storyCoverIdx.IndexOf(completeIdxes[i])] = endingLogic.CommonEndingPath + endingLogic.EndingIntroXml[completeIdxes[i]];
            }

            // Slot 0 becomes the current story XML, and the non-empty slots 1 to 6 are passed on
            // in slot order as the "storys" parameter.
            DataTable.StoryXmlPath = storyxmls[0];
            List<string> completeStory = new List<string>();

            for (int i = 1; i < storyxmls.Length; i++)
                if (storyxmls[i] != string.Empty)
                    completeStory.Add(storyxmls[i]);

            // After the ending stories, the top UI and title change for route selection, and the
            // Main and Story scenes are replaced by the Ending scene.
            DialogueManager.OnEndDialogue += () =>
            {
                Singleton<MasterPopUpManager>.Instance.setTopUI(false, false, true, true);
                Singleton<MasterPopUpManager>.Instance.setTitleTxt(TransLanguageManager.Instance.getTranslateText("SELECT_ENDING"));
                Singleton<DataTable>.Instance.EndingState = EndingState.Select;
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Ending.ToString());
            };

            Dictionary<string, object> storyParam = new Dictionary<string, object>();
            storyParam.Add("storys", completeStory.ToArray());
            storyParam.Add("title", TransLanguageManager.Instance.getTranslateText("ENDING_TITLE"));
            DialogueManager.ignorePopUpCheck = true;

            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.Main.ToString(), SceneList.Story.ToString(), storyParam);
        }
    }
}
