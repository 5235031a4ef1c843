/*
 * Holds one castle level entry (level number, cost and a soldiers-per-second rate) parsed through
 * ParseObject. The source is kept as JSON text, which Serialize returns unchanged.
 */
using System;
using System.Collections.Generic;

public class CastleLevel  : JsonSerializer,JsonDeserializer
{
	public int Id;
	public int Level;
	public long Cost;
	public float SoldierPerSecond;
	public string RawData;
	
	public CastleLevel()
	{
	}
	
	public long GetId()
	{
		return Id;
	}

	public void Deserialize(Dictionary<string, System.Object> dict) {
		ParseObject (dict);
	}
	
	
	public void Deserialize(string json) {
		if (json != null) {
			Dictionary<string, object> dict = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
			ParseObject(dict);
		}
	}
	
	public void ParseObject(Dictionary<string, System.Object> dict)
	{
		Id = Parser.GetInt (dict, "id");
		Level = Parser.GetInt (dict, "level");
		// Cost is a long with an explicit 0 default, while the int and float fields rely on the
		// parser's own defaults.
		Cost = Parser.GetLong (dict, "cost",0);
		SoldierPerSecond = Parser.GetFloat (dict, "soldier_per_second");

		// raw data for saving
		RawData = MiniJSON.Json.Serialize (dict);
	}
	
	public string Serialize()
	{
		return RawData;
	}
}

public class CastleLevelCrud : CRUD<CastleLevel>
{

}
