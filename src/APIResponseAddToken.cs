/*
 * Parses an add-token reply with only the base status check, then drops the stored JSON.
 */
using MiniJSON;

public class APIResponseAddToken : APIResponse {
	public APIResponseAddToken(){
	}

	public override bool parseResponse (string json) {
		if (!base.parseResponse (json)) {
			return false;
		}
		if (isSuccess()) {

		}
		responseJson = null;
		return true;		
	}



}
