/// <summary>
/// Scene names; ToString() gives the name passed to BCSceneManager.Action.
/// </summary>
public enum SceneList
{
    Permission_Intro,
    Intro,
    Main,
    Prologue,
    Story,
    StoryCover,
    MyRoom,
    Date,
    HisRoom,
    Competition,
    Ending,
    Record
}
