// Stand-in for the AdMob rewarded-video wrapper AdmobAdManager: a video loads, plays to its end and closes.
using System;
using System.Collections;
using UnityEngine;

public class AdmobAdManager : Singleton<AdmobAdManager>
{
    public static event Action VideoAdsFinished;
    public static event Action VideoAdsFailed;
    public static event Action OnLoading;
    public static event Action OnEndLoading;
    public static event Action OnClosed;

    // Game seconds the video takes to load and to play.
    public const float LoadSeconds = 1f;
    public const float VideoSeconds = 3f;

    bool mPlaying;

    public void ShowAdmobVideo()
    {
        if (!mPlaying)
        {
            StartCoroutine(PlayVideo());
        }
    }

    IEnumerator PlayVideo()
    {
        mPlaying = true;
        Raise(OnLoading);
        yield return new WaitForSeconds(LoadSeconds);
        Raise(OnEndLoading);
        Debug.Log("AdmobAdManager plays a rewarded video");
        yield return new WaitForSeconds(VideoSeconds);
        mPlaying = false;
        Raise(VideoAdsFinished);
        Raise(OnClosed);
    }

    static void Raise(Action e)
    {
        if (e != null)
        {
            e();
        }
    }
}
