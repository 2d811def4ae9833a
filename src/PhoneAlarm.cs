using UnityEngine;

/// <summary>
/// The phone notification banner: shows its text for a moment, then hides.
/// </summary>
public class PhoneAlarm : MonoBehaviour
{
    private const float ShowTime = 2f;

    public UILabel alarmLabel;

    public void AlarmOn(string text)
    {
        alarmLabel.text = text;
        gameObject.SetActive(true);

        CancelInvoke();
        Invoke("AlarmOff", ShowTime);
    }

    private void AlarmOff()
    {
        gameObject.SetActive(false);
    }
}
