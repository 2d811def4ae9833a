// Stand-in for the publisher's Day7OfferwallAds (offerwalls and retention analytics): each offerwall shown reports one completed offer worth 30 points.
using System;
using System.Collections;
using UnityEngine;

public class Day7OfferwallAds : SA.Common.Pattern.Singleton<Day7OfferwallAds>
{
    // Points earned on an offerwall.
    public static event Action<int> Event_OfferwallSuccess;

    // Points of the one offer completed on each offerwall shown, and the game seconds it takes.
    public const int OfferPoints = 30;
    public const float OfferSeconds = 2f;

    public void ShowOfferwallAdpopcorn()
    {
        Show("Adpopcorn");
    }

    public void ShowOfferwallTapjoy()
    {
        Show("Tapjoy");
    }

    public void ShowOfferwall4()
    {
        Show("4");
    }

    void Show(string wall)
    {
        Debug.Log("Day7OfferwallAds shows the offerwall " + wall);
        StartCoroutine(CompleteOffer());
    }

    IEnumerator CompleteOffer()
    {
        yield return new WaitForSeconds(OfferSeconds);
        if (Event_OfferwallSuccess != null)
        {
            Event_OfferwallSuccess(OfferPoints);
        }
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
}
