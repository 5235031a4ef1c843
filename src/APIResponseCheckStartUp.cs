/*
 * On success, reparses the raw text and keeps its data object in data. When the base parse fails
 * on non-empty text, the whole JSON is kept in dataJson for the caller.
 */
using System.Collections.Generic;
using MiniJSON;

public class APIResponseCheckStartUp : APIResponse {
	public Dictionary<string, object> dataJson;
	public Dictionary<string, object> data;

	public APIResponseCheckStartUp(){
	}

	public override bool parseResponse (string json) {
		if (!base.parseResponse (json)) {
			if (!string.IsNullOrEmpty(json)){
				dataJson = Json.Deserialize(json) as Dictionary<string, object>;
			}
			return false;
		}
		if (isSuccess()) {
			var reply = Json.Deserialize( json ) as Dictionary<string, object>;
			if( reply != null){
				data = Parser.GetDict(reply, "data");
			}
		}
		responseJson = null;
		return true;		
	}



}
