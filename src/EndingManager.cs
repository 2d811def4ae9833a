/*
 * Shows one ending button per entry whose like points reach the threshold in
 * DataTable.EndingConditionP, and routes a button press through a confirmation popup to
 * EndingLogicManager. Awake builds the buttons and their click hooks before Start sets the top
 * bar, title and banner. On confirmation the ending state and choice are saved first. LoadEnding
 * then plays a boy ending for indexes below the last one and the normal ending for the last.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class EndingManager : BCScene {
	public List<UIButton> endingBtns;
	private EndingLogicManager EndingProcess = new EndingLogicManager();
	private readonly string[] alertMessage = { "ENDING_SELECT_ALERT_1", "ENDING_SELECT_ALERT_2", "ENDING_SELECT_ALERT_3", "ENDING_SELECT_ALERT_4", "ENDING_SELECT_ALERT_5", "ENDING_SELECT_ALERT_NORMAL" };
	void setEndingPage(){
		/* 페이지 활성화 결정 알고리즘 */
		for (int i = 0; i < DataTable.EndingConditionP.Length; i++)
		{
			// 엔딩을 볼 조건을 달성했다면, 버튼 특성 펼쳐주기
			endingBtns[i].gameObject.SetActive((Singleton<DataTable>.Instance.LikePoint[i] >= DataTable.EndingConditionP[i]));
		}

		/* 버튼에 이벤트 등록 - 접속정보 내재해야지 EventListener */
		for (int i = 0; i < endingBtns.Count; i++)
		{
			// Each button gets a delegate to EndingBtnClick with itself as the argument, so the
			// handler can look up which button was pressed by its index in endingBtns. Awake runs
			// this once per scene load.
			EventDelegate ed = new EventDelegate(this, "EndingBtnClick");
			ed.parameters[0] = new EventDelegate.Parameter();
			ed.parameters[0].obj = endingBtns[i];
			ed.parameters[0].expectedType = typeof(UIButton);
            endingBtns[i].onClick.Add(ed);
		}
	}
    
    public void EndingBtnClick(UIButton from)
    {
        // 선택된 남자 인덱스 확인
        int idx = endingBtns.IndexOf(from);

        string message = TransLanguageManager.Instance.getTranslateText(alertMessage[idx]);

        /* 사보텐 선택여부 팝업으로 띄우고 OK버튼 기능 */
        Singleton<MasterPopUpManager>.Instance.EndingSelectPopUpOpen(message, idx, delegate {
            Singleton<DataTable>.Instance.EndingState = MyRoomManager.EndingState.Result;
		    Singleton<DataTable>.Instance.EndingSelect = idx;
            EndingProcess.LoadEnding(idx);
        });

		AudioController.Play("e_button");
    }
	// Use this for initialization
	void Awake () {
		setEndingPage();
	}
    void Start() {
		Singleton<MasterPopUpManager>.Instance.setTopUI(false, false, true, true);

		/* 상단 타이틀 설정 */
		string title = TransLanguageManager.Instance.getTranslateText("SELECT_ENDING");
		Singleton<MasterPopUpManager>.Instance.setTitleTxt(title);

		baseManager.ActiveBanner(true);
    }
}
