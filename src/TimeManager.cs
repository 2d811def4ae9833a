using UnityEngine;
using System;
using System.Collections;
using System.Globalization;

/// <summary>
/// Server time for the daily resets. The server answers Strings.SERVER_TIME_URL with the current
/// unix time in seconds as plain text (e.g. "1797238800"); Now is that time (UTC) moved on by the
/// game time passed since the reply.
/// </summary>
public class TimeManager : Singleton<TimeManager>
{
    private DateTime serverTime;
    private float receivedTime;

    /// <summary> True once the server time came. </summary>
    public bool isSuccess { get; private set; }

    public DateTime Now
    {
        get
        {
            // Before a reply, the device clock.
            if (!isSuccess)
            {
                return DateTime.Now;
            }
            return serverTime.AddSeconds(Time.unscaledTime - receivedTime);
        }
    }

    public void startGetServerTime()
    {
        StartCoroutine(getServerTime());
    }

    private IEnumerator getServerTime()
    {
        WWW www = new WWW(Strings.SERVER_TIME_URL);
        yield return www;

        if (www.error != null)
        {
            Debug.LogError("server time error: " + www.error);
            yield break;
        }

        long seconds;
        if (!long.TryParse(www.text, NumberStyles.Integer, CultureInfo.InvariantCulture, out seconds))
        {
            Debug.LogError("server time unreadable: " + www.text);
            yield break;
        }
        serverTime = DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime;

        receivedTime = Time.unscaledTime;
        isSuccess = true;
    }
}
