/*
 * Requests a session id for a user id and sig on a throwaway carrier. It passes the typed reply,
 * or null on failure, to the caller and then destroys the carrier. sendRequest skips its own
 * session wait for this class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class APIHelperGetSessionId : APIHelper {

	public static APIHelperGetSessionId newInstance() {
		return APIHelper.newInstanceCarrier ().AddComponent<APIHelperGetSessionId>();
	}

	public IEnumerator callAPI (string userId, string sig, Action<APIResponseGetSessionId> response) {
		APIRequestGetSessionId req = new APIRequestGetSessionId();
		req.setUserId(userId);
		req.setSig(sig);

		yield return StartCoroutine (sendRequest (req, delegate (APIResponse value) {
			response((APIResponseGetSessionId)value);
		}));
		Destroy (this.gameObject);	
	}
	
}
