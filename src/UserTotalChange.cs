/*
 * Collects the dictionaries of many UserDataChange records into one list and wraps it under the
 * user_data_change key for the sync request. GetId always returns 0.
 */
using System.Collections.Generic;

public class UserTotalChange{

	public const string USER_DATA_CHANGE 				= "user_data_change";

	public List<Dictionary<string,object>> dataChangeList;
	public UserTotalChange()
	{
		dataChangeList = new List<Dictionary<string,object>>();
	}
	
	public long GetId()
	{
		return 0;
	}

	/// <summary>
	/// Each list entry is cast to a dictionary, so an entry that is not a JSON object throws.
	/// </summary>
	private void ParseObject(Dictionary<string, System.Object> dict)
	{
		if (dict != null) {
			List<object> lstChange = Parser.GetListDict(dict,USER_DATA_CHANGE);
			foreach(object obj in lstChange){
				dataChangeList.Add ((Dictionary<string,object>)obj);
			}
		}

	}
	
	public void Deserialize(string input)
	{
		Dictionary<string, object> dic =  MiniJSON.Json.Deserialize(input) as Dictionary<string, object>;
		ParseObject(dic);
	}
	
	public string Serialize()
	{	
		return MiniJSON.Json.Serialize (this.dataChangeList);
	}

	public Dictionary<string,object> ToDict(){

		// Round-trips through JSON, so the request holds freshly deserialized lists and
		// dictionaries rather than the live list.
		string sData = this.Serialize ();
		List<System.Object> lstData = MiniJSON.Json.Deserialize (sData) as List<System.Object>;
		Dictionary<string,object> data = new Dictionary<string, object> ();
		data.Add (USER_DATA_CHANGE,lstData);
		return data;
	}
	public void AddChange(UserDataChange obj)
	{
		dataChangeList.Add (obj.ToDict ());
	}

}
