// Stand-in for the publisher's Day7ADLib (front, mid, end and main-icon ads): it prints the ads it would show.
using System;
using UnityEngine;

public class Day7ADLib : SA.Common.Pattern.Singleton<Day7ADLib>
{
    public enum Brand
    {
        _DAY7,
    }

    public enum Orientation
    {
        Portrait,
    }

    public enum AniType
    {
        none,
        scale,
    }

    public static event Action<bool> InitAdComplete;

    public bool isInitSuccess { get; private set; }

    // The ad server is reached only when the network is.
    public void Init(Brand brand, Orientation orientation, Vector2 resolution, SystemLanguage language)
    {
        isInitSuccess = Application.internetReachability != NetworkReachability.NotReachable;
        Debug.Log("Day7ADLib.Init " + brand + " " + orientation + " " + language + ": " + (isInitSuccess ? "ready" : "failed"));
        if (InitAdComplete != null)
        {
            InitAdComplete(isInitSuccess);
        }
    }

    public bool isUseDay7Ad()
    {
        return true;
    }

    public void ShowADEnd()
    {
        Debug.Log("Day7ADLib shows the end ad");
    }

    public void ShowADFront(AniType aniType)
    {
        Debug.Log("Day7ADLib shows the front ad (" + aniType + ")");
    }

    public void ShowADMid(AniType aniType = AniType.none)
    {
        Debug.Log("Day7ADLib shows the mid ad (" + aniType + ")");
    }

    public void ShowADMainIcon()
    {
        Debug.Log("Day7ADLib shows the main icon ad");
    }

    public void HideADMainIcon()
    {
        Debug.Log("Day7ADLib hides the main icon ad");
    }
}
