/*
 * Uploads a dictionary of app data, copied key by key into the request parameters. It then passes
 * the typed reply, or null, to the caller and destroys the carrier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class APIHelperSyncData : APIHelper {

	public static APIHelperSyncData newInstance() {
		return APIHelper.newInstanceCarrier ().AddComponent<APIHelperSyncData>();
	}
	
	public IEnumerator callAPI (Dictionary < string, object > data,Action<APIResponseSyncData> response) {
		APIRequestSyncData req = new APIRequestSyncData();
		req.setData(data);
		yield return StartCoroutine (sendRequest (req, delegate (APIResponse value) {
			response((APIResponseSyncData)value);
		}));
		Destroy (this.gameObject);	
	}

}
