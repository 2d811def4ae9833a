/*
 * Plays a story scene one row at a time from rows parsed out of an XML file into DialogueInfo
 * records. nextDialogue advances dIdx and applies the row's background, music and sound effect. It
 * then turns up to two direction strings into DIRECT values, runs them through DirectFx, and fills
 * the text box unless the row is a choice, answer or phone line. Choice rows set dialogueLock, so
 * taps do nothing until a choice callback (ChoiceNormal or OnChoiceDate) reaches UserChoice or
 * ChoiceDate; these save a RestoreChoice in DataTable's RestoreList, which Awake and Start use to
 * resume at that choice. Once dIdx runs past the last row, EndDialogue marks the file as read and
 * either loads the next queued XML path or closes the panel and fires OnEndDialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class DialogueManager : MonoBehaviour {
	public StoryObject obj;
	/// <summary>
	/// Rows store directions as strings that are parsed into these values by name; none must stay
	/// the first member, because the row value "0" parses as the number 0.
	/// </summary>
	public enum DIRECT
	{
		none	, //기본
		choice	, //선택지
		answer	, //다른 캐릭터로 답변 : dirDetail(캐릭터아이디)
		date_choice,//좋아요수치가 변하는 선택지 : dirDetail(ChoiceManagerID)
		minicut	, //미니컷 : dirDetail(minidataID)
		dateCut	, //데이트미니컷 : dirDetail(minidataID)
		illustOn, //일러스트팝업 : dirDetail(일러스트폴더명)
		illustOff, //일러스트해제
		illustBtn, //일러스트버튼
		InsertImage, //canvas 팝업
		ClassDoorOpen,
		elevator , //엘레베이터 : dirDetail( open / close )
		ph_alarm , //핸드폰 알람 : dirDetail( receive / send)
		ph_talk	, //핸드폰 말풍선 추가 : txt, face
		ph_end	, //핸드폰 닫기
		ch_appear,//캐릭터 등장 : 위치
		ch_move	, //캐릭터의 위치 이동 : 위치
		fade,//	화면 페이드인, 아웃 : 방향
		photo	, //화면 플래쉬 
		quiet	, //화면 흔들림
		pow		, //배경 팝스럽 --클릭
		doubleBG, // 배경 동시사용
		doubleBGEnd,
			Scar, //캐릭터 흉터
			Shake, //흔들림
	}

	public StoryManager StoryScene;


	/// <summary>
	/// One row of a story XML file; string fields keep "0" to mean empty. Ment_Detail fields hold
	/// like points on choice rows and date XML file names on date_choice rows.
	/// </summary>
	public class DialogueInfo
	{

		public string BGM = "0";

		public string BGImg = "0";

		public string Direct1 = "0";
		public string Direct2 = "0";

		public string Dir_Detail_1 = "0";
		public string Dir_Detail_2 = "0";

		public string SoundFx = "0";

		public string Name = "0";

		public string Ment1 = "0";
		public string Ment2 = "0";
		public string Ment3 = "0";
		public string Ment_Detail_1 = "0";
		public string Ment_Detail_2 = "0";
		public string Ment_Detail_3 = "0";


		public int Ch_Id;
		public int Ch_Position;
		public int Face1;
		public int Face2;
		public int Face3;
	}
	public class RestoreChoice
	{
		public string StoryXml = string.Empty;
		/// <summary>
		/// -1 in these fields marks a RestoreChoice that holds no saved choice.
		/// </summary>
		public int ChoiceNum = -1;
		public int DialogueIdx = -1;
		public string Bgm = string.Empty;
		public string BgImg = string.Empty;
		public RestoreChoice() 
		{
			StoryXml = string.Empty;
			ChoiceNum = -1;
			DialogueIdx = -1;
			Bgm = string.Empty;
			BgImg = string.Empty;
		}
		public RestoreChoice(string _StoryXml, int _ChoiceNum, int _DialogueIdx, string _Bgm, string _BgImg)
		{
			StoryXml = _StoryXml;
			ChoiceNum = _ChoiceNum;
			DialogueIdx = _DialogueIdx;
			Bgm = _Bgm;
			BgImg = _BgImg;
		}
	}
	/// <summary>
	/// The RestoreList entry this manager last added, or the one found in Awake; answer rows read
	/// its ChoiceNum to pick which reply to show.
	/// </summary>
	private RestoreChoice restoreInfo;

	private string nowStoryXmlPath = string.Empty;
	// 스토리 진행을 위한 대화 목록
	private List<DialogueInfo> Dialogue = new List<DialogueInfo> ();
	/// <summary>
	/// Starts at -1 so the first nextDialogue call shows row 0.
	/// </summary>
	private int dIdx = -1;

	string nowBgm = string.Empty;
	string nowBgImg = string.Empty;

	/// <summary>
	/// One-shot action run after the current row's text box and character are set, then cleared;
	/// Scar uses it so the scar lands on the character just loaded.
	/// </summary>
	EventDelegate.Callback OnEndStep;

	/// <summary>
	/// Static, so it outlives this component; OnDisable and ClearOnEndDialogue clear it.
	/// </summary>
	public static event EventDelegate.Callback OnEndDialogue;

	/// <summary>
	/// When true, EndDialogue skips StoryScene.popUpCheck; OnDisable sets it back to false.
	/// </summary>
	public static bool ignorePopUpCheck;

	AssetBundle bundleBg;

	private bool isProcess = false;
	/// <summary>
	/// Set by choice and date_choice rows; while true, nextDialogue ignores every call.
	/// </summary>
	private bool dialogueLock = false;

	/// <summary>
	/// XML paths played in order after the current file ends, one per EndDialogue call.
	/// </summary>
	Queue<string> nextStory = new Queue<string>();

	// 캐릭터 로드 예외처리
	bool isCharacterLoadException {
		// While the phone is open or a story layer is showing, setDialogueBox removes characters
		// instead of loading them.
		get { 
			// 핸드폰이 켜저있거나 스토리씬 레이어가 열려있을때
			return (obj.phone.gameObject.activeSelf || StoryScene.GetLayerCount() > 0);
		}
	}
	//대화 진행
	public void nextDialogue()
	{
		// While locked, a tap cannot move past an unanswered choice.
		if(!dialogueLock)
			{

				if(obj.Pow.activeSelf){obj.Pow.SetActive(false);}
				dIdx++;

				// Checked after the increment, so the call that steps past the last row ends the
				// file.
				if(IsEndDialogue)
				{
					
					EndDialogue();
					return;
				}



				// "0" keeps the current background; the name is kept in nowBgImg so restore and
				// skip can show it again.
				if(Dialogue[dIdx].BGImg != "0")
				{
					nowBgImg = Dialogue[dIdx].BGImg;
					BgChange(Dialogue[dIdx].BGImg);
				}

				if(Dialogue[dIdx].BGM != "0")
				{
					nowBgm = Dialogue[dIdx].BGM;
					// Music restarts only when the row names a different track, so repeating the
					// same BGM does not cut it off.
					if(AudioController.GetCurrentMusic() != null)
					{
						if( AudioController.GetCurrentMusic().audioID != Dialogue[dIdx].BGM){
							AudioController.PlayMusic(nowBgm);
						}
					}else{
						AudioController.PlayMusic(nowBgm);
					}

				}
				
				if(Dialogue[dIdx].SoundFx != "0")
				{
					AudioController.Play(Dialogue[dIdx].SoundFx);

				}
				
				
				DIRECT tempDirect1 = DIRECT.none;
				DIRECT tempDirect2 = DIRECT.none;


				// An unknown name is logged and the direction stays none, so the row still shows
				// as plain text.
				if(Enum.IsDefined(typeof(DIRECT), Dialogue[dIdx].Direct1) || Dialogue[dIdx].Direct1 == "0")
				{
					tempDirect1 = (DIRECT)Enum.Parse(typeof(DIRECT), Dialogue[dIdx].Direct1);
				}else{
					Debug.LogError("[lego]nextDialogue DIRECT error. dIdx : " + dIdx + "/Direct1 : " + Dialogue[dIdx].Direct1);
				}
				if(Enum.IsDefined(typeof(DIRECT), Dialogue[dIdx].Direct2) || Dialogue[dIdx].Direct2 == "0")
				{
					tempDirect2 = (DIRECT)Enum.Parse(typeof(DIRECT), Dialogue[dIdx].Direct2);
				}else{
					Debug.LogError("[lego]nextDialogue DIRECT error. dIdx : " + dIdx + "/Direct2 : " + Dialogue[dIdx].Direct2);
				}
					
				//특수효과
				DirectFx(tempDirect1, Dialogue[dIdx].Dir_Detail_1);
				// Direct1 runs before Direct2, and both run before the text box is filled.
				DirectFx(tempDirect2, Dialogue[dIdx].Dir_Detail_2);


				// 선택지이면 대화창을 표시하지 않음
				bool showDialogueBox = ((tempDirect1 != DIRECT.ph_talk) && (tempDirect1 != DIRECT.choice)  && (tempDirect1 != DIRECT.date_choice) && (tempDirect1 != DIRECT.answer) && 
				                  (tempDirect2 != DIRECT.ph_talk) && (tempDirect2 != DIRECT.choice) && (tempDirect2 != DIRECT.date_choice) && (tempDirect2 != DIRECT.answer));


				// Example: Direct1 "ch_appear" with Direct2 "0" shows the box; Direct1 "choice"
				// skips it, since the choice UI shows the options.
				if(showDialogueBox)
				{
					//기본 대화
					setDialogueBox(Dialogue[dIdx].Name, Dialogue[dIdx].Ment1, Dialogue[dIdx].Face1, Dialogue[dIdx].Ch_Id, Dialogue[dIdx].Ch_Position);
				}

				// Cleared after running so it fires for one row only.
				if (OnEndStep != null) {
					OnEndStep ();
					OnEndStep = null;
				}


			}

	}

	// 지시를 수행합니다 (fx : 지시할 종류, dirDetail : 옵션 등)
	private void DirectFx (DIRECT fx, string dirDetail) {
		// minicut, dateCut and InsertImage pass a callback that calls nextDialogue, so those
		// popups move the story on when they close.
		switch(fx)
		{
		case DIRECT.none:
			break;
		case DIRECT.choice:
			// Locked until ChoiceNormal runs through UserChoice.
			dialogueLock = true;

			int maxIdx = 0;
			int[] choiceArray = new int[3] {
				int.Parse(Dialogue[dIdx].Ment_Detail_1),
				int.Parse(Dialogue[dIdx].Ment_Detail_2),
				int.Parse(Dialogue[dIdx].Ment_Detail_3)
			};
			// maxIdx ends as the index of the first entry with the largest point value.
			for (int i = 0; i < choiceArray.Length; i++) {
				if (choiceArray[i] > choiceArray[maxIdx]) {
					maxIdx = i;
				}
			}

			// The choice is aimed at the next row's character, so a choice row cannot be the last
			// row in the file.
			int targetChIdx = Dialogue[dIdx + 1].Ch_Id;

			obj.choice.setChoice3(Dialogue[dIdx].Ment1, Dialogue[dIdx].Ment2, Dialogue[dIdx].Ment3, maxIdx, targetChIdx);
			// The choice UI calls ChoiceNormal with the picked index, 0 to 2.
			obj.choice.del = ChoiceNormal;
			obj.choice.gameObject.SetActive(true);
			break;
		case DIRECT.answer:
			// Uses the option saved when the earlier choice was made; this row's Ment1 to Ment3
			// hold the reply to each option.
			AnswerNormal(restoreInfo.ChoiceNum);
			break;
		case DIRECT.date_choice:
			{
				dialogueLock = true;
				//분기 아이디 분석부분
				Dictionary<int, string> choiceMAP = Singleton<ShopManager>.Instance.costChoiceID;
				// dirDetail is a key into the shop's cost map. An item already in ItemBuyList
				// costs 0, so OnChoiceDate skips the purchase popup; otherwise its price and item
				// id are stored for the purchase.
				int choiceID = int.Parse(dirDetail);
				if (Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(choiceMAP[choiceID])) {
					dateCost = 0;
				} else {
					dateCost = int.Parse(Singleton<ShopManager>.Instance.getShopItemData[choiceMAP[choiceID]].price);
					dateItemID = choiceMAP[choiceID];
				}
				obj.choice.setChoice2(Dialogue[dIdx].Ment1, Dialogue[dIdx].Ment2, dateCost);
				obj.choice.del = OnChoiceDate;
				obj.choice.gameObject.SetActive(true);
			}
			break;
		case DIRECT.minicut:
			// nextDialogue is passed as the close callback, so the story waits until the minicut
			// is dismissed.
			Singleton<MasterPopUpManager>.Instance.MinicutPopUpOpen(dirDetail, nextDialogue);
			break;
		case DIRECT.dateCut:
			// The banner is hidden for the date minicut and shown again in the close callback.
			baseManager.ActiveBanner(false);
			Singleton<MasterPopUpManager>.Instance.DateMinicutPopUpOpen(dirDetail, delegate
            {
                nextDialogue();
                baseManager.ActiveBanner(true);
            });
			break;
		case DIRECT.illustOn:
			baseManager.ActiveBanner(false);
            // The callback runs on a screen touch through Illust.OnScreenTouch and brings back the
            // back button, dialogue panel and banner that are hidden below.
            obj.illust.setIllustPopUp(dirDetail, delegate
            {
                Singleton<MasterPopUpManager>.Instance.backBtn.SetActive(true);
                obj.DialoguePanel.SetActive(true);
                baseManager.ActiveBanner(true);
            });
            Singleton<MasterPopUpManager>.Instance.backBtn.SetActive (false);
			obj.DialoguePanel.SetActive (false);
			obj.illust.gameObject.SetActive (true);
            break;
		case DIRECT.illustOff:
			obj.illust.gameObject.SetActive(false);
            break;
        case DIRECT.InsertImage:
            Singleton<MasterPopUpManager>.Instance.InsertImagePopUpOpen (dirDetail, nextDialogue);
            break;
		case DIRECT.ClassDoorOpen:
			// Characters are hidden while the animation starts and shown again 0.1 seconds later
			// through delayExecute.
			obj.Character.gameObject.SetActive(false);
			obj.DialoguePanel.GetComponent<Animator>().PlayInFixedTime("ClassDoorOpen");
			delayExecute(delegate
				{
					obj.Character.gameObject.SetActive(true);
				} , 0.1f);
			break;
		case DIRECT.elevator:
			if(dirDetail == "open")
			{
				obj.Character.gameObject.SetActive(false);
				obj.DialoguePanel.GetComponent<Animator>().PlayInFixedTime("ElevatorOpen");
				delayExecute(delegate
					{
						obj.Character.gameObject.SetActive(true);
					} , 0.1f);
			}else if(dirDetail == "close"){
				obj.DialoguePanel.GetComponent<Animator>().PlayInFixedTime("ElevatorClose");
			}else{
				Debug.LogError("DirectFx DIRECT.elevator error dirDetail : " + dirDetail);
			}
			break;
		case DIRECT.ph_alarm:
			// Only "receive" and "send" pick an alarm text; any other detail is logged and no
			// alarm shows.
			if(dirDetail == "receive")
			{
				obj.ph_Alarm.AlarmOn(TransLanguageManager.Instance.getTranslateText("STORY_SNS-ALERT"));
			}else if(dirDetail == "send"){
				obj.ph_Alarm.AlarmOn(TransLanguageManager.Instance.getTranslateText("STORY_SNS-SEND"));
			}else{
				Debug.LogError("DirectFx DIRECT.ph_alarm : detail error" + dirDetail);
			}
			break;
		case DIRECT.ph_talk:
			// "me" adds the player's own message with no name; any other detail adds a named
			// message with the row's character id. The fullName and userName placeholders are
			// replaced in both.
			if(dirDetail == "me")
			{
				obj.phone.addMessage (Dialogue [dIdx].Ment1.Replace ("fullName", Singleton<DataTable>.Instance.fullName).Replace ("userName", Singleton<DataTable>.Instance.UserName));
			}else{
				obj.phone.addMessage (Dialogue [dIdx].Name.Replace ("fullName", Singleton<DataTable>.Instance.fullName).Replace ("userName", Singleton<DataTable>.Instance.UserName), Dialogue [dIdx].Ment1.Replace ("fullName", Singleton<DataTable>.Instance.fullName).Replace ("userName", Singleton<DataTable>.Instance.UserName), Dialogue [dIdx].Ch_Id);
			}

			// Clears the name tag and text, since the line is shown on the phone.
			setDialogueBox(string.Empty, string.Empty);
		
			break;
		case DIRECT.ph_end:
			obj.phone.gameObject.SetActive(false);
		break;
		case DIRECT.ch_appear:
			obj.Character.CharacterAppearAni(Dialogue[dIdx].Ch_Position);
		break;
		case DIRECT.ch_move:
			obj.Character.CharacterMoveAni(Dialogue[dIdx].Ch_Position);
		break;
		case DIRECT.fade:
			// Accepts "in", "out" and "outin"; "outin" calls the baseManager instance found in the
			// scene rather than a static method.
			if( dirDetail == "in")
			{
				baseManager.FadeIn();
			}else if( dirDetail == "out"){
				baseManager.FadeOut();
			}else if( dirDetail == "outin"){
				GameObject.FindObjectOfType<baseManager>().FadeInOut();
			}else{
				Debug.LogError("DirectFx DIRECT.fade : detail error" + dirDetail);
			}
		break;

		case DIRECT.photo:
			obj.DialoguePanel.GetComponent<Animator>().PlayInFixedTime("Photo");
		break;
		case DIRECT.quiet:
		break;
		case DIRECT.pow:
			obj.Pow.SetActive(true);
		break;
		case DIRECT.doubleBG:
			// Loads the second background from the same bg bundle by dirDetail plus ".png" before
			// playing the blend animation.
			obj.bg2.sprite2D = bundleBg.LoadAsset<Sprite>(dirDetail + ".png");
			obj.bg.PlayInFixedTime("DoubleBg");
		break;
		case DIRECT.doubleBGEnd:
			obj.bg.PlayInFixedTime ("DoubleBgEnd");
		break;
		
		case DIRECT.Scar:
			
			// Deferred to OnEndStep so it runs after setDialogueBox has loaded this row's
			// character; "band" selects scar 1, anything else scar 0.
			OnEndStep = delegate {
				if (dirDetail == "band") {
					obj.Character.ScarOnCharacter(1);
				} else {
					obj.Character.ScarOnCharacter(0);
				}
			};
			break;
		case DIRECT.Shake:
			// Sets the camera shake strength to 0.3 and enables the camera component that applies
			// it.
			obj.camera.shake = 0.3f;
			obj.camera.enabled = true;
			break;
		}
	}
	private void setDialogueBox(string name, string ment) 
	{

		// An empty name hides the name tag and does not change the label.
		if(name == string.Empty)
		{
			obj.nameTag.SetActive(false);
		}else{
			obj.nameTagLabel.text = name;
			obj.nameTag.SetActive(true);
		}

		obj.mentBoxLabel.text = ment;
	}
	private void setDialogueBox(string _name, string _ment, int _face, int _chIdx, int _pos)
	{
		// "0" becomes empty. A name of exactly "fullName" becomes the player's full name, while
		// the text has both placeholders replaced wherever they appear.
		string name =  _name != "0" ?  _name : string.Empty;
		if(name == "fullName")
		{
			name = Singleton<DataTable>.Instance.fullName;
		}
		string ment = _ment != "0" ?  _ment.Replace ("fullName", Singleton<DataTable>.Instance.fullName).Replace ("userName", Singleton<DataTable>.Instance.UserName) : string.Empty;

		setDialogueBox(name, ment);

		// 캐릭터 이미지 변경
		if(_chIdx != 0 && !isCharacterLoadException )
		{
			// chPrefabName is indexed from zero, so Ch_Id 1 reads entry 0; a blank prefab name
			// clears the characters instead of loading. Ch_Id 0 or a load exception also clears
			// them.
			if (DataTable.chPrefabName [_chIdx-1] != string.Empty) {
				obj.Character.loadCharacter (_chIdx, _pos);
				obj.Character.setCharacterFace (_face);
			} else {
				obj.Character.deleteAllCharacter();
			}
		}else{
			obj.Character.deleteAllCharacter();
		}
	}
	private void BgChange(string imgName)
	{
		// Sprites are looked up by name plus ".png" in the bg bundle loaded in Awake, then the
		// change animation plays.
		obj.bg1.sprite2D = bundleBg.LoadAsset<Sprite>(imgName + ".png");
		obj.DialoguePanel.GetComponent<Animator>().PlayInFixedTime("BgChange");
	}

	/// <summary>
	/// Shows the picked option's text and face as a normal line, or hands date rows to ChoiceDate.
	/// It is reached from ChoiceNormal and from restoreStory, which replays a saved choice without
	/// adding like points again.
	/// </summary>
	public void UserChoice(int idx)
	{
		List<string> direction = new List<string>()
		{
			Dialogue[dIdx].Direct1,
			Dialogue[dIdx].Direct2
		};
		// The raw direction strings are compared by enum name, since the parsed values from
		// nextDialogue are not kept.
		if(direction.Contains(DIRECT.choice.ToString()))
		{
			string[] ment = new string[]
			{
				Dialogue [dIdx].Ment1,
				Dialogue [dIdx].Ment2,
				Dialogue [dIdx].Ment3
			};
			int[] face = new int[]
			{
				Dialogue[dIdx].Face1,
				Dialogue[dIdx].Face2,
				Dialogue[dIdx].Face3
			};
			obj.choice.CloseChoice();
			setDialogueBox(Dialogue[dIdx].Name, ment[idx], face[idx], Dialogue[dIdx].Ch_Id, Dialogue[dIdx].Ch_Position);
		}
		else if (direction.Contains(DIRECT.date_choice.ToString()))
		{
			// ChoiceDate releases the lock before moving on; a choice it opens keeps its own lock.
			ChoiceDate(idx);
			// Returns early so the lock is not cleared a second time after ChoiceDate has already
			// moved the story on.
			return;
		}
		else
		{
			Debug.LogError("DialogueManager UserChoice error. Not choice : " + direction);
		}
		
		// The lock is released for every other outcome, including the error path, so the story
		// cannot stay frozen.
		dialogueLock=false;
	}

	public void ChoiceNormal(int idx)
	{
		string[] likePoints = new string[]
		{
			Dialogue [dIdx].Ment_Detail_1,
			Dialogue [dIdx].Ment_Detail_2,
			Dialogue [dIdx].Ment_Detail_3
		};

		// Like points go to index Ch_Id minus 2 of the next row. Example: next row Ch_Id 3 and
		// pick 1 with Ment_Detail_2 "5" gives addPoint(1, 5).
		int index = Dialogue[dIdx + 1].Ch_Id - 2;
		Singleton<DataTable>.Instance.LikePoint.addPoint(index, int.Parse(likePoints[idx]));
        // The restore entry is saved before UserChoice, so a reload replays this pick.
        setRestoreStory(idx);
		UserChoice (idx);
	}
	public void AnswerNormal(int idx)
	{
		string[] ment = new string[]
		{
			Dialogue [dIdx].Ment1,
			Dialogue [dIdx].Ment2,
			Dialogue [dIdx].Ment3
		};

		int[] face = new int[]
		{
			Dialogue[dIdx].Face1,
			Dialogue[dIdx].Face2,
			Dialogue[dIdx].Face3
		};

		// idx is the saved ChoiceNum, so the reply matches the option picked earlier.
		setDialogueBox(Dialogue[dIdx].Name, ment[idx], face[idx], Dialogue[dIdx].Ch_Id, Dialogue[dIdx].Ch_Position);
	}

	/// <summary>
	/// Set by the date_choice row in DirectFx and read when the player picks.
	/// </summary>
	int dateCost = 0;
	string dateItemID = string.Empty;
	public void OnChoiceDate(int idx)
	{
		// Only option 0 can cost gold. No cancel callback is passed, so declining leaves
		// dialogueLock set and the choice in place.
		if(idx == 0 && dateCost > 0)
		{
			string title = TransLanguageManager.Instance.getTranslateText("SELECTION_BUY");
			string ok = TransLanguageManager.Instance.getTranslateText("COMMON_BUY");
			string cancel = TransLanguageManager.Instance.getTranslateText("COMMON_CANCEL_2");
			Singleton<MasterPopUpManager>.Instance.OkCancelPopOpen(title, string.Empty, ok, cancel, delegate
				{
					// Inside loseGold's callback the item is recorded as bought and the story
					// moves on, then retention events are sent with the shop item name and, if an
					// ITEM_ entry exists, its analyze name.
					GoldManager.loseGold(dateCost, delegate
						{
							Singleton<DataTable>.Instance.ItemBuyList.addItem(dateItemID);
							ChoiceDate(idx);
      
                            Day7OfferwallAds.Instance.SendRetention(Singleton<ShopManager>.Instance.getShopItemData[dateItemID].name);

                            AnalyzeTable template = new AnalyzeTable();
                            AnalyzeTable.AnalyzeItem data = template.getItem("ITEM_" + dateItemID);
    
                            if (data != null)
                            {
                                Day7OfferwallAds.Instance.SendRetention(data.ItemName);
                            }
					});
				});
		}
		else
		{
			ChoiceDate(idx);
		}
	}

	private void ChoiceDate(int idx) {
        // Saved before anything else so a reload replays this date pick.
        setRestoreStory(idx);

		string[] xmlPath = new string[]
		{
			Dialogue [dIdx].Ment_Detail_1,
			Dialogue [dIdx].Ment_Detail_2
		};
		if(idx == 0)
		{
			// Dir_Detail_1 holds a character id; minus 2 gives the like index, e.g. "4" gives 2.
			// The IsDateLikeCheck flag grants the 10 point date bonus only the first time.
			int targetIdx = int.Parse(Dialogue[dIdx].Dir_Detail_1) - 2;
			if(!Singleton<DataTable>.Instance.IsDateLikeCheck[2,targetIdx])
			{
				
				int[] chIdArray = new int[] {targetIdx + 2};
				int[] likeArray = new int[]{10};

				Singleton<DataTable>.Instance.LikePoint.addPoint(targetIdx, likeArray[0]);
				Singleton<DataTable>.Instance.IsDateLikeCheck[2,targetIdx] = true;

				Singleton<MasterPopUpManager>.Instance.RewardLikePopUpOpen(chIdArray, likeArray, null);
			}

			RecordManager.RecordData rData = new RecordManager.RecordData ();
			// The album unlock and minicut button wait for OnEndDialogue, which fires only after
			// every queued file has finished.
			OnEndDialogue += delegate {
				Singleton<DataTable>.Instance.AlbumUnLock[targetIdx,(int)RecordManager.UnLockInfo.NormalDate] = true;
				Singleton<MasterPopUpManager>.Instance.DateMinicutBtnPopUpOpen (rData.Dt_MinicutList [targetIdx]);
			};
		}

		obj.choice.CloseChoice();
        string dateXmlFolder = TransLanguageManager.dataPath + "StoryScene/xml/Date/";
        // The picked date file is queued rather than loaded, so it plays after the current file
        // and any paths queued before it.
        nextStory.Enqueue(dateXmlFolder+xmlPath[idx]);
        dialogueLock = false;
		// Cleared before calling nextDialogue, which would otherwise ignore the call.
		nextDialogue();
	}


    /// <summary>
    /// Removes the entry this manager added last before adding the new one, so one scene keeps one
    /// saved choice.
    /// </summary>
    private void setRestoreStory(int choice) {
        if (restoreInfo != null) {
            Singleton<DataTable>.Instance.RestoreList.remove(restoreInfo);
        }
        Singleton<DataTable>.Instance.RestoreList.add(restoreInfo = new RestoreChoice(nowStoryXmlPath, choice, dIdx, nowBgm, nowBgImg));
    }
    /// <summary>
    /// Brings back the saved music and background, puts dIdx on the choice row, and replays the
    /// pick through UserChoice.
    /// </summary>
    private void restoreStory(RestoreChoice restore) {
        nowBgm = restore.Bgm;
        nowBgImg = restore.BgImg;
        dIdx = restore.DialogueIdx;
        AudioController.PlayMusic(nowBgm);
        BgChange(nowBgImg);
        UserChoice(restore.ChoiceNum);
    }
	// Use this for initialization
	private void Awake() {
		// The bg bundle is kept for every later background load; the file to play comes from the
		// static DataTable.StoryXmlPath.
		bundleBg = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.bg);
        nowStoryXmlPath = DataTable.StoryXmlPath;
        loadStory(nowStoryXmlPath);
        if (Singleton<DataTable>.Instance.RestoreList.ContainsStoryXml(nowStoryXmlPath)) {
            restoreInfo = Singleton<DataTable>.Instance.RestoreList.getRestoreChoice(nowStoryXmlPath);
        }
    }
    private void Start() {
        // Resumes at a saved choice if one exists for this file, otherwise starts at row 0.
        if (restoreInfo != null) {
            restoreStory(restoreInfo);
        } else {
            nextDialogue();
        }
    }
    private void OnDisable() {
        // Static state outlives this component, so the fade duration, end event and popup flag are
        // reset here.
        baseManager.fadeDuration = 0.5f;
        if (OnEndDialogue != null) {
            OnEndDialogue = null;
        }
        ignorePopUpCheck = false;
    }
	public bool IsEndDialogue 
	{
		get {return (dIdx >= Dialogue.Count);}
	}
	public void resetDIdx()
	{
		dIdx = -1;
	}

	public void ClearOnEndDialogue()
	{
		if (OnEndDialogue != null) {
			OnEndDialogue = null;
		}
	}
    public void loadStory(string xmlPath)
    {
        // The skip button shows only for files already in ReadXmlList. dIdx is not reset here;
        // callers call resetDIdx.
        nowStoryXmlPath = xmlPath;
        if (Singleton<DataTable>.Instance.ReadXmlList.ContainsItem(xmlPath)) {
            obj.SkipBtn.SetActive(true);
        } else {
            obj.SkipBtn.SetActive(false);
        }
        Dialogue = XmlParser.Read<DialogueInfo>(xmlPath);
    }
	public void EnqueueStorys(string[] xmlPaths)
	{
		for(int i=0 ; i<xmlPaths.Length ; i++)
		{
			nextStory.Enqueue(xmlPaths[i]);
		}
	}

	public void EndDialogue()
	{
        // Marked as read before chaining, so replaying this file later shows the skip button.
        Singleton<DataTable>.Instance.ReadXmlList.addItem(nowStoryXmlPath);

		if(nextStory.Count>0)
        {
            loadStory(nextStory.Dequeue());
			resetDIdx();
			nextDialogue();
        }
		else
		{
			obj.DialoguePanel.SetActive(false);
			obj.Character.deleteAllCharacter();
            // The story is finished, so its saved choice is dropped and a later visit starts from
            // the beginning.
            if (restoreInfo != null) {
                Singleton<DataTable>.Instance.RestoreList.remove(restoreInfo);
                restoreInfo = null;
            }

            if (OnEndDialogue != null) {
				OnEndDialogue();
				OnEndDialogue = null;
			}

            if (!ignorePopUpCheck) {
                StoryScene.popUpCheck();
            }
		}
	}

	public void SkipBtnClick() {
        AudioController.Play("e_button");
        obj.phone.gameObject.SetActive(false);

        // Background and music are tracked while scanning so the last values before the stop point
        // can be applied once.
        string tempbgImg = nowBgImg;
        string tempbgm = nowBgm;

        dIdx++;
        // Scans forward from the next row and stops at the first row whose Direct1 or Direct2 is
        // choice or date_choice, or at the end of the list.
        while (true) {
            if (IsEndDialogue) {
                break;
            }

            if (Dialogue[dIdx].BGImg != "0") {
                tempbgImg = Dialogue[dIdx].BGImg;
            }

            if (Dialogue[dIdx].BGM != "0") {
                tempbgm = Dialogue[dIdx].BGM;
            }

            DIRECT tempDirect1 = DIRECT.none;
            DIRECT tempDirect2 = DIRECT.none;

            if (Enum.IsDefined(typeof(DIRECT), Dialogue[dIdx].Direct1) || Dialogue[dIdx].Direct1 == "0") {
                tempDirect1 = (DIRECT)Enum.Parse(typeof(DIRECT), Dialogue[dIdx].Direct1);
            } else {
                Debug.LogError("[lego]nextDialogue DIRECT error. dIdx : " + dIdx + "/Direct1 : " + Dialogue[dIdx].Direct1);
            }
            if (Enum.IsDefined(typeof(DIRECT), Dialogue[dIdx].Direct2) || Dialogue[dIdx].Direct2 == "0") {
                tempDirect2 = (DIRECT)Enum.Parse(typeof(DIRECT), Dialogue[dIdx].Direct2);
            } else {
                Debug.LogError("[lego]nextDialogue DIRECT error. dIdx : " + dIdx + "/Direct2 : " + Dialogue[dIdx].Direct2);
            }


            switch (tempDirect1) {
                case DIRECT.choice:
                    break;
                case DIRECT.date_choice:
                    break;
                default:
                    if ((tempDirect2 != DIRECT.choice) && (tempDirect2 != DIRECT.date_choice)) {
                        dIdx++;
                        continue;
                    }
                    break;
            }

            nowBgImg = tempbgImg;
            BgChange(nowBgImg);
            nowBgm = tempbgm;
            AudioController.PlayMusic(nowBgm);

            // Steps back two rows and clears the directions of the row before the choice, except
            // doubleBG, so the two nextDialogue calls show that row without its effects and then
            // open the choice. Example: choice at row 10 gives dIdx 8, row 9 cleared, then rows 9
            // and 10.
            dIdx -= 2;
            if (Dialogue[dIdx + 1].Direct1 != DIRECT.doubleBG.ToString()) {
                Dialogue[dIdx + 1].Direct1 = "0";
            }
            if (Dialogue[dIdx + 1].Direct2 != DIRECT.doubleBG.ToString()) {
                Dialogue[dIdx + 1].Direct2 = "0";
            }

            nextDialogue();
            nextDialogue();

            return;
        }

        nowBgImg = tempbgImg;
        BgChange(nowBgImg);
        nowBgm = tempbgm;
        AudioController.PlayMusic(nowBgm);

        // With no choice found dIdx equals Count, so this shows the last row with its directions
        // cleared and the second call ends the file.
        dIdx -= 2;
        Dialogue[dIdx + 1].Direct1 = Dialogue[dIdx + 1].Direct2 = "0";

        nextDialogue();
        nextDialogue();
    }

	void delayExecute(EventDelegate.Callback del, float time)
	{
		// Runs the callback after the given seconds through a coroutine on this component.
		StartCoroutine (delayRoutine (del, time));
	}

	IEnumerator delayRoutine(EventDelegate.Callback del, float time)
	{
		yield return new WaitForSeconds (time);
		del ();
	}
}
