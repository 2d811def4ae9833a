using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SaveDataType;

/// <summary>
/// The saved game state. Every value is kept through MD5Prefs (directly, or through boolMatrix
/// and stringSingleList), so a new instance reads back what an earlier run saved.
/// </summary>
public class DataTable : Singleton<DataTable>
{
    /// <summary> Story script that the next Story scene plays. </summary>
    public static string StoryXmlPath = string.Empty;

    /// <summary> Boy (0..4) whose room HisRoom shows. </summary>
    public static int hisRoomBoyIdx;

    /// <summary> Character prefabs: the heroine, the five boys, none (6) and the rival (7). </summary>
    public static readonly string[] chPrefabName = { "heroine", "jihyunho", "kangahun", "seojuho", "choiseunghyun", "jungjisung", "", "rival" };

    /// <summary> Like points each boy needs for his ending. </summary>
    public static readonly int[] EndingConditionP = { 100, 100, 100, 100, 100 };

    public static readonly string[] CH_Icon = { "icon_heroine", "icon_jihyunho", "icon_kangahun", "icon_seojuho", "icon_choiseunghyun", "icon_jungjisung" };

    private const int BoyCount = 5;
    private const int CharacterCount = 6;

    // Keys with no fitting name in SaveKeyStrings/Strings.
    private const string NEW_GAME_KEY = "newGameKey";
    private const string SOUND_ON_KEY = "soundOnKey";
    private const string EVENT_CHECK_KEY = "eventCheckKey";
    private const string EVENT_TIME_KEY = "eventTimeKey";
    private const string COMPETITION_KEY = "competitionKey";
    private const string COMP_RESULT_KEY = "compResultKey";
    private const string ROOM_STATE_KEY = "roomStateKey";
    private const string ENDING_STATE_KEY = "endingStateKey";
    private const string READ_XML_KEY = "readXmlKey";
    private const string DATE_LIKE_CHECK_KEY = "dateLikeCheckKey";
    private const string PROPOSE_KEY = "proposeKey";
    private const string SPECIAL_EVENT_KEY = "specialEventKey";

    private stringSingleList itemBuyList;
    private stringSingleList readXmlList;
    private stringSingleList isPackageCheck;
    private stringSingleList sharedIDList;
    private boolMatrix isDateLikeCheck;
    private boolMatrix albumUnLock;
    private boolMatrix spinOffUnLock;
    private FlagList isCompleteEvent;
    private FlagList isPropose;
    private FlagList specialEventMark;
    private LikePointList likePoint;
    private RestoreChoiceList restoreList;
    private EquipData charEquipData;

    #region Values
    public int Gold
    {
        get { return GetInt(SaveKeyStrings.USER_STAR_KEY, 0); }
        set { MD5Prefs.mSetInt(SaveKeyStrings.USER_STAR_KEY, value); }
    }

    public string LastName
    {
        get { return GetString(SaveKeyStrings.USER_LAST_NAME_KEY); }
        set { MD5Prefs.mSetString(SaveKeyStrings.USER_LAST_NAME_KEY, value); }
    }

    public string UserName
    {
        get { return GetString(SaveKeyStrings.USER_FIRST_NAME_KEY); }
        set { MD5Prefs.mSetString(SaveKeyStrings.USER_FIRST_NAME_KEY, value); }
    }

    public string fullName
    {
        get { return LastName + " " + UserName; }
    }

    /// <summary> True until the prologue is finished. </summary>
    public bool IsNewGame
    {
        get { return GetBool(NEW_GAME_KEY, true); }
        set { SetBool(NEW_GAME_KEY, value); }
    }

    /// <summary> The prologue was seen at least once. </summary>
    public bool IsPrologue
    {
        get { return GetBool(SaveKeyStrings.PROLOGUE_KEY, false); }
        set { SetBool(SaveKeyStrings.PROLOGUE_KEY, value); }
    }

    /// <summary> An ending was reached (kept when a new game starts). </summary>
    public bool IsHasEnding
    {
        get { return GetBool(Strings.ENDING_ACHIEVE_KEY, false); }
        set { SetBool(Strings.ENDING_ACHIEVE_KEY, value); }
    }

    public bool IsReview
    {
        get { return GetBool(Strings.REVIEW_KEY, false); }
        set { SetBool(Strings.REVIEW_KEY, value); }
    }

    public bool IsSoundOn
    {
        get { return GetBool(SOUND_ON_KEY, true); }
        set { SetBool(SOUND_ON_KEY, value); }
    }

    /// <summary> "Do not show today" of the shop event popup. </summary>
    public bool IsEventCheck
    {
        get { return GetBool(EVENT_CHECK_KEY, false); }
        set { SetBool(EVENT_CHECK_KEY, value); }
    }

    /// <summary> Rewarded videos watched today. </summary>
    public int VideoCount
    {
        get { return GetInt(SaveKeyStrings.DAY_VIDEO_KEY, 0); }
        set { MD5Prefs.mSetInt(SaveKeyStrings.DAY_VIDEO_KEY, value); }
    }

    /// <summary> Time of the last attendance reward. </summary>
    public DateTime LastTime
    {
        get { return GetDate(SaveKeyStrings.ATTEND_TIME_KEY); }
        set { SetDate(SaveKeyStrings.ATTEND_TIME_KEY, value); }
    }

    /// <summary> Time of the last daily event reset. </summary>
    public DateTime EventLastTime
    {
        get { return GetDate(EVENT_TIME_KEY); }
        set { SetDate(EVENT_TIME_KEY, value); }
    }

    public int Episode
    {
        get { return GetInt(SaveKeyStrings.STORY_DAY_KEY, 1); }
        set { MD5Prefs.mSetInt(SaveKeyStrings.STORY_DAY_KEY, value); }
    }

    /// <summary> Competitions finished (the index of the next one). </summary>
    public int Competition
    {
        get { return GetInt(COMPETITION_KEY, 0); }
        set { MD5Prefs.mSetInt(COMPETITION_KEY, value); }
    }

    /// <summary> 0 not played, 1 lost, 2 won. </summary>
    public int CompResult
    {
        get { return GetInt(COMP_RESULT_KEY, 0); }
        set { MD5Prefs.mSetInt(COMP_RESULT_KEY, value); }
    }

    /// <summary> Boy (1..5) in the couple outfit, 0 for none. </summary>
    public int NowCoupleBoy
    {
        get { return GetInt(SaveKeyStrings.COUPLE_LOOK, 0); }
        set { MD5Prefs.mSetInt(SaveKeyStrings.COUPLE_LOOK, value); }
    }

    /// <summary> Chosen ending: 0..4 the boys, 5 the normal ending. </summary>
    public int EndingSelect
    {
        get { return GetInt(SaveKeyStrings.WATCHING_ENDING, 0); }
        set { MD5Prefs.mSetInt(SaveKeyStrings.WATCHING_ENDING, value); }
    }

    public MyRoomManager.RoomState RoomState
    {
        get { return (MyRoomManager.RoomState)GetInt(ROOM_STATE_KEY, 0); }
        set { MD5Prefs.mSetInt(ROOM_STATE_KEY, (int)value); }
    }

    public MyRoomManager.EndingState EndingState
    {
        get { return (MyRoomManager.EndingState)GetInt(ENDING_STATE_KEY, 0); }
        set { MD5Prefs.mSetInt(ENDING_STATE_KEY, (int)value); }
    }
    #endregion

    #region Lists
    /// <summary> Bought shop and hint items. </summary>
    public stringSingleList ItemBuyList
    {
        get { return LoadList(ref itemBuyList, SaveKeyStrings.INVENTORY_KEY); }
    }

    /// <summary> Story scripts read to the end. </summary>
    public stringSingleList ReadXmlList
    {
        get { return LoadList(ref readXmlList, READ_XML_KEY); }
    }

    /// <summary> Packages whose "do not show today" is ticked. </summary>
    public stringSingleList IsPackageCheck
    {
        get { return LoadList(ref isPackageCheck, Strings.PACKAGE_POPUP_KEY); }
    }

    /// <summary> Share ids plus network already rewarded. </summary>
    public stringSingleList SharedIDList
    {
        get { return LoadList(ref sharedIDList, SaveKeyStrings.ILLUST_SHARE_KEY); }
    }

    /// <summary> [0, page] normal date, [1, page] special date, [2, boy] paid date choice. </summary>
    public boolMatrix IsDateLikeCheck
    {
        get { return LoadMatrix(ref isDateLikeCheck, DATE_LIKE_CHECK_KEY, 3, BoyCount); }
    }

    /// <summary> [boy, slot]: 0 date cut, 1 special date, 2 completed ending. </summary>
    public boolMatrix AlbumUnLock
    {
        get { return LoadMatrix(ref albumUnLock, SaveKeyStrings.ILLUST_CUT_KEY, BoyCount, 5); }
    }

    /// <summary> [boy, story]: spin-off stories unlocked. </summary>
    public boolMatrix SpinOffUnLock
    {
        get { return LoadMatrix(ref spinOffUnLock, Strings.SPIN_OFF_CHECK_KEY, BoyCount, 2); }
    }

    /// <summary> Social reward events done (GoldEventPopUp buttons). </summary>
    public FlagList IsCompleteEvent
    {
        get
        {
            if (isCompleteEvent == null)
            {
                isCompleteEvent = new FlagList(SaveKeyStrings.SNS_DATA_LIST_KEY, GoldEventPopUp.EventCount);
            }
            return isCompleteEvent;
        }
    }

    /// <summary> Propose gift received, per boy. </summary>
    public FlagList IsPropose
    {
        get
        {
            if (isPropose == null)
            {
                isPropose = new FlagList(PROPOSE_KEY, BoyCount);
            }
            return isPropose;
        }
    }

    /// <summary> Special event links visited. </summary>
    public FlagList SpecialEventMark
    {
        get
        {
            if (specialEventMark == null)
            {
                specialEventMark = new FlagList(SPECIAL_EVENT_KEY, 3);
            }
            return specialEventMark;
        }
    }

    public LikePointList LikePoint
    {
        get
        {
            if (likePoint == null)
            {
                likePoint = new LikePointList(SaveKeyStrings.FAVORITE_POINT_KEY);
            }
            return likePoint;
        }
    }

    public RestoreChoiceList RestoreList
    {
        get
        {
            if (restoreList == null)
            {
                restoreList = new RestoreChoiceList(SaveKeyStrings.RESTORE);
            }
            return restoreList;
        }
    }

    public EquipData CharEquipData
    {
        get
        {
            if (charEquipData == null)
            {
                charEquipData = new EquipData(SaveKeyStrings.EQUIP_INFO_KEY);
            }
            return charEquipData;
        }
    }
    #endregion

    #region Save helpers
    private static int GetInt(string key, int defaultValue)
    {
        return MD5Prefs.mHasKey(key) ? MD5Prefs.mGetInt(key) : defaultValue;
    }

    private static bool GetBool(string key, bool defaultValue)
    {
        return GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    private static void SetBool(string key, bool value)
    {
        MD5Prefs.mSetInt(key, value ? 1 : 0);
    }

    private static string GetString(string key)
    {
        return MD5Prefs.mHasKey(key) ? MD5Prefs.mGetString(key) : string.Empty;
    }

    private static DateTime GetDate(string key)
    {
        if (!MD5Prefs.mHasKey(key))
        {
            return DateTime.MinValue;
        }
        return DateTime.Parse(MD5Prefs.mGetString(key), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
    }

    private static void SetDate(string key, DateTime value)
    {
        MD5Prefs.mSetString(key, value.ToString("o", CultureInfo.InvariantCulture));
    }

    private static stringSingleList LoadList(ref stringSingleList list, string key)
    {
        if (list == null)
        {
            list = new stringSingleList(key);
            list.load();
        }
        return list;
    }

    private static boolMatrix LoadMatrix(ref boolMatrix matrix, string key, int row, int col)
    {
        if (matrix == null)
        {
            matrix = new boolMatrix(key, row, col);
            matrix.load();
        }
        return matrix;
    }
    #endregion

    /// <summary>
    /// Saved flags by index (one row of a boolMatrix).
    /// </summary>
    public class FlagList
    {
        private boolMatrix flags;

        public FlagList(string key, int count)
        {
            flags = new boolMatrix(key, 1, count);
            flags.load();
        }

        public bool this[int index]
        {
            get { return flags[0, index]; }
            set { flags[0, index] = value; }
        }
    }

    /// <summary>
    /// Like points per boy (slot = Ch_Id - 2), saved as "p0*p1*p2*p3*p4".
    /// </summary>
    public class LikePointList
    {
        private string key;
        private int[] points = new int[BoyCount];

        public LikePointList(string _key)
        {
            key = _key;

            if (MD5Prefs.mHasKey(key))
            {
                string[] values = MD5Prefs.mGetString(key).Split('*');
                for (int i = 0; i < values.Length && i < points.Length; ++i)
                {
                    points[i] = int.Parse(values[i]);
                }
            }
        }

        public int this[int index]
        {
            get { return points[index]; }
        }

        public void addPoint(int index, int point)
        {
            points[index] += point;
            MD5Prefs.mSetString(key, string.Join("*", points));
        }

        /// <summary>
        /// Slots whose points reach EndingConditionP.
        /// </summary>
        public int[] getCompltIdxs()
        {
            List<int> idxs = new List<int>();
            for (int i = 0; i < points.Length; ++i)
            {
                if (points[i] >= EndingConditionP[i])
                {
                    idxs.Add(i);
                }
            }
            return idxs.ToArray();
        }

        public void delete()
        {
            Array.Clear(points, 0, points.Length);
            MD5Prefs.mDeleteKey(key);
        }
    }

    /// <summary>
    /// Saved choice points, one per story script; saved one a line, fields split by tabs.
    /// </summary>
    public class RestoreChoiceList
    {
        private string key;
        private List<DialogueManager.RestoreChoice> choices = new List<DialogueManager.RestoreChoice>();

        public RestoreChoiceList(string _key)
        {
            key = _key;

            if (MD5Prefs.mHasKey(key))
            {
                foreach (string line in MD5Prefs.mGetString(key).Split('\n'))
                {
                    string[] fields = line.Split('\t');
                    if (fields.Length == 5)
                    {
                        choices.Add(new DialogueManager.RestoreChoice(fields[0], int.Parse(fields[1]), int.Parse(fields[2]), fields[3], fields[4]));
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the saved point of the same story script.
        /// </summary>
        public void add(DialogueManager.RestoreChoice item)
        {
            choices.RemoveAll(c => c.StoryXml == item.StoryXml);
            choices.Add(item);
            save();
        }

        public void remove(DialogueManager.RestoreChoice item)
        {
            choices.RemoveAll(c => c == item || c.StoryXml == item.StoryXml);
            save();
        }

        public bool ContainsStoryXml(string storyXml)
        {
            return getRestoreChoice(storyXml) != null;
        }

        public DialogueManager.RestoreChoice getRestoreChoice(string storyXml)
        {
            return choices.Find(c => c.StoryXml == storyXml);
        }

        public void delete()
        {
            choices.Clear();
            MD5Prefs.mDeleteKey(key);
        }

        private void save()
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < choices.Count; ++i)
            {
                if (i > 0)
                {
                    builder.Append('\n');
                }
                DialogueManager.RestoreChoice c = choices[i];
                builder.Append(c.StoryXml).Append('\t').Append(c.ChoiceNum).Append('\t').Append(c.DialogueIdx)
                    .Append('\t').Append(c.Bgm).Append('\t').Append(c.BgImg);
            }
            MD5Prefs.mSetString(key, builder.ToString());
        }
    }

    /// <summary>
    /// Equipped item id per character (0 heroine, 1..5 boys) and part; "0" is none. Saved as the
    /// ids row by row, split by '*'.
    /// </summary>
    public class EquipData
    {
        private string key;
        private string[,] items;

        public EquipData(string _key)
        {
            key = _key;
            items = new string[CharacterCount, Enum.GetValues(typeof(ShopManager.ITEMTYPE)).Length];

            string[] saved = MD5Prefs.mHasKey(key) ? MD5Prefs.mGetString(key).Split('*') : new string[0];
            for (int i = 0; i < items.GetLength(0); ++i)
            {
                for (int j = 0; j < items.GetLength(1); ++j)
                {
                    int idx = i * items.GetLength(1) + j;
                    items[i, j] = idx < saved.Length ? saved[idx] : "0";
                }
            }
        }

        public string this[int chIdx, ShopManager.ITEMTYPE part]
        {
            get { return items[chIdx, (int)part]; }
            set
            {
                items[chIdx, (int)part] = value;
                save();
            }
        }

        /// <summary>
        /// True if the character wears the item in any part.
        /// </summary>
        public bool containsItem(int chIdx, string itemID)
        {
            for (int j = 0; j < items.GetLength(1); ++j)
            {
                if (items[chIdx, j] == itemID)
                {
                    return true;
                }
            }
            return false;
        }

        private void save()
        {
            string[] flat = new string[items.Length];
            int idx = 0;
            foreach (string item in items)
            {
                flat[idx++] = item;
            }
            MD5Prefs.mSetString(key, string.Join("*", flat));
        }
    }
}
