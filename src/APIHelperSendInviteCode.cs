/*
 * Submits an invite code on a throwaway carrier. It passes the typed reply, or null on network
 * error or timeout, to the caller and then destroys the carrier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class APIHelperSendInviteCode : APIHelper {

	public static APIHelperSendInviteCode newInstance() {
		return APIHelper.newInstanceCarrier ().AddComponent<APIHelperSendInviteCode>();
	}

	public IEnumerator callAPI (string code, Action<APIResponseSendInviteCode> response) {
		APIRequestSendInviteCode req = new APIRequestSendInviteCode();
		req.setInviteCode(code);

		yield return StartCoroutine (sendRequest (req, delegate (APIResponse value) {
			response((APIResponseSendInviteCode)value);
		}));
		Destroy (this.gameObject);
	}
}
