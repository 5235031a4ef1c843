/*
 * Holds the player's main profile: soldiers, combat stats, castle level, item ids, remaining-time
 * values and unlocked content. ParseObject copies fields out of a JSON-style dictionary and also
 * keeps that dictionary re-serialized in RawData. ToDict writes the same keys back, so Serialize
 * and Deserialize round-trip every field except RawData. A copy constructor lets callers take a
 * field-by-field copy.
 */
using System.Collections.Generic;
using MiniJSON;

public class UserInfo : JsonSerializer, JsonDeserializer, UserModel
{
	// Constructor
	public UserInfo ()
	{
		// Only UnlockedBoss gets an empty list here; UnlockedScenario and UnlockedArea stay null
		// until parsed or assigned.
		UnlockedBoss = new List<long>();
	}
	/// <summary>
	/// Copies each property, including RawData, one by one, so a new property needs a line here as
	/// well.
	/// </summary>
	public UserInfo (UserInfo u)
	{
		this.Id = u.Id;
		UserID = u.UserID;
		Soldiers = u.Soldiers;
		ATK = u.ATK;
		DEF = u.DEF;
		HP = u.HP;
		CastleLv = u.CastleLv;
		Katana = u.Katana;
		Yoroi = u.Yoroi;
		Uma = u.Uma;
		Taiko = u.Taiko;
		BoostCastleRemainTime = u.BoostCastleRemainTime;
        RemainCatTime = u.RemainCatTime;
		LastCatTime = u.LastCatTime;
		SoldiersBoostItemNum = u.SoldiersBoostItemNum;
		LastTime = u.LastTime;
		// The three lists are copied by reference, so the copy and the source share the same List
		// instances.
		UnlockedBoss = u.UnlockedBoss;
		UnlockedScenario = u.UnlockedScenario;
		UnlockedArea = u.UnlockedArea;
		InvieCode = u.InvieCode;
		RawData = u.RawData;
	}
	public UserInfo (Dictionary<string, object> dict)
	{
		InitDataWithDict(dict);
	}

	// Properties
	public int Id {get; set;}
	public string UserID {get;set;}
	public long Soldiers {get; set;}
	public long ATK {get; set;}
	public long DEF {get; set;}
	public long HP {get; set;}
	public int CastleLv {get; set;}
	public long Katana {get; set;}
	public long Yoroi {get; set;}
	public long Uma {get; set;}
	public long Taiko {get; set;}
	public float BoostCastleRemainTime {get; set;}
    public float RemainCatTime {get;set;}
	public string LastCatTime {get;set;}
	public long SoldiersBoostItemNum {get; set;}
	public string LastTime {get; set;}
	public List<long> UnlockedBoss {get; set;}
	public List<long> UnlockedScenario {get; set;}
	public List<long> UnlockedArea {get; set;}
	/// <summary>
	/// Serialized under the key "invite_code" in both ParseObject and ToDict.
	/// </summary>
	public string InvieCode{get; set;}

	public string RawData {get; set;}

	// private fields
	private void InitDataWithDict(Dictionary<string, object> dict)
	{
		this.ParseObject(dict);
	}

	public void ParseObject(Dictionary<string, object> dict)
	{
		this.Id = Parser.GetInt(dict, "id");
		UserID = Parser.GetString(dict, "user_id");
		this.Soldiers = Parser.GetLong(dict, "soldiers");
		this.ATK = Parser.GetLong(dict, "atk");
		this.DEF = Parser.GetLong(dict, "def");
		this.HP = Parser.GetLong(dict, "hp");
		this.CastleLv = Parser.GetInt(dict, "castlelv");
		this.Katana = Parser.GetLong(dict, "katana");
		this.Yoroi = Parser.GetLong(dict, "yoroi");
		this.Uma = Parser.GetLong(dict, "uma");
		this.Taiko = Parser.GetLong(dict, "taiko");
		// The long property is read through Parser.GetInt here, while ToDict writes it back as a
		// long.
		SoldiersBoostItemNum = Parser.GetInt(dict, "soldiers_boost_items");
		BoostCastleRemainTime = Parser.GetFloat(dict, "boost_castle_remain_time");
        RemainCatTime = Parser.GetFloat(dict, "remain_cat_time");
        LastCatTime = Parser.GetString(dict, "last_cat_time");
		LastTime = Parser.GetString(dict, "last_time");
		UnlockedBoss = Parser.GetListLong(dict, "unlocked_boss");
		UnlockedScenario = Parser.GetListLong(dict, "unlocked_scenario");
		UnlockedArea = Parser.GetListLong(dict, "unlocked_area");
		InvieCode = Parser.GetString(dict, "invite_code");
		// RawData keeps the incoming dictionary as JSON text; ToDict never emits it.
		RawData = Json.Serialize (dict);		
	}

	/// <summary>
	/// Key names must stay identical to those read in ParseObject, or saved data will not load back
	/// into the same properties.
	/// </summary>
	public Dictionary<string, object> ToDict()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("id", Id);
		dict.Add("user_id", UserID);
		dict.Add("soldiers", this.Soldiers);
		dict.Add("atk", this.ATK);
		dict.Add("def", this.DEF);
		dict.Add("hp", this.HP);
		dict.Add("castlelv", this.CastleLv);
		dict.Add("katana", this.Katana);
		dict.Add("yoroi", this.Yoroi);
		dict.Add("uma", this.Uma);
		dict.Add("taiko", this.Taiko);
		dict.Add("soldiers_boost_items", this.SoldiersBoostItemNum);
		dict.Add("boost_castle_remain_time", this.BoostCastleRemainTime);
		dict.Add("remain_cat_time", this.RemainCatTime);
		dict.Add("last_cat_time", this.LastCatTime);
		dict.Add("last_time", this.LastTime);
		dict.Add("unlocked_boss", this.UnlockedBoss);
		dict.Add("unlocked_scenario", this.UnlockedScenario);
		dict.Add("unlocked_area", this.UnlockedArea);
		dict.Add("invite_code", this.InvieCode);
		return dict;
	}

	/// <summary>
	/// Returns the int Id widened to long, which UserInfoCrud.Cache turns into its dictionary key.
	/// </summary>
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
		// A null string leaves every property unchanged rather than resetting it.
		if(json == null)
			return;
		Dictionary<string, object> dict = Json.Deserialize(json) as Dictionary<string, object>;
		this.ParseObject(dict);
	}
}
