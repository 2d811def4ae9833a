using UnityEngine;
using System.Collections.Generic;
/*************************************
 * Ending 로직을 DataTable에 넣어놓았지만 문맥상 맞지 않다고 생각해서 별도로 생성
 *************************************/
public class EndingLogicManager{
	/* Ending Path */
	public readonly string CommonEndingPath = TransLanguageManager.dataPath + "StoryScene/xml/Ending/";
	/// <summary>
	/// EndingIntroXml, EndingXml and EndingIllust are parallel, one entry per ending index, with
	/// the normal ending last.
	/// </summary>
	public readonly string[] EndingIntroXml = {
		"ending_choice_jihyunho",
		"ending_choice_kangahun",
		"ending_choice_seojuho",
		"ending_choice_choiseunghyun",
		"ending_choice_jungjisung",
		"normalending_choice",
	};
	/* 555v2 Normal Ending | Select BadEnd*/
	public readonly string[] EndingXml = {
		"happyending_jihyunho",
		"happyending_kangahun",
		"happyending_seojuho",
		"happyending_choiseunghyun",
		"happyending_jungjisung",
		"normalending",
	};
	public readonly string[] EndingIllust = {
		"illust_2",
		"illust_4",
		"illust_6",
		"illust_8",
		"illust_10",
		"illust_11",
	};
	public EndingLogicManager() { }
	public void LoadEnding(int eIdx, bool isAlbum = false){
		// The last index is the normal ending; any lower index is a boy ending. Out-of-range
		// indexes do nothing. With six entries, 0 to 4 go to BoyEnd and 5 goes to NormalEnd.
		if(eIdx < EndingXml.Length - 1) { BoyEnd(eIdx, isAlbum); }
		else if(eIdx == EndingXml.Length - 1) { NormalEnd(isAlbum); }
	}
	
	private void NormalEnd(bool isAlbum = false)
	{
		
		DataTable.StoryXmlPath = CommonEndingPath + EndingXml[EndingXml.Length - 1];

		DialogueManager.OnEndDialogue += delegate {
			Singleton<MasterPopUpManager>.Instance.IllustBtnPopUpOpen(EndingIllust[EndingIllust.Length - 1],delegate {
				// Progress is reset only after the player closes the final illustration popup, and not on an album replay.
				if (!isAlbum) { clearData(); }
			});
		};

		string message = TransLanguageManager.Instance.getTranslateText("ENDING_NORMAL-END");

		Dictionary<string, object> param = new Dictionary<string, object>(){
			{"title", message}
		};
		/* 버튼 누르면 해당 데이터에 맞춰서 진행 */
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.Main.ToString(), SceneList.Story.ToString(), param);
	}

	private void BoyEnd(int idx, bool isAlbum = false)
	{
		// 사보텐 완결 여부
		bool isCompleteEnding = Singleton<DataTable>.Instance.AlbumUnLock[idx, (int)RecordManager.UnLockInfo.Ending];
		/* string Path Setting */
		DataTable.StoryXmlPath = CommonEndingPath + EndingXml[idx];

		// 엔딩 사보텐이 완결되지 않았으면 DialogueManager에서는 ignorePopUpCheck 플래그가 true로 설정됩니다.
		if (isCompleteEnding == false) { DialogueManager.ignorePopUpCheck = true; }

		string happyEndFormat = TransLanguageManager.Instance.getTranslateText("ENDING_HAPPY-END");
		// The name comes from EndingSelect, not idx; the caller must set EndingSelect first, as
		// EndingBtnClick does.
		string boyName = TransLanguageManager.Instance.getTranslateText(TranslateKey.BoyFriendlyNamesKey[Singleton<DataTable>.Instance.EndingSelect]);
		string message = string.Format(happyEndFormat, boyName);

		Dictionary<string, object> param = new Dictionary<string, object>(){
			{"title", message}
		};
		// Album replay only shows the illustration; it skips the propose item, reset and spin-off
		// popup.
		if (isAlbum) {
			DialogueManager.OnEndDialogue += delegate
			{
				Singleton<MasterPopUpManager>.Instance.IllustBtnPopUpOpen(EndingIllust[idx]);
			};
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Story.ToString(), param, 0.5f);
		} else {
			DialogueManager.OnEndDialogue += delegate
			{
				/* 청혼시스템 만들어졌던 거 없으면 만들고 */
				if(!Singleton<DataTable>.Instance.IsPropose[idx])
				{
					/* 청혼 시스템 사용에 대한 바탕팝업 */
					Singleton<MasterPopUpManager>.Instance.ProposePopUpOpen(idx);
				}

				// 일러스트
				Singleton<MasterPopUpManager>.Instance.IllustBtnPopUpOpen(EndingIllust[idx], delegate
				{
					/* 청혼시스템 팝업 띄우면 Demo에서 없애줌 */
					if (BCSceneManager.Instance.CurrentScene().name != SceneList.Record.ToString())
					{
						HisRoomManager.HisRoomLogic hLogic = new HisRoomManager.HisRoomLogic(idx);
						Singleton<DataTable>.Instance.ItemBuyList.addItem(hLogic.boyItemIDs[idx, 1]);
						Singleton<DataTable>.Instance.IsPropose[idx] = true;

						/* 팝업 띄우면서 데이터 초기화하기 */
						clearData();

						// Set after clearData, so the completion flag survives the reset.
						Singleton<DataTable>.Instance.AlbumUnLock[idx, (int)RecordManager.UnLockInfo.Ending] = true;
					}
				});

				// 엔딩이 완결되지 않았습니다. 라는 메세지를 띄우고 다시 Main으로 돌아갑니다.
				if (isCompleteEnding == false)
				{
					Singleton<MasterPopUpManager>.Instance.SpinOffPopUpOpen(idx, delegate
					{
						/* HisRoom에서 스핀오프 대화 */
						BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.Main.ToString(), SceneList.HisRoom.ToString());
					}, delegate
					{
						/* 엔딩 씬dp 방에서 스핀오프 대화 누르면 끔 */
						BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POPFORNAME, SceneList.Main.ToString(), null, 0.5f);
					});
				}
				// 광고를 보고 메인씬으로 돌아갑니다. 
				MainManager.isMidAD = true;
			};
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.Main.ToString(), SceneList.Story.ToString(), param);
		}
	}

	private void clearData()
	{
		// Resets the playthrough, while purchases, albums, propose flags and IsHasEnding are kept.
		Singleton<DataTable>.Instance.IsNewGame = true;
		Singleton<DataTable>.Instance.LastName = string.Empty;
		Singleton<DataTable>.Instance.UserName = string.Empty;
		Singleton<DataTable>.Instance.LikePoint.delete();
		Singleton<DataTable>.Instance.RestoreList.delete();
		Singleton<DataTable>.Instance.RoomState = MyRoomManager.RoomState.Normal;
		/* ======= EpisodeSceneManager에 묶인 데이터 초기화 ======= */
		Singleton<DataTable>.Instance.Episode = 1;
		Singleton<DataTable>.Instance.Competition = 0;
		Singleton<DataTable>.Instance.CompResult = 0;
		Singleton<DataTable>.Instance.EndingState = MyRoomManager.EndingState.Before;
		Singleton<DataTable>.Instance.IsDateLikeCheck.delete();
		
		//-Hard Save
		Singleton<DataTable>.Instance.IsHasEnding = true;



		//-Analyze EXP
		AnalyzeTable analyzeTable = new AnalyzeTable();
		AnalyzeTable.AnalyzeItem item = analyzeTable.getItem("PLAY_END");
		if (item != null)
		{
			Day7OfferwallAds.Instance.SendFirstTimeExperience(item.ItemName);
		}
	}
}
