/*
 * Runs a consent screen: on enable it shows the English notice and picks the NGUI localization
 * language from the device language, a checkbox toggles whether the start button works, and
 * pressing start records the consent in PlayerPrefs and replaces the scene with "Intro".
 */
using UnityEngine;

public class PremissionScript : BCScene 
{
	public UIButton btn_Start; // 시작 버튼
	public UISprite sp_Check; // 체크 박스
	public UISprite sp_Start; // 시작 버튼 Sprite
    public GameObject krPermit;
    public GameObject enPermit;
    bool isChecked = false;

    void OnEnable()
    {
        enPermit.SetActive(true);
        // Only Japanese and Traditional Chinese get their own codes, "JP" and "TW"; every other
        // device language, Korean included, falls back to "EN".
        if (Application.systemLanguage.Equals(SystemLanguage.Japanese))
        {
            Localization.language = "JP";
        }
        else if (Application.systemLanguage.Equals(SystemLanguage.ChineseTraditional))
        {
            Localization.language = "TW";
        }
        else
        {
            Localization.language = "EN";
        }
    }

    void Start()
    {
        // Start begins disabled because isChecked starts false.
        btn_Start.enabled = false;
    }

    /// <summary>
    /// 체크 버튼을 클릭했을 때
    /// </summary>
    public void OnClick_Check()
    {
        // Each click flips isChecked, and the button's enabled state and both sprites follow it,
        // so the start button component is enabled only while the box is checked.
        if( isChecked == true)
        {
            isChecked = false;
            sp_Check.spriteName = "Access_popup_check_off";
            btn_Start.enabled = false;
            sp_Start.spriteName = "Access_popup_btn_off";
        }
        else
        {
            isChecked = true;
            sp_Check.spriteName = "Access_popup_check_on";
            btn_Start.enabled = true;
            sp_Start.spriteName = "Access_popup_btn_on";
        }
    }
	
	/// <summary>
	/// 확인 버튼을 눌렀을 때
	/// </summary>
	public void OnClick_Start()
	{
		PlayerPrefs.SetInt("Permission", 1);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "Intro", null, 0.5f);
	}
}
