using System.Collections.Generic;

/// <summary>
/// Analytics names of game events ("ITEM_id", "IAP_product", "PLAY_EPn", "PLAY_PL", "PLAY_END"),
/// read from Resources/global/data/AnalyzeTable.xml.
/// </summary>
public class AnalyzeTable
{
    public class AnalyzeItem
    {
        public string key;
        public string ItemName;
    }

    private const string TablePath = "global/data/AnalyzeTable";

    private Dictionary<string, AnalyzeItem> table = new Dictionary<string, AnalyzeItem>();

    public AnalyzeTable()
    {
        foreach (AnalyzeItem item in XmlParser.Read<AnalyzeItem>(TablePath))
        {
            if (item.key != null)
            {
                table[item.key] = item;
            }
        }
    }

    /// <summary>
    /// The item of the key, or null when the event is not tracked.
    /// </summary>
    public AnalyzeItem getItem(string key)
    {
        AnalyzeItem item;
        table.TryGetValue(key, out item);
        return item;
    }
}
