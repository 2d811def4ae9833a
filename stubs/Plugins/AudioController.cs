// Stand-in for the ClockStone Audio Toolkit's AudioController: plays nothing, keeps the current music and logs what plays.
using UnityEngine;

public class AudioController : MonoBehaviour
{
    static AudioObject mCurrentMusic;

    public static void Play(string audioID)
    {
        Debug.Log("AudioController.Play " + audioID);
    }

    public static AudioObject PlayMusic(string audioID)
    {
        Debug.Log("AudioController.PlayMusic " + audioID);
        mCurrentMusic = new AudioObject(audioID);
        return mCurrentMusic;
    }

    public static AudioObject GetCurrentMusic()
    {
        return mCurrentMusic;
    }

    public static void StopMusic()
    {
        Debug.Log("AudioController.StopMusic");
        mCurrentMusic = null;
    }
}
