/*
 * Redeems a coupon code against a remote coupon service in three chained HTTP stages, each run as
 * a coroutine on the singleton: a check request, then a use request once the check accepts the
 * code, then a confirm request once the use succeeds. Each stage keeps its own success flag, last
 * parsed JSON and retry counter. It resets them before it starts, and its finally block restarts
 * it until retryTime retries are spent. Rewards parsed from the check response reach listeners
 * through OnReward. Exhausted retries report through OnFailed, either as a connection error or as
 * a server code mapped to localized text by FailMent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SA.Common.Pattern;
using System.Text.RegularExpressions;

public class CouponManager : Singleton<CouponManager>
{
    /// <summary>
    /// Raised with the reward list parsed from the check response, once the use request returns
    /// code Y and the list is non-empty.
    /// </summary>
    public System.Action<CouponServerData.Reward[]> OnReward;
	/// <summary>
	/// Receives a result code and a message text; raised only after a stage has used up its
	/// retries.
	/// </summary>
	public System.Action<string, string> OnFailed;

    /// <summary>
    /// Per-stage state. The finally block tests the flag to decide on a retry. The JSON is kept so
    /// a final failure can be described by its server code. The counter bounds the retries.
    /// </summary>
    bool CouponCheckSuccess = false;
	JSONObject CouponCheckJson = null;
	int CouponCheckRetry = 0;
	/// <summary>
	/// Extra attempts per stage: with 3, the counter goes 0, 1, 2, 3, so a stage sends at most 4
	/// requests before giving up.
	/// </summary>
	public int retryTime = 3;

    bool useCouponSuccess = false;
	JSONObject useCouponJson = null;
	int useCouponRetry = 0;

	bool confirmCouponSuccess = false;
	JSONObject confirmCouponJson = null;
	int confirmCouponRetry = 0;

    public CouponManager()
    {

    }

	/// <summary>
	/// The code is URL-escaped before it goes into the query string. Without a user ID, this asks
	/// CouponID to fetch one and calls itself again from the callback. With an empty package name
	/// it only logs.
	/// </summary>
	public void CouponCheck(string code)
	{
		string escapeCode = WWW.EscapeURL(code);

		if (CouponID.Instance.packageName != string.Empty)
		{
			if (CouponID.Instance.UserID != string.Empty)
			{
				Instance.CouponCheckSuccess = false;
				Instance.CouponCheckJson = null;
				Instance.CouponCheckRetry = 0;

				// Stops every coroutine on this component, including a use or confirm stage still
				// running for an earlier code, so two chains do not write the same stage fields at
				// once.
				StopAllCoroutines();
				StartCoroutine(CouponCheck_process(escapeCode));
			}
			else
			{
				CouponID.Instance.getUserID(()=>{ CouponCheck(escapeCode); });
			}
		}
		else
		{
			Debug.LogError("CouponManager CouponCheck error. Empty package name.");
		}
	}

    IEnumerator CouponCheck_process(string code)
    {
		string userId = CouponID.Instance.UserID;
		string packageName = CouponID.Instance.packageName;

        string url = string.Format("http://coupon.service.example/becomeCoupon/couponUs/excuteChkCoupon.ctv?userId={0}&packageNm={1}&couponNum={2}",
			userId, packageName, code);

		// The finally block runs however the attempt ends: on success, on a yield break after a
		// transport or parse failure, or on an unaccepted code. Every one of these paths goes
		// through the retry decision.
		try
		{
			WWW www = new WWW(url);
			yield return www;

			if (www.error != null)
			{
				Debug.Log("www error:" + www.error);
				yield break;
			}

			if (www.text == null)
			{
				Debug.Log("null text");
				yield break;
			}

			string jsonResult = Regex.Unescape(www.text);
			JSONObject json = new JSONObject(jsonResult);

			if (json == null)
			{
				Debug.Log("Failed Result:" + jsonResult);
				yield break;
			}

			// Stored before the code is tested so that, if every retry fails, FailMent can report
			// the server's own code instead of a connection error.
			Instance.CouponCheckJson = json;

			string result = json ["code"].str;
			switch (result)
			{
			// NUC and CTBU are the only accepted codes. Any other code counts as a failed attempt
			// and is retried like a network error.
			case "NUC":
                    Instance.CouponCheckSuccess = true;
					useCoupon(code, new CouponServerData(json));
                break;
			case "CTBU":
                    Instance.CouponCheckSuccess = true;
					useCoupon(code, new CouponServerData(json));
                break;
			default:
				break;
			}
		}
		finally
		{
			if (!CouponCheckSuccess)
			{
				if (Instance.CouponCheckRetry < Instance.retryTime)
				{
					Instance.CouponCheckRetry++;
					StartCoroutine(Instance.CouponCheck_process(code));
				}
				else
				{
					Debug.LogError("CouponManager CouponCheck. over retry");

					if (Instance.OnFailed != null)
					{
						if (CouponCheckJson != null)
						{
							FailMent();
						}
						else
						{
							Instance.OnFailed("ConnectionError", "통신 중 오류가 발생했습니다.");
						}
					}
				}
			}
		}
    }

    /// <summary>
    /// A null reward list, meaning the check response had no data list, ends the chain here with
    /// only a log entry and no callback.
    /// </summary>
    void useCoupon(string code, CouponServerData rewardData)
    {
        Instance.useCouponSuccess = false;
		Instance.useCouponJson = null;
		Instance.useCouponRetry = 0;

        if (rewardData.data != null)
        {
            StartCoroutine(useCoupon_process(code, rewardData));
        }
        else
        {
            Debug.LogError("CouponManager useCoupon. rewardData.data is null");
        }
    }

    IEnumerator useCoupon_process(string code, CouponServerData rewardData)
    {
		string userId = CouponID.Instance.UserID;
		string packageName = CouponID.Instance.packageName;

        string url = string.Format("http://coupon.service.example/becomeCoupon/couponUs/excuteUseCoupon.ctv?userId={0}&packageNm={1}&couponNum={2}&certFlag=Y",
			userId, packageName, code);

		try
		{
			WWW www = new WWW(url);
			yield return www;

			if (www.error != null)
			{
				Debug.Log("www error:" + www.error);
				yield break;
			}

			if (www.text == null)
			{
				Debug.Log("null text");
				yield break;
			}

			string jsonResult = Regex.Unescape(www.text);
			JSONObject json = new JSONObject(jsonResult);

			if (json == null)
			{
				Debug.Log("Failed Result:" + jsonResult);
				yield break;
			}

			Instance.useCouponJson = json;

            // Only Y counts as success. OnReward is raised before confirmCoupon starts, so a
            // listener can receive its reward and still get OnFailed later if the confirm stage
            // runs out of retries.
            string result = json["code"].str;
            switch (result)
            {
                case "Y":
                    if (rewardData.data.Length > 0)
                    {
                        if (Instance.OnReward != null)
                        {
                            Instance.OnReward(rewardData.data);
                        }
                    }
                    else
                    {
                        Debug.LogError("CouponManager useCoupon_process. empty rewardData.data");
                    }
                    confirmCoupon(code);
                    Instance.useCouponSuccess = true;
                break;
                default:
				break;
			}
		}
		finally
		{
			if (!Instance.useCouponSuccess)
			{
				if (Instance.useCouponRetry < Instance.retryTime)
				{
					Instance.useCouponRetry++;
					StartCoroutine(useCoupon_process(code, rewardData));
				}
				else
				{
					Debug.LogError("CouponManager useCoupon. over retry");

					if (Instance.OnFailed != null)
					{
						if (useCouponJson != null)
                        {
							FailMent();
						}
                        else
						{
							Instance.OnFailed("ConnectionError", "통신 중 오류가 발생했습니다.");
						}
					}
				}
			}
		}
    }

	/// <summary>
	/// The final stage has no success callback, only a log line. It reports through OnFailed if its
	/// retries run out.
	/// </summary>
	void confirmCoupon(string code)
	{
		Instance.confirmCouponSuccess = false;
		Instance.confirmCouponJson = null;
		Instance.confirmCouponRetry = 0;

		StartCoroutine(confirmCoupon_process(code));
    }

	IEnumerator confirmCoupon_process(string code)
	{
		string userId = CouponID.Instance.UserID;
		string packageName = CouponID.Instance.packageName;

		string url = string.Format("http://coupon.service.example/becomeCoupon/couponUs/excuteUseCouponConf.ctv?userId={0}&packageNm={1}&couponNum={2}",
			userId, packageName, code);

		try
		{
			WWW www = new WWW(url);
			yield return www;
			if (www.error != null)
			{
				Debug.Log("www error:" + www.error);
				yield break;
			}

			if (www.text == null)
			{
				Debug.Log("null text");
				yield break;
			}

			string jsonResult = Regex.Unescape(www.text);
			JSONObject json = new JSONObject(jsonResult);

			if (json == null)
			{
				Debug.Log("Failed Result:" + jsonResult);
				yield break;
			}

			Instance.confirmCouponJson = json;

			string result = json ["code"].str;
			switch (result)
			{
                case "Y":
                    Debug.Log("CouponManager confirmCoupon. Y : 성공 하였습니다.");
                    Instance.confirmCouponSuccess = true;
				break;
			default:
				break;
			}
		}
		finally
		{
			if (!Instance.confirmCouponSuccess)
			{
				if (Instance.confirmCouponRetry < Instance.retryTime)
				{
					Instance.confirmCouponRetry++;
					StartCoroutine(confirmCoupon_process(code));
				}
				else
				{
					Debug.LogError("CouponManager confirmCoupon. over retry");

					if (Instance.OnFailed != null)
					{
						if (confirmCouponJson != null)
						{
							FailMent();
						}
						else
						{
							Instance.OnFailed("ConnectionError", "통신 중 오류가 발생했습니다.");
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Tests the code by substring in a fixed order, so the first match wins. For example, a code
    /// containing N gets Text_343, IC gets Text_347, CUA gets Text_346, and a code matching none
    /// falls back to Text_343. It calls OnFailed without a null check, and each caller checks that
    /// first.
    /// </summary>
    public void FailMent()
    {
        if (CouponCheckJson["code"].str.Contains("N"))
        {
            Instance.OnFailed(CouponCheckJson["code"].str, Localization.Get("Text_343"));
        }
        else if (CouponCheckJson["code"].str.Contains("IC"))
        {
            Instance.OnFailed(CouponCheckJson["code"].str, Localization.Get("Text_347"));
        }
        else if (CouponCheckJson["code"].str.Contains("CUA"))
        {
            Instance.OnFailed(CouponCheckJson["code"].str, Localization.Get("Text_346"));
        }
        else if (CouponCheckJson["code"].str.Contains("CUBU"))
        {
            Instance.OnFailed(CouponCheckJson["code"].str, Localization.Get("Text_348"));
        }
        else if (CouponCheckJson["code"].str.Contains("CEA"))
        {
            Instance.OnFailed(CouponCheckJson["code"].str, Localization.Get("Text_349"));
        }
        else if (CouponCheckJson["code"].str.Contains("NCT"))
        {
            Instance.OnFailed(CouponCheckJson["code"].str, Localization.Get("Text_350"));
        }
        else if (CouponCheckJson["code"].str.Contains("NCTU"))
        {
            Instance.OnFailed(CouponCheckJson["code"].str, Localization.Get("Text_351"));
        }
        else if (CouponCheckJson["code"].str.Contains("CUA"))
        {
            Instance.OnFailed(CouponCheckJson["code"].str, Localization.Get("Text_346"));
        }
        else
        {
            Instance.OnFailed(CouponCheckJson["code"].str, Localization.Get("Text_343"));
        }
    }
}
