/*
 * On success, reparses the raw text and stores two values from its data object: the server_data
 * list in data and the version number in ver_gift.
 */
using System.Collections.Generic;
using MiniJSON;

public class APIResponseServerSync : APIResponse {
	public List<object> data;
	private string urlResource;
	private string urlEff;
	public int ver_gift;
	public APIResponseServerSync() {
	}
	
	public override bool parseResponse (string json) {
		if (!base.parseResponse (json)) {
			return false;
		}
		if (isSuccess()) {
			var reply = Json.Deserialize( json ) as Dictionary<string, object>;
			var data = Parser.GetDict(reply, "data");

			this.data = Parser.GetListDict(data, "server_data");
			this.ver_gift = Parser.GetInt (data, "version");
		}
		responseJson = null;
		return true;		
	}

}
