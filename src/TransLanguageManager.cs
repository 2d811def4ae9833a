/*
 * Chooses the game's language and loads its text table. Awake maps the device language to a
 * LanguageType unless UseDeviceLanguage is off, then assigns it to the static Instance, whose
 * GlobalLanguage setter runs Init and then raises OnGlobalLanguageChange for subscribed
 * components. Init clears loaded asset bundles and Unity's download cache when the language
 * differs from the one saved in PlayerPrefs, and refills textDataTable from the XML file for that
 * language. Instance is created with the class, so components can reach it before this component's
 * Awake, though its table stays null until Init runs.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// 언어 매니저 
/// </summary>
public class TransLanguageManager : MonoBehaviour {
    public enum LanguageType {
        KOR = 0, JPN, THA, CHN, ENG
    }

    /// <summary>
    /// Listed in the same order as LanguageType, since Init casts one enum to the other: KOR
    /// becomes lang_kor and ENG becomes lang_eng.
    /// </summary>
    public enum languageDataFile
    {
        lang_kor = 0, lang_jpn, lang_tha, lang_chn, lang_eng
    }
    
    /// <summary> 현재 사용 중인 언어 리스트를 담고 있는 식별자 </summary>
    public LanguageType globalLanguage = LanguageType.KOR;
    public bool UseDeviceLanguage = true;

    /// <summary> 언어 개수 </summary>
    public const int languageCount = 5;

    private const string PlPref_LastGlobalLanguage = "LastGlobalLanguage";

    /// <summary> 언어별 리소스 폴더 경로 </summary>
    public static string resPath
    {
        get {
            // With GlobalLanguage JPN this yields "global/res/JPN/"; the folder name is the enum
            // member's name.
            return string.Format("global/res/{0}/", Instance.GlobalLanguage.ToString());
        }
    }

    /// <summary> 언어별 데이터 폴더 경로 </summary>
    public static string dataPath
    {
        get {
            return string.Format("global/data/{0}/", Instance.GlobalLanguage.ToString());
        }
    }

    public static instance Instance = new instance();

    public class instance
    {
        public event UnityAction<LanguageType> OnGlobalLanguageChange;        // 글로벌 언어가 세팅되었을 때

        private LanguageType _GlobalLanguage;

        public Dictionary<string, TransLanguage.TranslateData> textDataTable;

        private const string commonDataPath = "global/language/";

        public LanguageType GlobalLanguage
        {
            get { return _GlobalLanguage; }
            // Setting the same language again still reruns Init and raises the event.
            set
            {
                _GlobalLanguage = value;
                
                Init(_GlobalLanguage);

                // 글로벌 언어 변경에 대한 이벤트가 등록되어있으면 실행
                if(OnGlobalLanguageChange != null)
                {
                    OnGlobalLanguageChange(_GlobalLanguage);
                }
            }
        }

        public void Init(LanguageType language)
        {
            // The saved name is compared with the enum name, so on first launch the empty default
            // never matches and the cache is cleared once.
            string lastLanguage = PlayerPrefs.GetString(PlPref_LastGlobalLanguage, string.Empty);
            Debug.Log("lastLanguage " + lastLanguage);
            if (!lastLanguage.Equals(language.ToString()))
            {
                if( AssetBundleManager.bundleCount() > 0)
                AssetBundleManager.UnloadAll(false);
                // Clearing Unity's cache means bundles downloaded under the previous language have
                // to be fetched again.
                Caching.ClearCache();
                PlayerPrefs.SetString(PlPref_LastGlobalLanguage, language.ToString());
            }

            // 텍스트 테이블을 로딩한다.
            if (textDataTable == null)
            {
                textDataTable = new Dictionary<string, TransLanguage.TranslateData>();
            }
            else
            {
                textDataTable.Clear();
            }

            languageDataFile langDataFile = (languageDataFile)language;

            // The file path is commonDataPath plus the languageDataFile name, e.g.
            // "global/language/lang_kor" for KOR.
            List<TransLanguage.TranslateData> loadData = XmlParser.Read<TransLanguage.TranslateData>(commonDataPath + langDataFile, false, false, false);

            for (int i = 0; i < loadData.Count; i++)
            {
                // Dictionary.Add throws ArgumentException if two entries in the file share a key.
                textDataTable.Add(loadData[i].key, loadData[i]);
            }
        }

        public string getTranslateText(string key)
        {
            if(textDataTable == null)
            {
                Init(_GlobalLanguage);
            }

            // Returns an empty string for an unknown key instead of throwing.
            if(textDataTable.ContainsKey(key))
            {
                return textDataTable[key].text;
            }
            else
            {
                return string.Empty;
            }
        }

        public Dictionary<string, TransLanguage.TranslateData> getTextDataTable()
        {
            if (textDataTable == null)
            {
                Init(_GlobalLanguage);
            }

            return textDataTable;
        }

        public Dictionary<string, TransLanguage.TranslateData> getTextDataTable(LanguageType language)
        {
            // A language other than the global one gets a freshly loaded table on every call,
            // leaving the cached table and the bundle cache untouched.
            if( language != _GlobalLanguage )
            {
                Dictionary<string, TransLanguage.TranslateData> table = new Dictionary<string, TransLanguage.TranslateData>();

                languageDataFile langDataFile = (languageDataFile)language;

                List<TransLanguage.TranslateData> loadData = XmlParser.Read<TransLanguage.TranslateData>(commonDataPath + langDataFile, false, false, false);

                for (int i = 0; i < loadData.Count; i++)
                {
                    if(table.ContainsKey(loadData[i].key) == true)
                    {
                        Debug.Log("Already contains key : " + loadData[i].key);
                    }

                    table.Add(loadData[i].key, loadData[i]);
                }

                return table;
            }
            else
            {
                if (textDataTable == null)
                {
                    Init(_GlobalLanguage);
                }

                return textDataTable;
            }
        }
    }

    void Awake()
    {
        if( UseDeviceLanguage )
        {
            switch( Application.systemLanguage )
            {
                case SystemLanguage.Korean:
                    {
                        globalLanguage = LanguageType.KOR;
                    }break;
                case SystemLanguage.Japanese:
                    {
                        globalLanguage = LanguageType.JPN;
                    }break;
                case SystemLanguage.Chinese:
                // Every Chinese variant maps to CHN; THA has no device mapping, so a Thai device
                // falls to the default ENG.
                case SystemLanguage.ChineseTraditional:
                    {
                        globalLanguage = LanguageType.CHN;
                    }break;
                case SystemLanguage.ChineseSimplified:
                    {
                        globalLanguage = LanguageType.CHN;
                    }break;
                case SystemLanguage.English:
                    {
                        globalLanguage = LanguageType.ENG;
                    }break;
                default:
                    {
                        globalLanguage = LanguageType.ENG;
                    }break;
            }
        }

        Instance.GlobalLanguage = globalLanguage;
    }
    
    void OnApplicationPause(bool pauseStatus)
    {
        // 유니티 객체가 정지할 때 세이브 호출
        if(pauseStatus == true)
            PlayerPrefs.Save();
    }
}
