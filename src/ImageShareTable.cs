using System.Collections.Generic;

/// <summary>
/// Shareable images by share id (shop item ids and illustration ids), read from
/// Resources/global/data/ImageShareTable.xml.
/// </summary>
public class ImageShareTable
{
    /// <summary>
    /// Network suffix of the SharedIDList keys ("{id}twitter").
    /// </summary>
    public enum ShareType
    {
        twitter,
        facebook
    }

    public class ShareInfo
    {
        public string key;
        /// <summary> Sprite name in the share_illust bundle. </summary>
        public string shareImg;
        /// <summary> Post text; {0} is the share URL. </summary>
        public string message;
        public int reward;
        /// <summary> 0 for an illustration share. </summary>
        public int type;
    }

    private const string TablePath = "global/data/ImageShareTable";

    private Dictionary<string, ShareInfo> table = new Dictionary<string, ShareInfo>();

    public ImageShareTable()
    {
        foreach (ShareInfo info in XmlParser.Read<ShareInfo>(TablePath))
        {
            if (info.key != null)
            {
                table[info.key] = info;
            }
        }
    }

    public Dictionary<string, ShareInfo> getTable()
    {
        return table;
    }

    /// <summary>
    /// Share ids whose image is imgName.
    /// </summary>
    public string[] getMatchKeys(string imgName)
    {
        List<string> keys = new List<string>();
        foreach (KeyValuePair<string, ShareInfo> pair in table)
        {
            if (pair.Value.shareImg == imgName)
            {
                keys.Add(pair.Key);
            }
        }
        return keys.ToArray();
    }
}
