/*
 * On success, keeps the whole decrypted reply in responseString and reads item_num from the data
 * object into increaseItem.
 */
using MiniJSON;

public class APIResponseVerifyPurchase : APIResponse {
	public string responseString;
	public int increaseItem;
	
	public APIResponseVerifyPurchase() {
	}
	
	public override bool parseResponse (string json) {
		if (!base.parseResponse (json)) {
			return false;
		}
		if (isSuccess()) {
			responseString = json;
			increaseItem = Parser.GetInt(responseJson, "item_num");
		}
		responseJson = null;
		return true;		
	}
}
