/*
 * Parses a data-sync reply with the base status check and then drops the stored JSON. Callers can
 * read only isSuccess, responseStatus and the error message.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class APIResponseSyncData : APIResponse {
	private string urlResource;
	private string urlEff;
	
	public APIResponseSyncData() {
	}
	
	public override bool parseResponse (string json) {
		if (!base.parseResponse (json)) {
			return false;
		}
		if (isSuccess()) {
			var s = (System.Collections.IDictionary) Json.Deserialize(json);
		}
		responseJson = null;
		return true;	
	}
}
