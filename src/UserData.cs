/*
 * Holds a player's id, level and coin count, and turns them into a JSON string and back from a
 * parsed dictionary; GetID uses the user id as the key.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserData : ModelSerializer
{
    /// <summary>
    /// CoinNum starts at 0 here until it is set or deserialized.
    /// </summary>
    public UserData(string fbID, int curLv)
    {
        UserId = fbID;
        CurLevel = curLv;
    }

    public UserData(Dictionary<string, object> data)
    {
        Deserialize(data);
    }

    public string UserId
    {
        get;
        set;
    }

    public int CurLevel
    {
        get;
        set;
    }

    public long CoinNum
    {
        get;
        set;
    }

    public override string GetID()
    {
        return UserId;
    }

    public override string Serialize()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("id", UserId);
        dict.Add("curlv", CurLevel);
        dict.Add("coin", CoinNum);

        return MiniJSON.Json.Serialize(dict);
    }

    public override void Deserialize(Dictionary<string, object> dict)
    {
        // These keys must match the ones Serialize writes, or saved data will not load back.
        UserId = Parser.GetString(dict, "id");
        CurLevel = Parser.GetInt(dict, "curlv");
        CoinNum = Parser.GetLong(dict, "coin");

    }
}
