/*
 * Title card shown before a story. StartWithData takes a StoryCoverData under "CoverData" and
 * draws it. The background is coloured by cover type and the title bubbles get their text. The
 * current music fades out and the type's track fades in. The background sprite comes from the bg
 * bundle or the illust bundle, depending on its name. Competition and Date covers also get a
 * character prefab under obj. A touch runs the cover's callback once. The file-name constructor
 * fills the texts from the StoryInfo XML, read once into a static list and reused.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoryCoverManager : BCScene
{
    public class StoryCoverData
    {
        public class StoryInfo
        {
            public string xmlFileName;
            public string mainTitle;
            public string subTitle;
            public string BgImage;
            public string StoryTitle;
        }
        //ref
        private static List<StoryInfo> infos;


        public CoverType type = CoverType.NmEpisode;
        public string mainTitle = string.Empty;
        public string subTitle = string.Empty;
        public string BgImg = string.Empty;
        /// <summary>
        /// Set only by the file-name constructor; setStoryCover does not read it.
        /// </summary>
        public string StoryTitle;
        public EventDelegate.Callback OnCoverTouch = null;

        public StoryCoverData()
        {
            type = CoverType.NmEpisode;
            mainTitle = subTitle = BgImg = string.Empty;
            OnCoverTouch = null;
        }
        public StoryCoverData(CoverType _type, string _mainTitle, string _subTitle, string _BgImgPath, EventDelegate.Callback _OnCoverTouch)
        {
            type = _type;
            mainTitle = _mainTitle;
            subTitle = _subTitle;
            BgImg = _BgImgPath;
            OnCoverTouch = _OnCoverTouch;
        }

        public StoryCoverData(CoverType _type, string StoryFileName, EventDelegate.Callback _OnCoverTouch)

        {
            type = _type;
            OnCoverTouch = _OnCoverTouch;
            // These empty defaults stay when no StoryInfo entry matches the file name.
            mainTitle = subTitle = BgImg = string.Empty;

            if (infos == null)
            {
                string path = TransLanguageManager.dataPath + "StoryCoverScene/StoryInfo";
                infos = XmlParser.Read<StoryInfo>(path);
            }

            // The loop has no break, so when several entries share a file name, the last one wins.
            for (int i = 0; i < infos.Count; ++i)
                if (infos[i].xmlFileName == StoryFileName)
                {
                    mainTitle = infos[i].mainTitle;
                    subTitle = infos[i].subTitle;
                    BgImg = infos[i].BgImage;
                    StoryTitle = infos[i].StoryTitle;
                }
        }
    }
    public enum CoverType
    {
        NmEpisode,
        Competition,
        Date,
        SpDate,
        SpinOff,
        Ending
    }

    /// <summary>
    /// Indexed by (int)CoverType, so it needs six colours, one per type.
    /// </summary>
    public Color[] coverColor;
    public UI2DSprite coverImage;
    public UISprite ColorSprite;

    public Transform obj;

    public MentBubble Title;
    public MentBubble subTitle;

    /// <summary>
    /// Starts as a default instance, so a touch before StartWithData finds no callback and does
    /// nothing.
    /// </summary>
    private StoryCoverData CoverData = new StoryCoverData();
    private readonly string commonPath = "Character/Prefab/StoryCover/";
    /// <summary>
    /// Indexed by DateManager.page.
    /// </summary>
    private readonly string[] datePrefabs = {"date_jihyunho","date_kangahun","date_seojuho",
        "date_choiseunghyun","date_jungjisung"};

    /// <summary>
    /// Indexed by CoverType, so it needs an entry per type, Ending (5) last.
    /// </summary>
    private readonly string[] sound = { "e_episode", "e_alarm_date", "e_alarm_competiton", "e_alarm_spinoff", "e_episode", "e_episode" };
    void Start()
    {
        Singleton<MasterPopUpManager>.Instance.setTopUI(false, false, false, false);
    }

    void setStoryCover(CoverType type, string mainTitle, string subTitle, string BgImg)
    {
        ColorSprite.color = coverColor[(int)type];

        Title.setMent(mainTitle);
        this.subTitle.setMent(subTitle);

        AudioController.GetCurrentMusic().FadeOut();
        // The track is chosen by (int)type from sound; for example, Date (2) plays
        // "e_alarm_competiton".
        AudioController.PlayMusic(sound[(int)type]).FadeIn();

        AssetBundle prefabBundle = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.character);

        string path = "Bg/";

        AssetBundle bg;
        // Any name containing "bg_" loads from the bg bundle; every other name loads from the
        // illust bundle.
        if (BgImg.Contains("bg_"))      // BG 인 경우
        {
            bg = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.bg);
        }
        else
        {
            path = "Illust/";
            bg = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.illust);
        }

        coverImage.sprite2D = bg.LoadAsset<Sprite>(BgImg + ".png");

        //Prefab Load
        string imagePath = string.Empty;
        // Only Competition and Date set a prefab; every other type leaves imagePath empty, and no
        // prefab is created.
        switch (type)
        {
            case CoverType.Competition:
                imagePath = "competition";
                break;
            case CoverType.Date:
                imagePath = datePrefabs[DateManager.page];
                break;
        }
        if (imagePath != string.Empty)
        {
            // The prefab is parented under obj with zero position and unit scale.
            Transform cover = Instantiate(prefabBundle.LoadAsset<GameObject>(imagePath + ".prefab").transform);
            cover.parent = obj;
            cover.localPosition = new Vector3(0, 0, 0);
            cover.localScale = new Vector3(1, 1, 1);
        }
    }

    public void ScreenTouch()
    {
        Debug.Log("screenTouch");
        // The fade duration is set before the callback runs, on every touch.
        baseManager.fadeDuration = 0.5f;
        if (CoverData.OnCoverTouch != null)
        {
            CoverData.OnCoverTouch();
			// Cleared after one call, so further touches do nothing.
			CoverData.OnCoverTouch = null;
        }
    }

    public override void StartWithData(Dictionary<string, object> datas)
    {
        // Without the "CoverData" key, nothing is drawn and the default data stays.
        if (datas.ContainsKey("CoverData"))
        {
            CoverData = (StoryCoverData)datas["CoverData"];
            setStoryCover(CoverData.type, CoverData.mainTitle, CoverData.subTitle, CoverData.BgImg);
        }
    }
    void OnEnable()
    {
        baseManager.Instance.social.SetActive(false);
    }
}
