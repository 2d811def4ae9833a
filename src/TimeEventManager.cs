/*
 * Fetches the active timed events for this user and app from an event service, hands each event to
 * OnHasEvent, then sends one confirmation request per event. DataServerEvent and its Reward parse
 * one event entry of the response. The fetch retries through a single counter, and each
 * confirmation retries through its own counter in a dictionary keyed by URL. Exhausting retries in
 * either raises OnConnectionFailed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using SA.Common.Pattern;
using System.Text.RegularExpressions;

public class DataServerEvent
{
    public string evtId;       //이벤트 아이디
    public string evtName;     //이벤트명
    public string evtStartTime;    //시작 시간
    public string evtEndTime;  //종료 시간
    public string appId;
    public Reward[] compList;   //보상 리스트


    public DataServerEvent()
    {

    }

    /// <summary>
    /// Expects compList to be a JSON list. Each element becomes a Reward whose numeric fields are
    /// cast to int.
    /// </summary>
    public void Parse(JSONObject json)
    {
        evtId = json["evtId"].str;
        evtName = json["evtName"].str;
        evtStartTime = json["evtStartTime"].str;
        evtEndTime = json["evtEndTime"].str;
        appId = json["appId"].str;

        List<JSONObject> jsonDataList = json["compList"].list;

        compList = new Reward[jsonDataList.Count];
        for (int i = 0; i < jsonDataList.Count; i++)
        {
            compList[i] = new Reward();
            compList[i].Parse(jsonDataList[i]);
        }
    }

    public class Reward
    {

        public int compIdx;
        public int compCnt;
        public string compDesc;

        public Reward()
        {

        }

        public void Parse(JSONObject json)
        {
            compIdx = (int)json["compIdx"].n;
            compCnt = (int)json["compCnt"].n;
            compDesc = json["compDesc"].str;
        }
    }
}

public class TimeEventManager : Singleton<TimeEventManager>
{

    public event UnityAction OnConnectionFailed;
    public System.Action<DataServerEvent> OnHasEvent;

    bool checkSuccess = false;
	int checkRetry = 0;
	public int retryTime = 3;

    /// <summary>
    /// Maps each pending confirmation URL to its retry count. A URL still present here is
    /// unconfirmed.
    /// </summary>
    Dictionary<string, int> confirmTryDict = new Dictionary<string, int>();

    public TimeEventManager()
    {

    }

    /// <summary>
    /// Like CouponCheck, this waits for CouponID to fetch a missing user ID and then calls itself
    /// again. It stops all running coroutines, including pending confirmations, before starting a
    /// new fetch.
    /// </summary>
    public void CheckEvent()
    {
		if (CouponID.Instance.packageName != string.Empty)
		{
			if (CouponID.Instance.UserID != string.Empty)
			{
				string url = string.Format("http://event.service.example/becomeEventNew/evt/excuteGetEvt.ctv?userId={0}&appPackage={1}",
					CouponID.Instance.UserID, CouponID.Instance.packageName);

				Instance.checkSuccess = false;
				Instance.checkRetry = 0;

				StopAllCoroutines();
				StartCoroutine(Instance.CheckEvent_Process(url));
			}
			else
			{
				CouponID.Instance.getUserID(() => { CheckEvent(); });
			}
		}
		else
		{
			Debug.LogError("TimeEventManager CheckEvent error. Empty package name.");
		}
    }

    IEnumerator CheckEvent_Process(string url)
    {

		try
		{
			WWW www = new WWW(url);
			yield return www;

			if (www.error != null)
			{
				Debug.Log("TimeEventManager CheckEvent_Process www error:" + www.error);
				yield break;
			}

			if (www.text == null)
			{
				Debug.Log("TimeEventManager CheckEvent_Process null text");
				yield break;
			}

			string jsonResult = Regex.Unescape(www.text);
			JSONObject json = new JSONObject(jsonResult);

			if (json == null)
			{
				Debug.Log("TimeEventManager CheckEvent_Process Failed Result:" + jsonResult);
				yield break;
			}

			string result = json["code"].str;
			switch (result)
			{
			// Code 310000 marks success even when the data list is empty; only a non-empty list
			// starts the reward pass. Every other code is logged and retried.
			case "310000":
					List<JSONObject> evtList = json["data"].list;
					if (evtList != null && evtList.Count > 0)
					{
                        List<DataServerEvent> eventList = new List<DataServerEvent>();

                        for (int i = 0; i < evtList.Count; i++)
                        {
                            DataServerEvent eventData = new DataServerEvent();
                            eventData.Parse(evtList[i]);
                            eventList.Add(eventData);
                        }

                        StartCoroutine(Instance.Reward_Process(eventList));
					}

                    Instance.checkSuccess = true;
                break;
			default:
					Debug.LogError("TimeEventManager CheckEvent_Process. code result : " + result);
				break;
			}
		}
		finally
		{
			if (!Instance.checkSuccess)
			{
				// With retryTime 3, the fetch is sent at most 4 times before OnConnectionFailed is
				// raised.
				if (checkRetry < retryTime)
				{
					checkRetry++;
					StartCoroutine(Instance.CheckEvent_Process(url));
				}
				else
				{
					Debug.LogError("TimeEventManager CheckEvent_Process. over retry");

					if (Instance.OnConnectionFailed != null)
					{
						Instance.OnConnectionFailed();
					}
				}
			}
		}
    }

    /// <summary>
    /// Clearing the dictionary first drops the counters of confirmations left from an earlier pass,
    /// so those stop retrying after their current attempt. Each event's OnHasEvent fires before its
    /// confirmation request is sent, and one frame passes between events.
    /// </summary>
    IEnumerator Reward_Process(List<DataServerEvent> eventList)
    {
        if (Instance.confirmTryDict != null)
        {
            Instance.confirmTryDict.Clear();
        }
            
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < eventList.Count; i++)
        {
            if (Instance.OnHasEvent != null)
            {
                Instance.OnHasEvent(eventList[i]);  //이벤트 보상이 있는 이벤트 일때
            }

            string url = string.Format(
                "http://event.service.example/becomeEventNew/evt/excuteConfEvtOne.ctv?userId={0}&appPackage={1}&appId={2}&evtId={3}",
                CouponID.Instance.UserID, CouponID.Instance.packageName, eventList[i].appId, eventList[i].evtId);

            Instance.ConfirmEvent(url);
            yield return new WaitForEndOfFrame();

        }
    }

    void ConfirmEvent(string url)
    {
        // Dictionary.Add throws if the URL is already pending, so two events in one pass with the
        // same appId and evtId cannot both be confirmed.
        Instance.confirmTryDict.Add(url,0);
        StartCoroutine(Instance.ConfirmEvent_Process(url));
    }

    IEnumerator ConfirmEvent_Process(string url)
    {

        try
        {
            WWW www = new WWW(url);
            yield return www;

            if (www.error != null)
            {
                Debug.Log("TimeEventManager ConfirmEvent_Process www error:" + www.error);
                yield break;
            }

            if (www.text == null)
            {
                Debug.Log("TimeEventManager ConfirmEvent_Process null text");
                yield break;
            }

            string jsonResult = Regex.Unescape(www.text);
            JSONObject json = new JSONObject(jsonResult);

            if (json == null)
            {
                Debug.Log("TimeEventManager ConfirmEvent_Process Failed Result:" + jsonResult);
                yield break;
            }

            string result = json["code"].str;
            switch (result)
            {
			case "310000":
                    // Removing the key is what marks success; the finally block retries only URLs
                    // still present.
                    Instance.confirmTryDict.Remove(url);
                    break;
			default:
                    Debug.LogError("TimeEventManager ConfirmEvent_Process. code result : " + result);
				break;
			}
		}
		finally
		{
            if (Instance.confirmTryDict.ContainsKey(url))
            {
                if (confirmTryDict[url] < retryTime)
                {
                    // Counts from 0 to 3 allow three retries per URL. On the fourth failure the
                    // key is removed and OnConnectionFailed is raised.
                    confirmTryDict[url] = (confirmTryDict[url] + 1);
                    StartCoroutine(Instance.ConfirmEvent_Process(url));
                }
                else
                {
                    Instance.confirmTryDict.Remove(url);
                    Debug.LogError("TimeEventManager ConfirmEvent_Process. over retry");

                    if (Instance.OnConnectionFailed != null)
                    {
                        Instance.OnConnectionFailed();
                    }
                }
            }
		}
    }
}
