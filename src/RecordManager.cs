/*
 * Album scene. Awake loads the record bundle and the AlbumInfo list, with one entry per page.
 * Turning a toggle on calls setPage, which shows that page's texts and icon and loads a sprite for
 * each picture slot. A slot gets its unlocked sprite and an enabled collider only if
 * AlbumUnLock[page, slot] is true; otherwise it gets the locked sprite and a disabled collider.
 * The stored page then picks the minicut, the illustration or the ending that the click handlers
 * open.
 */
using System.Collections.Generic;

using UnityEngine;

public class RecordManager : BCScene
{
    public enum UnLockInfo
    {
        NormalDate,//일반
        SpecialDate,//특별
        Ending//엔딩
    }

    public class RecordData
    {
        public string[] Dt_MinicutList;
        public string[] SpDt_IllustList;

        public RecordData()
        {
            // Five entries each, so NormalDateClick and SpecialDateClick need page below 5.
            Dt_MinicutList = new string[] { "datecut_1", "datecut_2", "datecut_3", "datecut_4", "datecut_5" };
            SpDt_IllustList = new string[] { "illust_1", "illust_3", "illust_5", "illust_7", "illust_9" };
        }
    }

    private RecordData rData = new RecordData();
    private AssetBundle bundle;

    public UISprite icon;

    public UILabel name;
    public UILabel body;
    public UILabel detail;

    public class AlbumInfo
    {
        public string name;
        public string body;
        public string detail;
    }
    private List<AlbumInfo> Info = new List<AlbumInfo>();

    public UI2DSprite[] pictures;
    public BoxCollider[] openBtns;

	public Animator Box;

    void Awake()
    {
        bundle = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.record);
        Info = XmlParser.Read<AlbumInfo>(TransLanguageManager.dataPath + "RecordScene/AlbumInfo");
    }

    void Start()
    {
        Singleton<MasterPopUpManager>.Instance.setTopUI(true, false, true, true);
		Singleton<MasterPopUpManager>.Instance.setTitleTxt(TransLanguageManager.Instance.getTranslateText("MY-ROOM_GO_RECORD"));
        baseManager.ActiveBanner(true);
    }

    public void onToggleChange(bool value, int num)
    {
        // Only the toggle that turns on reloads the page; the off event of the previous toggle is
        // ignored.
        if (value)
        {
            setPage(num);
        }
    }

    int page;

    public void setPage(int num)
    {
        page = num;
        // For example, page 0 shows the icon "picture_1".
        icon.spriteName = "picture_" + (num + 1).ToString();
        name.text = Info[num].name;
        body.text = Info[num].body;
        detail.text = Info[num].detail;

        for (int i = 0; i < pictures.Length; i++)
        {
            if (Singleton<DataTable>.Instance.AlbumUnLock[num, i])
            {
                // The slot number comes first and the page second; for example, page 1, slot 0
                // loads "picture_p12_1_2.png", or "picture_p12_1_2_lock.png" when locked.
                pictures[i].sprite2D = bundle.LoadAsset<Sprite>(string.Format("picture_p12_{0}_{1}.png", i + 1, num + 1));
                openBtns[i].enabled = true;
            }
            else
            {
                pictures[i].sprite2D = bundle.LoadAsset<Sprite>(string.Format("picture_p12_{0}_{1}_lock.png", i + 1, num + 1));
                openBtns[i].enabled = false;
            }
        }
        // The animator is enabled and "Btns" is replayed from its start on every page change.
        Box.enabled = true;
        Box.PlayInFixedTime("Btns");
        
        // isBtnSound starts false, so the first page set makes no sound and every later one plays
        // it.
        if(isBtnSound)
        AudioController.Play("e_button");

        isBtnSound = true;
    }
    private bool isBtnSound = false;
    

    public void NormalDateClick()
    {
        Singleton<MasterPopUpManager>.Instance.DateMinicutBtnPopUpOpen(rData.Dt_MinicutList[page]);
        AudioController.Play("e_button");
    }

    public void SpecialDateClick()
    {
        Singleton<MasterPopUpManager>.Instance.IllustBtnPopUpOpen(rData.SpDt_IllustList[page]);
        AudioController.Play("e_button");
    }

    public void HappyEndingClick()
    {
        EndingLogicManager endingManager = new EndingLogicManager();
        // EndingSelect is set first for the title; the album path replays story and illustration only.
        Singleton<DataTable>.Instance.EndingSelect = page;
        endingManager.LoadEnding(page, true);
        AudioController.Play("e_button");
    }
    void OnEnable()
    {
        // Hides the shared social object while the album is shown.
        baseManager.Instance.social.SetActive(false);
    }
}
