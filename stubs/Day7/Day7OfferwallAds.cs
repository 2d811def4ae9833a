// Stand-in for the publisher's Day7OfferwallAds (offerwalls and retention analytics): it prints each call.
using System;
using UnityEngine;

public class Day7OfferwallAds : SA.Common.Pattern.Singleton<Day7OfferwallAds>
{
    // Points earned on an offerwall; raised only by SimulateOfferwallSuccess.
    public static event Action<int> Event_OfferwallSuccess;

    public void ShowOfferwallAdpopcorn()
    {
        Debug.Log("Day7OfferwallAds shows the Adpopcorn offerwall");
    }

    public void ShowOfferwallTapjoy()
    {
        Debug.Log("Day7OfferwallAds shows the Tapjoy offerwall");
    }

    public void ShowOfferwall4()
    {
        Debug.Log("Day7OfferwallAds shows offerwall 4");
    }

    public void SendRetention(string name)
    {
        Debug.Log("Day7OfferwallAds.SendRetention " + name);
    }

    public void SendFirstTimeExperience(string name)
    {
        Debug.Log("Day7OfferwallAds.SendFirstTimeExperience " + name);
    }

    public void SendBuy(string name)
    {
        Debug.Log("Day7OfferwallAds.SendBuy " + name);
    }

    // Test hook: an offerwall reports that the user earned these points.
    public static void SimulateOfferwallSuccess(int point)
    {
        if (Event_OfferwallSuccess != null)
        {
            Event_OfferwallSuccess(point);
        }
    }
}
