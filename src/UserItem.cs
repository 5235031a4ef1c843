/*
 * Stores the player's state for one item, keyed by the item id: whether it is still marked new and
 * whether it has been bought. Serialize builds the JSON from the current properties, so changes
 * passed to Update are written back.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

public class UserItem :  JsonSerializer, JsonDeserializer, UserModel
{
    public UserItem() : base()
    {

    }

    public UserItem(long id, bool isBought) : this()
    {
        // Rows created here start with IsNew true, which marks a freshly unlocked item.
        this.Id = id;
        this.IsBought = isBought;
        this.IsNew = true;
    }

    public long Id { get; set; }

    public bool IsNew { get; set; }

    public bool IsBought { get; set; }

    public string RawData { get; set; }

    public long GetId()
    {
        return Id;
    }

    private void ParseObject(Dictionary<string, object> dict)
    {
        Id = Parser.GetLong(dict, "id", 0);
        IsNew = Parser.GetBool (dict, "is_new");
        IsBought = Parser.GetBool (dict, "is_bought");
        // RawData is set only when parsing, and Serialize does not read it.
        this.RawData = Json.Serialize(dict);
    }

    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("id", this.Id);
        dict.Add("is_new", this.IsNew);
        dict.Add("is_bought", this.IsBought);
        return dict;
    }

    public string Serialize()
    {
        return MiniJSON.Json.Serialize(this.ToDict());
    }

    public void Deserialize(Dictionary<string, object> dict)
    {
        ParseObject(dict);
    }

    public void Deserialize(string json)
    {
        if (json != null)
        {
            var dict = Json.Deserialize(json) as Dictionary<string, object>;
            ParseObject(dict);
        }
    }
}
