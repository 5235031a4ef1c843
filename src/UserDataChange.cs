/*
 * Records one change to a stored user model as a JSON log entry. The Append methods fill model,
 * id, a combined uid and an action name from a UserModel or from raw strings. ToDict and Serialize
 * write the entry as a JSON object, and Deserialize reads one back through ParseObject using the
 * same key constants.
 */
using System.Collections.Generic;
using MiniJSON;


/// <summary>
/// Action names are stored as the enum's ToString text, for example "OVERWRITE".
/// </summary>
public enum DataTypeAction{ADD, OVERWRITE, DELETE}

/// <summary>
/// Provide function to implement log for data of player lately changed
/// </summary>
public class UserDataChange : JsonSerializer
{
	public string model;
	public string id;
	public string action;
	public string uid;
	/// <summary>
	/// Only set by AppendOverwrite or when parsing; ToDict leaves the data key out while it is
	/// null.
	/// </summary>
	public Dictionary<string, object> data = null;

    public Dictionary<string, object> rowData = null;

	// Esnure that json manually change must be has this properties or logs have been destroyed
	public const string MODEL="model";
	public const string ID="id";
	public const string ACTION="action";
	public const string DATA="data";
	public const string UID="uid";

	public UserDataChange()
	{

	}

	public long GetId()
	{
		return 0;
	}

	public Dictionary<string, object> ToDict()
	{
		var dict = new Dictionary<string, object>();
		dict.Add(MODEL, model);
		dict.Add(ID, id);
		dict.Add(UID, uid);
		dict.Add(ACTION, action);

		if(data!=null)
			dict.Add(DATA, data);

		return dict;
	}

	public void AppendOverwrite(UserModel obj)
	{
		model = obj.GetType().Name;
		id = obj.GetId().ToString();
		// uid joins the type name and id with no separator, so a UserInfo with id 0 gives
		// "UserInfo0".
		uid = model + obj.GetId().ToString();
		action = DataTypeAction.OVERWRITE.ToString();
		data = obj.ToDict();
	}

	/// <summary>
	/// Leaves data untouched, so on a fresh instance the serialized entry has no data key.
	/// </summary>
	public void AppendDelete(UserModel obj)
	{
		model = obj.GetType().Name;
		id = obj.GetId().ToString();
		uid = model + obj.GetId().ToString();
		action = DataTypeAction.DELETE.ToString();
	}

	public void AppendDelete(string id, string typeOfT)
	{
		model = typeOfT;
		this.id = id;
		uid = model + id;
		action = DataTypeAction.DELETE.ToString();
	}

	private void ParseObject (Dictionary<string, object> dict)
	{
		if(dict == null)
			return;
		
		model = Parser.GetString (dict, MODEL, string.Empty);
		id = Parser.GetString (dict, ID, string.Empty);
		uid = Parser.GetString (dict, UID, string.Empty);
		action = Parser.GetString (dict, ACTION, string.Empty);
		data = Parser.GetDict (dict, DATA);
	}

	public void Deserialize(string input)
	{
		var dict = Json.Deserialize(input) as Dictionary<string, object>;
		this.ParseObject (dict);
	}

	public string Serialize ()
	{
		var dict = ToDict ();
		var json = Json.Serialize (dict);
		return json;
	}
}
