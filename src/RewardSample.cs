/*
 * Shows how a game object listens to CouponManager. It subscribes to both callbacks while enabled,
 * starts a redemption after checking connectivity and user ID, and turns each reward into gold or
 * item grants that only log here.
 */
using UnityEngine;

//사용 예제 소스
public class RewardSample : MonoBehaviour
{

    void OnEnable()
    {
        CouponManager.Instance.OnReward += getReward;
        CouponManager.Instance.OnFailed += Onfailed;
    }

    void OnDisable()
    {
        if (CouponManager.Instance != null)
        {
            CouponManager.Instance.OnReward -= getReward;
            CouponManager.Instance.OnFailed -= Onfailed;
        }
    }


    public void checkCoupon(string code)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // An empty user ID only logs a message here. CouponCheck is not called, so its own
            // user ID fetch is never started from this path.
            if (CouponID.Instance.UserID == string.Empty)
            {
                Debug.Log("통신이 실패 하였습니다. 잠시 후 다시 시도해 주세요.");
            }
            else
            {
                CouponManager.Instance.CouponCheck(code);
            }
        }
        else
        {
            Debug.Log("네트워크 환경이 원활하지 않습니다.");
        }
    }


    /// <summary>
    /// closePopup runs once, after every reward in the array has been granted.
    /// </summary>
    void getReward(CouponServerData.Reward[] rewards)
    {
        for (int i = 0; i < rewards.Length; i++)
        {
            getReward(rewards[i]);
        }

        closePopup();
    }

    void getReward(CouponServerData.Reward reward)
    {
        int rewardIdx = reward.compIdx;
        string itemID = string.Empty;
        int gold = 0;

		// compIdx 0 grants compCnt gold, so compCnt 500 gives 500 gold. compIdx 1 grants a fixed
		// item plus 2000 gold whatever compCnt is. Any other index grants nothing.
		switch (rewardIdx) {
		case 0:
			gold = reward.compCnt;
			getGold (gold);
			Debug.Log (string.Format ("{0} 엽전을 획득했습니다.", gold));
			break;
		case 1:
			itemID = "100024";
			gold = 2000;
			getItem (itemID);
			getGold (gold);
			Debug.Log (string.Format ("축하합니다!\n보상이 지급되었습니다.\ngold : {0} item : {1}", gold,itemID));
			break;
		default:
			break;
		}
    }

    void Onfailed(string code, string des)
    {
        string message = string.Format("{0}\n({1})", des, code);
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

    void closePopup()
    {
        Debug.Log("close");
    }
}
