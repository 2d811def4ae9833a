/*
 * Shows how a game object receives timed-event rewards. While enabled it listens to OnHasEvent and
 * grants each reward in an event's compList, with grants that only log here.
 */
using UnityEngine;

//사용 예제 소스
public class TimeEventRewardSample : MonoBehaviour
{

    void OnEnable()
    {
        TimeEventManager.Instance.OnHasEvent += OnHasTimeEvent;
    }

    void OnDisable()
    {
        if (TimeEventManager.Instance != null)
        {
            TimeEventManager.Instance.OnHasEvent -= OnHasTimeEvent;
        }
    }

    /// <summary>
    /// Runs once per event in the fetched list, because TimeEventManager raises OnHasEvent
    /// separately for each event.
    /// </summary>
    void OnHasTimeEvent(DataServerEvent eventData)
    {
        string eventName = eventData.evtName;
        for (int i = 0; i < eventData.compList.Length; i++)
        {
            TimeEventReward(eventData.compList[i], eventName);
        }
    }


    void TimeEventReward(DataServerEvent.Reward reward, string eventName)
    {

        int rewardIdx = reward.compIdx;
        int rewardCnt = reward.compCnt;
        string rewardDesc = reward.compDesc;
        string itemID = string.Empty;
        int gold = 0;

        // compIdx 0 grants compCnt gold. Any other index is mapped to an item ID through
        // getItemID, and an empty ID is logged as an error instead of being granted.
        switch (rewardIdx)
        {
            case 0:     //엽전 지급
                gold = reward.compCnt;
                getGold(gold);
                break;
            default:
                itemID = getItemID(rewardIdx);
                if (itemID != string.Empty)
                {
                    getItem(itemID);
                }
                else
                {
                    Debug.LogError("TimeEventReward itemID error. itemID : " + itemID + " rewardIdx : " + rewardIdx);
                }
                break;
        }
        
    }

    void Onfailed()
    {
        string message = "TimeEvent error.";
        Debug.Log(message);
        closePopup();
    }

    void getGold(int gold)
    {
        Debug.Log("골드 지급 : " + gold);
	}

    void getItem(string itemID)
    {
        Debug.Log("아이템 지급 : " + itemID);
    }

    string getItemID(int couponIdx)
    {
        return string.Empty;
    }

    void closePopup()
    {
        Debug.Log("close");
    }
}
