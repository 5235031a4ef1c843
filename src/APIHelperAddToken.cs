/*
 * Sends a push token on a throwaway carrier object made by newInstance. It passes the reply, cast
 * to APIResponseAddToken, to the caller; the reply is null on network error or timeout. The
 * carrier is destroyed afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class APIHelperAddToken : APIHelper {

	public static APIHelperAddToken newInstance() {
		return APIHelper.newInstanceCarrier ().AddComponent<APIHelperAddToken>();
	}

	public IEnumerator callAPI (string token, Action<APIResponseAddToken> response) {
		APIRequestAddToken req = new APIRequestAddToken();
		req.setToken (token);
		yield return StartCoroutine (sendRequest (req, delegate (APIResponse value) {
			response((APIResponseAddToken)value);
		}));
		Destroy (this.gameObject);	
		
	}
	
}
