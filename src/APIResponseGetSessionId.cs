/*
 * On success reads session_id from the data object. The key must be present, since the indexer
 * throws otherwise. When the base parse fails on non-empty text, the raw JSON is kept in dataJson.
 */
using System.Collections.Generic;
using MiniJSON;

public class APIResponseGetSessionId : APIResponse {
	public string sessionId;
	bool checkCallback;
	public Dictionary<string, object> dataJson;
	
	public APIResponseGetSessionId(){
	}

	public string getSessionId() {
		return this.sessionId;
	}

	public override bool parseResponse (string json) {
		if (!base.parseResponse (json)) {
			if (!string.IsNullOrEmpty(json)){
				dataJson = Json.Deserialize(json) as Dictionary<string, object>;
			}
			return false;
		}
		if (isSuccess()) {
			sessionId = responseJson["session_id"].ToString();
		}
		responseJson = null;
		return true;		
	}
	
}
