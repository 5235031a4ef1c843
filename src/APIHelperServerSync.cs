/*
 * Sends the given version string in a server-data sync request on a carrier that Awake keeps
 * across scene loads. It passes the typed reply, or null, to the caller and then destroys the
 * carrier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class APIHelperServerSync : APIHelper {

	public static APIHelperServerSync newInstance() {
		return APIHelper.newInstanceCarrier ().AddComponent<APIHelperServerSync>();
	}
	
	void Awake (){
		DontDestroyOnLoad (this.gameObject); // Make sure this singleton is not destroyed
	}
	
	public IEnumerator callAPI (string version, Action<APIResponseServerSync> response) {
		APIRequestServerSync req = new APIRequestServerSync();
		req.setRequestParameter ("version",version);
		yield return StartCoroutine (sendRequest (req, delegate (APIResponse value) {
			response((APIResponseServerSync)value);
		}));
		Destroy (this.gameObject);	
	}
}
