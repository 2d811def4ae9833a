// Stand-in for the publisher's CouponID (coupon and event back-end identity): package name and a user id kept in PlayerPrefs.
using System;
using UnityEngine;

public class CouponID
{
    const string UserIdKey = "CouponID_UserID";

    static CouponID mInstance;

    public static CouponID Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new CouponID();
            }
            return mInstance;
        }
    }

    // From $APP_PACKAGE_NAME; only an unset one gets the default.
    public string packageName
    {
        get
        {
            string name = Environment.GetEnvironmentVariable("APP_PACKAGE_NAME");
            return name ?? "com.example.datesim";
        }
    }

    // Made on first use and kept.
    public string UserID
    {
        get
        {
            if (!PlayerPrefs.HasKey(UserIdKey))
            {
                PlayerPrefs.SetString(UserIdKey, Guid.NewGuid().ToString("N"));
            }
            return PlayerPrefs.GetString(UserIdKey);
        }
    }

    public void getUserID(Action onComplete)
    {
        Debug.Log("CouponID.getUserID " + UserID);
        if (onComplete != null)
        {
            onComplete();
        }
    }
}
