// Stand-in for the JSONObject library: the members src/Adman calls, parsed with System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type;
    public string str;
    public long i;
    public bool b;
    public List<string> keys;
    private readonly List<JSONObject> list = new List<JSONObject>();

    public int Count { get { return list.Count; } }

    public JSONObject this[int index] { get { return list[index]; } }

    /// <summary>Parses the text; invalid JSON throws.</summary>
    public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        // maxDepth, storeExcessLevels and strict are ignored in this stub, unlike the JSONObject
        // library, which uses them.
        using (JsonDocument doc = JsonDocument.Parse(str))
        {
            Read(doc.RootElement);
        }
    }

    private JSONObject(JsonElement e)
    {
        Read(e);
    }

    private void Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.String:
                type = Type.STRING;
                str = e.GetString();
                break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                // Only a truncated long is kept, so 2.7 gives 2; the library also keeps the float
                // value.
                i = (long) e.GetDouble();
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                type = Type.BOOL;
                b = e.GetBoolean();
                break;
            case JsonValueKind.Object:
                type = Type.OBJECT;
                keys = new List<string>();
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    keys.Add(p.Name);
                    list.Add(new JSONObject(p.Value));
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                foreach (JsonElement item in e.EnumerateArray())
                {
                    list.Add(new JSONObject(item));
                }
                break;
        }
    }

    /// <summary>The value of the first field named so, or null.</summary>
    public JSONObject GetField(string name)
    {
        int index = keys == null ? -1 : keys.IndexOf(name);
        return index < 0 ? null : list[index];
    }
}
