/*
 * On success, reparses the raw reply and reads user_id, shortcut_id and invite_code from its data
 * object, each defaulting to an empty string when missing. On any other status the three fields
 * stay null, and the getters return them as parsed.
 */
using System.Collections.Generic;
using MiniJSON;

public class APIResponseGetUserID : APIResponse {
	private string userID;
	private string shortCut;
	private string inviteCode;

	public APIResponseGetUserID() {
	}

	public override bool parseResponse (string json) {
		if (!base.parseResponse (json)) {
			return false;
		}
		if (isSuccess()) {
			var reply = Json.Deserialize( json ) as Dictionary<string, object>;
			if (reply != null) {
				var data = Parser.GetDict (reply, "data");
				userID = Parser.GetString (data, "user_id", string.Empty);
				shortCut = Parser.GetString (data, "shortcut_id", string.Empty);
				inviteCode = Parser.GetString (data, "invite_code", string.Empty);
			}
		}
		responseJson = null;
		return true;		
	}

	public string getUserID() {
		return this.userID;
	}
	public string getShortCut(){
		return this.shortCut;
	}
	public string getInviteCode(){
		return this.inviteCode;
	}
}
