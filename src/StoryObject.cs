using UnityEngine;

/// <summary>
/// The Story scene's parts that DialogueManager drives.
/// </summary>
public class StoryObject : MonoBehaviour
{
    public GameObject DialoguePanel;
    public GameObject Pow;
    public GameObject nameTag;
    public UILabel nameTagLabel;
    public UILabel mentBoxLabel;
    public GameObject SkipBtn;

    //배경
    public UI2DSprite bg1;
    public UI2DSprite bg2;
    public Animator bg;

    public CameraShake camera;
    public Choice choice;
    public Illust illust;

    //핸드폰
    public StoryPhone phone;
    public PhoneAlarm ph_Alarm;

    //캐릭터
    public CharacterStage Character;

    /// <summary>
    /// A story starts with the phone, its alarm, the effects, the choice and the illustration
    /// hidden; an open phone would also stop characters from loading.
    /// </summary>
    void Awake()
    {
        phone.gameObject.SetActive(false);
        ph_Alarm.gameObject.SetActive(false);
        Pow.SetActive(false);
        choice.gameObject.SetActive(false);
        illust.gameObject.SetActive(false);
    }
}
