/*
 * Tracks how many times the player has played and cleared one sub-area, keyed by its id, and
 * converts that record to and from JSON using matching keys in ParseObject and ToDict.
 */
using System.Collections.Generic;
using MiniJSON;

public class UserSubArea : JsonSerializer, JsonDeserializer, UserModel
{
	// Constructor
	public UserSubArea ()
	{

	}

	/// <summary>
	/// Sets the id and clear count explicitly; PlayTimes keeps the int default of 0.
	/// </summary>
	public UserSubArea(long id)
	{
		this.Id = id;
		ClearTimes = 0;
	}

	// Properties
	public long Id {get;set;}
	public int ClearTimes {get;set;}
	public int PlayTimes {get;set;}

	public string RawData {get; set;}

	public void ParseObject(Dictionary<string, object> dict)
	{
		Id = Parser.GetLong(dict, "id");
		ClearTimes = Parser.GetInt(dict, "clear_times");
        PlayTimes = Parser.GetInt(dict, "play_times");
		// RawData keeps the parsed dictionary as JSON and is not written by ToDict.
		RawData = Json.Serialize (dict);
	}

	public Dictionary<string, object> ToDict()
	{
		Dictionary<string,object> dict = new Dictionary<string, object>();
		dict.Add("id", Id);
		dict.Add("clear_times", ClearTimes);
        dict.Add("play_times", PlayTimes);
		return dict;
	}

	public long GetId()
	{
		return Id;
	}

	public string Serialize()
	{
		return Json.Serialize(this.ToDict());
	}

	public void Deserialize(Dictionary<string, object> dict)
	{
		this.ParseObject(dict);
	}

	public void Deserialize(string json)
	{
		if(json == null)
			return;
		Dictionary<string, object> dict = Json.Deserialize(json) as Dictionary<string, object>;
		this.ParseObject(dict);
	}
}
