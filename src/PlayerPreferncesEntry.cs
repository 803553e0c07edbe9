/*
 * Holds one synced preference and turns it into a JSON object whose key, val and type fields are
 * all strings, the shape that loadEntry requires when entries come back.
 */
using UnityEngine;

public class PlayerPreferncesEntry
{
    public string key;
    public string val;
    public int type;

    public PlayerPreferncesEntry(string key, string val, int type)
    {
        this.key = key;
        this.val = val;
        this.type = type;
    }

    public JSONObject toJSONObject()
    {
        JSONObject jsonReturn = new JSONObject();
        jsonReturn.AddField("key", key);
        jsonReturn.AddField("val", val);
        jsonReturn.AddField("type", type.ToString());
        return jsonReturn;
    }
}
