// Stand-in for the JSONObject plug-in (Defective Studios): a JSON tree parsed with System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
    // Values of an object or an array; null for other kinds.
    public List<JSONObject> list;
    public string str;
    public float n;

    List<string> mKeys;

    // Text that is not JSON gives an empty object, as the plug-in does.
    public JSONObject(string str)
    {
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(str))
            {
                Fill(doc.RootElement);
            }
        }
        catch (JsonException)
        {
        }
    }

    JSONObject(JsonElement element)
    {
        Fill(element);
    }

    void Fill(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                list = new List<JSONObject>();
                mKeys = new List<string>();
                foreach (JsonProperty p in element.EnumerateObject())
                {
                    mKeys.Add(p.Name);
                    list.Add(new JSONObject(p.Value));
                }
                break;
            case JsonValueKind.Array:
                list = new List<JSONObject>();
                foreach (JsonElement e in element.EnumerateArray())
                {
                    list.Add(new JSONObject(e));
                }
                break;
            case JsonValueKind.String:
                str = element.GetString();
                break;
            case JsonValueKind.Number:
                n = (float)element.GetDouble();
                break;
        }
    }

    // The field of that name, or null when there is none.
    public JSONObject this[string index]
    {
        get
        {
            int i = mKeys == null ? -1 : mKeys.IndexOf(index);
            return i < 0 ? null : list[i];
        }
    }
}
