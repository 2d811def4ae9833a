// Stand-in for the Twitter posting wrapper TwitterManager: prints the post and reports success.
using System;
using UnityEngine;

public class TwitterManager : Singleton<TwitterManager>
{
    public event Action<bool> OnTwitterPostSuccess;

    public void TwitterPostSend(string message, Texture2D image)
    {
        Debug.Log("Twitter post: " + message + (image != null ? " [image " + image.name + "]" : ""));
        if (OnTwitterPostSuccess != null)
        {
            OnTwitterPostSuccess(true);
        }
    }
}
