/*
 * Holds the player's lifetime play statistics: soldier totals, tap counts, win, loss and escape
 * counts for battles, boss battles and cards, and highest combos. ParseObject reads each counter
 * from a JSON-style dictionary and keeps the dictionary as JSON in RawData. ToDict writes the
 * counters back under the same keys, so Serialize and Deserialize round-trip everything except
 * RawData.
 */
using System.Collections.Generic;
using MiniJSON;

public class UserPlayLog : JsonSerializer, JsonDeserializer, UserModel
{
	// Constructor
	public UserPlayLog ()
	{
	}

	// Properties
	public long Id {get;set;}
	public long TotalSoldiers {get; set;}
	public long MaxSoldiers {get; set;}
	public long TapSoldiers {get; set;}
	public long TapTimes {get;set;}
	public long Battle_WinTimes {get; set;}
	public long Battle_LoseTimes {get; set;}
	public long Battle_EscapeTimes {get; set;}
	public long Boss_WinTimes {get; set;}
	public long Boss_LoseTimes {get; set;}
	public long Boss_EscapeTimes {get; set;}
	public long CardWinTimes {get; set;}
	public long CardLooseTimes {get; set;}
	public long CardDrawTimes {get; set;}
	public long HighestCombo { get; set; }
	public long HighestComboBoss { get; set; }
	public string RawData {get; set;}

	public long GetId()
	{
		return Id;
	}

	/// <summary>
	/// Private, so outside code reaches it only through the two Deserialize overloads.
	/// </summary>
	private void ParseObject(Dictionary<string, object> dict)
	{
		Id = Parser.GetLong (dict, "id");
		TotalSoldiers = Parser.GetLong (dict, "total_soldiers");
		MaxSoldiers = Parser.GetLong (dict, "max_soldiers");
		TapSoldiers = Parser.GetLong (dict, "tap_soldiers");

		TapTimes = Parser.GetLong (dict, "tap_times");

		Battle_WinTimes = Parser.GetLong (dict, "battle_win_times");
		Battle_LoseTimes = Parser.GetLong (dict, "battle_lose_times");
		Battle_EscapeTimes = Parser.GetLong (dict, "battle_escape_times");

		Boss_WinTimes = Parser.GetLong (dict, "boss_win_times");
		Boss_LoseTimes = Parser.GetLong (dict, "boss_lose_times");
		Boss_EscapeTimes = Parser.GetLong (dict, "boss_escape_times");

		CardWinTimes = Parser.GetLong (dict, "card_win_times");
		// The key is spelled "card_loose_times" here and in ToDict; changing one side alone would
		// stop saved values loading.
		CardLooseTimes = Parser.GetLong (dict, "card_loose_times");
		CardDrawTimes = Parser.GetLong (dict, "card_draw_times");

		HighestCombo = Parser.GetLong (dict, "highest_combo");
		HighestComboBoss = Parser.GetLong (dict, "highest_combo_boss");
		// RawData is not part of ToDict, so it is rebuilt only when parsing.
		RawData = Json.Serialize (dict);
	}
	
	public Dictionary<string, object> ToDict()
	{
		Dictionary<string,object> dict = new Dictionary<string, object>();
		dict.Add("id", Id);
		dict.Add ("total_soldiers", TotalSoldiers);
		dict.Add ("max_soldiers", MaxSoldiers);
		dict.Add ("tap_soldiers", TapSoldiers);
		dict.Add ("tap_times", TapTimes);

		dict.Add ("battle_win_times", Battle_WinTimes);
		dict.Add ("battle_lose_times", Battle_LoseTimes);
		dict.Add ("battle_escape_times", Battle_EscapeTimes);

		dict.Add ("boss_win_times", Boss_WinTimes);
		dict.Add ("boss_lose_times", Boss_LoseTimes);
		dict.Add ("boss_escape_times", Boss_EscapeTimes);

		dict.Add ("card_win_times", CardWinTimes);
		dict.Add ("card_loose_times", CardLooseTimes);
		dict.Add ("card_draw_times", CardDrawTimes);

		dict.Add ("highest_combo", HighestCombo);
		dict.Add ("highest_combo_boss", HighestComboBoss);
		return dict;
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
		// A null string leaves all counters as they were.
		if(json == null)
			return;
		// A string that is not a JSON object yields a null dict from the as-cast, which is still
		// passed on to ParseObject.
		Dictionary<string, object> dict = Json.Deserialize(json) as Dictionary<string, object>;
		this.ParseObject(dict);
	}
}
