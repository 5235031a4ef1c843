/*
 * Holds one catalogue entry read from a JSON object. ParseObject copies each known key into a
 * typed property, and Serialize hands back the parsed JSON unchanged, which is what the CRUD layer
 * writes as the row value. Property changes made after parsing are therefore not reflected in a
 * saved row.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class Item :  JsonSerializer, JsonDeserializer
{
    public int Id { get; set; }

    public ItemType Type { get; set; }

    public string Name { get; set; }

    public long Price1 { get; set; }

    public long Price2 { get; set; }

    public long Price3 { get; set; }

    public int Attack { get; set; }

    public int Defense { get; set; }

    public int HitPoin { get; set; }
    public int Soldiers { get; set; }
    public float BoostSeconds { get; set; }
    public float BoostParameter {get;set;}
    public string Description { get; set; }

    public string RawData { get; set; }

    /// <summary>
    /// The CRUD layer keys both its cache and the SQLite row by this value converted to a string.
    /// </summary>
    public long GetId()
    {
        return Id;
    }

    public void Deserialize(Dictionary<string, object> dict)
    {
        ParseObject(dict);
    }

    public void Deserialize(string json)
    {
        // A null string leaves every property as it was.
        if (json != null)
        {
            var dict = Json.Deserialize(json) as Dictionary<string, object>;
            ParseObject(dict);
        }
    }

    public void ParseObject(Dictionary<string, object> dict)
    {
        Id = Parser.GetInt(dict, "id");
        Type = Parser.ParseEnum<ItemType>(Parser.GetString(dict, "type", string.Empty));
        Name = Parser.GetString(dict, "name", string.Empty);
        Price1 = Parser.GetLong(dict, "price1", 0);
        Price2 = Parser.GetLong(dict, "price2", 0);
        Price3 = Parser.GetLong(dict, "price3", 0);
        Attack = Parser.GetInt(dict, "attack");
        Defense = Parser.GetInt(dict, "defense");
        HitPoin = Parser.GetInt(dict, "hp");
        Soldiers = Parser.GetInt(dict, "soldiers");
        BoostSeconds = Parser.GetFloat(dict, "boost_seconds");
        BoostParameter = Parser.GetFloat(dict, "boost_parameter");
        Description = Parser.GetString(dict, "description", string.Empty);
        // Re-serializes the whole dictionary, so keys that have no matching property are still
        // kept in RawData.
        this.RawData = Json.Serialize(dict);
    }

    public string Serialize()
    {
        return this.RawData;
    }
}
