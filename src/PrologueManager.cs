/*
 * Runs the prologue as a loop of scene reloads. The static pState picks which of five state
 * prefabs to load from the prologue bundle. When that state ends, its callback points the story
 * scene at "prologue_N" and replaces the scene with Story. For the first four states, the end of
 * the dialogue advances pState and reloads Prologue, so each pass moves one step on. The fifth
 * state's dialogue end calls PrologueEnd, which resets pState and opens MyRoom; the skip button
 * takes the same path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrologueManager : BCScene {
    public enum State
    {
		State_1,
        State_2,
		State_3,
		State_4,
		State_5,
    }
    /// <summary>
    /// Static, so the value survives the scene replacements between steps; only PrologueEnd sets it
    /// back to State_1.
    /// </summary>
    public static State pState;
	public CameraShake camera;

    private readonly string prefabPath = "PrologueScene/Prefab/";
	/// <summary>
	/// Ordered to match State, and indexed by (int)pState.
	/// </summary>
	private readonly string[] prefabName = { "state_1", "state_2", "state_3", "state_4", "state_5" };

	public GameObject skipBtn;

    // Use this for initialization
    IEnumerator Start()
    {
        Singleton<MasterPopUpManager>.Instance.setTopUI(false, false, false, false);
        baseManager.ActiveBanner(false);
        PrologueState NewState = LoadState((int)pState);
		NewState.camera = camera;

		int stateNum = (int)pState;
		// For example, State_3 gives stateNum 2, which gives "prologue_3".
		string xmlFileName = "prologue_" + (stateNum + 1);

		switch (pState) {
			case State.State_1:
			case State.State_2:
			case State.State_3:
			case State.State_4:
			   NewState.OnEndState = () =>
				{
					DataTable.StoryXmlPath = TransLanguageManager.dataPath + "StoryScene/xml/Prologue/" + xmlFileName;
					DialogueManager.ignorePopUpCheck = true;
					DialogueManager.OnEndDialogue += () =>
					{
						// stateNum is captured by the lambda; for example, the dialogue after
						// State_2 (stateNum 1) sets State_3.
						pState = (State)(stateNum + 1);
						BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Prologue.ToString());
					};
					Dictionary<string, object> data = new Dictionary<string, object> ();
					data.Add ("title",TransLanguageManager.Instance.getTranslateText("PROLOGUE"));
					BCSceneManager.Instance.Action (BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Story.ToString (), data);
				};
				break;
			case State.State_5:
				NewState.OnEndState = () =>
				{
					DataTable.StoryXmlPath = TransLanguageManager.dataPath + "StoryScene/xml/Prologue/" + xmlFileName;
					DialogueManager.ignorePopUpCheck = true;
					DialogueManager.OnEndDialogue += PrologueEnd;
					Dictionary<string, object> data = new Dictionary<string, object> ();
					data.Add ("title",TransLanguageManager.Instance.getTranslateText("PROLOGUE"));
					BCSceneManager.Instance.Action (BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Story.ToString (), data);
				};
				break;
			default:
				break;
		}


        // LoadState leaves the state inactive, so its animation only starts after this half-second
        // delay.
        yield return new WaitForSeconds(0.5f);
		NewState.gameObject.SetActive(true);
		// The skip button shows only once IsPrologue is true, which PrologueEnd sets.
		skipBtn.SetActive (Singleton<DataTable>.Instance.IsPrologue);
    }

    PrologueState LoadState(int idx)
    {
        AssetBundle bundle = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.prologue);
        // Loads "state_N.prefab", then parents it here with zero position and unit scale,
        // inactive.
        PrologueState prologueState = GameObject.Instantiate(bundle.LoadAsset<GameObject>(prefabName[idx] + ".prefab")).GetComponent<PrologueState>();
		prologueState.transform.parent = transform;
		prologueState.transform.localPosition = new Vector3 (0f, 0f, 0f);
		prologueState.transform.localScale = new Vector3 (1f, 1f, 1f);
		prologueState.gameObject.SetActive (false);
        return prologueState;
    }

	public void SkipBtnClick()
	{
		PrologueEnd();
		AudioController.Play ("e_button");
	}

	void PrologueEnd()
	{
		Singleton<DataTable>.Instance.IsNewGame = false;
		Singleton<DataTable>.Instance.IsPrologue = true;
		// Reset, so a later prologue run starts again at the first state.
		pState = State.State_1;
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_CLEAR_ADD, SceneList.MyRoom.ToString());

        AnalyzeTable analyze = new AnalyzeTable();
        AnalyzeTable.AnalyzeItem data = analyze.getItem("PLAY_PL");
        // The first-time event is sent only when the analysis table has a "PLAY_PL" entry.
        if (data != null) Day7OfferwallAds.Instance.SendFirstTimeExperience(data.ItemName);
    }
}
