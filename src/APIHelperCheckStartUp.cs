/*
 * Runs the startup check on its own carrier object, which Awake keeps alive across scene loads.
 * The object is destroyed only after the callback has received the reply or null. This call is
 * exempt from the promotion block and from the session wait in sendRequest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class APIHelperCheckStartUp : APIHelper {

	public static APIHelperCheckStartUp newInstance() {
		return APIHelper.newInstanceCarrier ().AddComponent<APIHelperCheckStartUp>();
	}

	void Awake (){
		DontDestroyOnLoad (this.gameObject); // Make sure this singleton is not destroyed
	}

	public IEnumerator callAPI (Action<APIResponseCheckStartUp> response) {
		APIRequestCheckStartUp req = new APIRequestCheckStartUp();
		yield return StartCoroutine (sendRequest (req, delegate (APIResponse value) {
			response((APIResponseCheckStartUp)value);
		}));
		Destroy (this.gameObject);	
	}
}
