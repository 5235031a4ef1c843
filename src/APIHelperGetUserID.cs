/*
 * Asks the server for a user id, sending the device's android id, serial number and IMEI as
 * request parameters. Awake keeps the carrier alive across scene loads, and it is destroyed after
 * the callback. This call is exempt from both the promotion block and the session wait in
 * sendRequest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class APIHelperGetUserID : APIHelper {

	public static APIHelperGetUserID newInstance() {
		return APIHelper.newInstanceCarrier ().AddComponent<APIHelperGetUserID>();
	}

	void Awake (){
		DontDestroyOnLoad (this.gameObject); // Make sure this singleton is not destroyed
	}

	public IEnumerator callAPI (string deviceId, string serialNo, string imei, Action<APIResponseGetUserID> response) {
		APIRequestGetUserID req = new APIRequestGetUserID();
		req.setRequestParameter("android_id", deviceId);
		req.setRequestParameter("serial_number", serialNo);
		req.setRequestParameter("imei", imei);
		yield return StartCoroutine (sendRequest (req, delegate (APIResponse value) {
			response((APIResponseGetUserID)value);
		}));
		Destroy (this.gameObject);	
	}
}
