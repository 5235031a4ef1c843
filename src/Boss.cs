/*
 * Holds a boss record (id, name, rarity and description) parsed from a dictionary, plus that
 * dictionary re-serialized as RawData. Serialize hands RawData back as it is, and both Deserialize
 * overloads go through ParseObject.
 */
using System;

public class Boss : JsonSerializer,JsonDeserializer{

	public int Id {get; set;}
	public string Name {get; set;}
	public int Rarity {get; set;}
	public string Description {get; set;}
	public string RawData {get; set;}

	public Boss ()
	{
	}

	public long GetId ()
	{
		return Id;
	}

	public void Deserialize (System.Collections.Generic.Dictionary<string, object> dict)
	{
		ParseObject (dict);
	}

	public void Deserialize (string json)
	{
		if (json != null) {
			System.Collections.Generic.Dictionary<string, object> dict =
				MiniJSON.Json.Deserialize (json) as System.Collections.Generic.Dictionary<string, object>;
			ParseObject (dict);
		}
	}

	public void ParseObject (System.Collections.Generic.Dictionary<string, object> dict)
	{
		// Id and Rarity use the GetInt overload without an explicit default, unlike the string
		// fields.
		this.Id = Parser.GetInt (dict, "id");
		this.Name = Parser.GetString(dict, "name",String.Empty);
		this.Rarity = Parser.GetInt(dict, "rarity");
		this.Description = Parser.GetString(dict, "description",String.Empty);
		this.RawData = MiniJSON.Json.Serialize (dict);
	}

	public string Serialize ()
	{
		return RawData;
	}
}

public class BossCrud : CRUD<Boss>{}
