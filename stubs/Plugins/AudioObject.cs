// Stand-in for the ClockStone Audio Toolkit's AudioObject: one playing sound (a plain object here, not a component).
using UnityEngine;

public class AudioObject
{
    public string audioID { get; private set; }

    public AudioObject(string audioID)
    {
        this.audioID = audioID;
    }

    public void FadeIn()
    {
        Debug.Log("AudioObject.FadeIn " + audioID);
    }

    public void FadeOut()
    {
        Debug.Log("AudioObject.FadeOut " + audioID);
    }
}
