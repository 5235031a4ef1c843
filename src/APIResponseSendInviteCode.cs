/*
 * On success reads item_id and item_num from the data object by converting their text, so both
 * keys must be present and numeric.
 */
using System;
using MiniJSON;

public class APIResponseSendInviteCode : APIResponse {
	public long itemID;
	public int  itemNum;
	
	public APIResponseSendInviteCode() {
	}
	
	public override bool parseResponse (string json) {
		if (!base.parseResponse (json)) {
			return false;
		}
		if (isSuccess()) {
			itemID = Convert.ToInt64(responseJson["item_id"].ToString());
			itemNum = Convert.ToInt32 (responseJson["item_num"].ToString());
		}
		responseJson = null;
		return true;		
	}

}
