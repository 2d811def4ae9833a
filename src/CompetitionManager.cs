/*
 * Shows a pre-match rival screen for the current competition and runs either the win or the loss
 * story, depending on the heroine's charisma. Awake builds the nested logic, which fixes the
 * competition index. The scene then uses that index to pick the threshold, the background and the
 * rival percentage. Pressing the story button compares charisma with the threshold and calls
 * winStory or loseStory. That call hooks a handler onto the dialogue end event, which later pays
 * rewards (win only) and advances DataTable.Competition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class CompetitionManager : BCScene {
    CompetitionLogic logic;
    public UILabel rivalCharisma;
    public GameObject tip;

    /// <summary>
    /// Charisma needed to win each competition, indexed by cNumber, so cNumber must be 0–2, and
    /// likewise for Bgs.
    /// </summary>
    readonly int[] Conditions = { 120, 200, 290 };
    readonly string[] Bgs = { "bg_9", "bg_1", "bg_54" };
    public UI2DSprite bg;
    public Animator Warning;
    public Transform leftPos, rightPos;

    int cNumber {
        get { return logic.CNumber; }
    }
    void Awake() {
        logic = new CompetitionLogic();
        setCompetitionScene();
    }
    IEnumerator Start() {
        tip.SetActive(false);
        yield return new WaitForSeconds(1f);
        tip.SetActive(true);
    }
    void setCompetitionScene() {
        // The float cast avoids integer division. For example, a threshold of 200 against a total
        // charisma of 400 gives a ratio of 0.5, shown as 50%.
        float ratio = (float)Conditions[cNumber] / Singleton<ShopManager>.Instance.totalCharisma;
        // Caps the display at 100%, so a rival threshold above the total still shows 100.
        int percent = Mathf.Min(100, (int)(ratio * 100f));
        string fullAttraction = TransLanguageManager.Instance.getTranslateText("FULL_ATTRACTION");
        rivalCharisma.text = string.Format("{0}: {1}%", fullAttraction, percent);

        // Uses the same test as goStoryBtnClick, so the warning animation plays exactly when
        // pressing the story button would lead to the loss story.
        if (Singleton<ShopManager>.Instance.HeroineCharisma < Conditions[cNumber]) {
            Warning.enabled = true;
        }
        else {
            Warning.enabled = false;
        }
        #region 건물의 배경설정
        AssetBundle bundle = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.bg);
        bg.sprite2D = bundle.LoadAsset<Sprite>(Bgs[cNumber] + ".png");
        #endregion

        #region 캐릭터 Prefab 로딩
        AssetBundle chBundle = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.character);
        GameObject prefab;
        Transform tr;
        prefab = chBundle.LoadAsset<GameObject>(DataTable.chPrefabName[0] + ".prefab");
        // Deactivating the source asset makes the clone start inactive, so it is reparented and
        // reset before it activates.
        prefab.SetActive(false);
        tr = Instantiate(prefab.transform);
        // Parenting to the anchor and then zeroing the local transform places the character
        // exactly at leftPos (rightPos below).
        tr.parent = leftPos;
        tr.localScale = new Vector3(1f, 1f, 1f);
        tr.localPosition = new Vector3(0f, 0f, 0f);
        tr.gameObject.SetActive(true);

        prefab = chBundle.LoadAsset<GameObject>(
            DataTable.chPrefabName[7] + ".prefab");
        tr = Instantiate(prefab.transform);
        tr.parent = rightPos;
        tr.localScale = new Vector3(1f, 1f, 1f);
        tr.localPosition = new Vector3(0f, 0f, 0f);
        tr.gameObject.SetActive(true);
        #endregion
    }
    public void myStyleCheckBtnClick() {
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP);
        AudioController.Play("e_button");
    }
    public void goStoryBtnClick() {
        // On a loss, CompResult and the story only start after the rival popup's callback runs. On
        // a win, they start immediately.
        if (Singleton<ShopManager>.Instance.HeroineCharisma < Conditions[cNumber]) {//패배시
            Singleton<MasterPopUpManager>.Instance.RivalCheckPopUpOpen(cNumber, delegate {
                Singleton<DataTable>.Instance.CompResult = 1;
                logic.loseStory();
            });
        }
        else {//승리시
            Singleton<DataTable>.Instance.CompResult = 2;
            logic.winStory();
        }
        AudioController.Play("e_button");
    }
    public class CompetitionLogic {
        int _cNumber;
        readonly int[] rewardGolds = { 200, 200, 250 };
        readonly int[][] targetBoyChIdx = {
                                    new int[] { 2 },
                                    new int[] { 4 },
                                    new int[] { 3, 5, 6 }
                                  };
        readonly int[][] targetBoyLike = {
                                     new int[] { 20 },
                                     new int[] { 20 },
                                     new int[] { 20, 20, 20 }
                                 };
        public CompetitionLogic() {
            // This is captured once, so the increment in CompetitionEnd does not shift the reward
            // rows that CompetitionReward reads.
            _cNumber = Singleton<DataTable>.Instance.Competition;
        }

        public int CNumber {
            get { return _cNumber; }
        }
        public void loseStory() {
            // File names are 1-based, so Competition 0 loads "competition_1_fail".
            string xmlName = string.Format("competition_{0}_fail", Singleton<DataTable>.Instance.Competition + 1);
            DataTable.StoryXmlPath = TransLanguageManager.dataPath + "StoryScene/xml/Competition/" + xmlName;
            // CompetitionEnd runs when the dialogue ends, so the competition counter advances only
            // after the story has played.
            DialogueManager.OnEndDialogue += CompetitionEnd;
            startStory(xmlName);
        }
        public void winStory() {
            string xmlName = string.Format("competition_{0}_win", Singleton<DataTable>.Instance.Competition + 1);
            DataTable.StoryXmlPath = TransLanguageManager.dataPath + "StoryScene/xml/Competition/" + xmlName;
            DialogueManager.OnEndDialogue += CompetitionReward;
            startStory(xmlName);
        }
        void CompetitionReward() {
            // Subtracting 2 converts character indices into LikePoint indices. For example,
            // competition 2 adds 20 points at indices 1, 3 and 4.
            for (int i = 0; i < targetBoyChIdx[_cNumber].Length; i++) {
                Singleton<DataTable>.Instance.LikePoint.addPoint(targetBoyChIdx[_cNumber][i] - 2, targetBoyLike[_cNumber][i]);
            }
            GoldManager.gainGold(rewardGolds[_cNumber]);//보상금 설정
            Singleton<MasterPopUpManager>.Instance.RewardLikePopUpOpen(targetBoyChIdx[_cNumber], targetBoyLike[_cNumber]);
            string getGold = TransLanguageManager.Instance.getTranslateText("COMMON_GETGOLD");
            string celebrate = TransLanguageManager.Instance.getTranslateText("COMMON_CELEBRATE");
            Singleton<MasterPopUpManager>.Instance.RewardGoldPopUpOpen(getGold, celebrate, rewardGolds[_cNumber], null, true);
            // The win path ends with the same bookkeeping as a loss, after the rewards are
            // granted.
            CompetitionEnd();
        }
        void CompetitionEnd() {
            Singleton<DataTable>.Instance.RoomState = MyRoomManager.RoomState.Normal;

            // Advancing the counter selects the next competition the next time CompetitionLogic is
            // built, and resets CompResult to its neutral 0.
            Singleton<DataTable>.Instance.Competition++;
            Singleton<DataTable>.Instance.CompResult = 0;
        }
        void startStory(string xmlFileName) {
            // Removes the outcome suffix, so "competition_1_win" and "competition_1_fail" share
            // the cover "competition_1".
            string storyCoverXml = xmlFileName.Replace("_win", string.Empty).Replace("_fail", string.Empty);
            StoryCoverManager.StoryCoverData data = new StoryCoverManager.StoryCoverData(StoryCoverManager.CoverType.Competition, storyCoverXml, null);
            // Sends the scene manager an ACTION_INSERT with the MyRoom and Story scene names,
            // passing the cover title under the "title" key.
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.MyRoom.ToString(), SceneList.Story.ToString(),
            new Dictionary<string, object>{
                {"title", data.StoryTitle}
            });
        }
    }
}
