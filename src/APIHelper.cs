/*
 * Sends one request to the game server as a coroutine and passes the parsed reply, or null, to a
 * callback. A subclass supplies an APIRequest. sendRequest serializes the request's parameters
 * with MiniJSON, encrypts them with the device key, and posts them with fixed headers that include
 * the shared static session id. A second coroutine races the download against a timeout. On
 * success the reply is decrypted and parsed by the response object the request creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using MiniJSON;

public class APIHelper : MonoBehaviour {
	// Note: time out is 10 second
	private const float TIME_OUT = 10; // timeout per api call (per second)
	private GameObject carrier;
	public APIRequest request;
	public APIResponse response;
	string postParams; // = "p"-data;
	
	public static string currentSession = "";

	public Hashtable getConnectionHeaders() {
		Hashtable headers = new Hashtable();
        headers.Add("Content-Type", "text/plain");
		headers.Add("x-appversion", "1.0.1");
		headers.Add("x-appid", "jp.belvoto.chonmage.adr");
		headers.Add("x-devicetype", "ANDROID");
		headers.Add("Accept-Language", "en-us");
        headers.Add("x-sessionid",currentSession);
        headers.Add("User-Agent", UserAgentService.Instance.GetUserAgent ());
		return headers;
	}
	
	public IEnumerator sendRequest(APIRequest req, Action<APIResponse> onResponse) {
		// While the promotion flag is set, all other calls end here without invoking the callback,
		// so their callers never hear back.
		if (!(this is APIHelperCheckStartUp) && !(this is APIHelperGetUserID) && !(this is APIHelperVerifyPurchase) && SDKsOnOffManager.instance.isPromotion) {
			yield break;
		}
		
		request = req;
        // When a user id is known but there is no session yet, calls wait for a session first. The
        // user id, session and startup calls skip this wait.
        if (string.IsNullOrEmpty(currentSession) && !string.IsNullOrEmpty(APIGetSessionId.userId)) {
            if (!(this is APIHelperGetUserID) && !(this is APIHelperGetSessionId) && !(this is APIHelperCheckStartUp))
                yield return StartCoroutine(APIGetSessionId.GetSessionId());
        }
        Hashtable connectHeaders = getConnectionHeaders();
		if (request.getRequestParameters() == null) {
			postParams = "{}";
		} else {
			postParams = Json.Serialize(request.getRequestParameters());
		}

		var apiURL = "https://api.gameserver.example" + request.getRequestURL();
        Logger.d(">>>>>>> [PostData]: " + postParams + " =>>>>> request: " + apiURL);
		postParams = SecurityService.EncryptStringToBase64(postParams, DeviceBinding.GetKeyAPI());
		// Send the POST request!!
        Logger.d("<color=green>Send data at:</color><color=red> "+ Time.realtimeSinceStartup+ "</color> " + apiURL + "  --postData: " + postParams);

		bool timedOut = false;
		WWW w = new WWW(apiURL, Encoding.UTF8.GetBytes(postParams), connectHeaders);
		// After 10 seconds an unfinished download is disposed and flagged. That ends the wait loop
		// below and sends null to the callback.
		StartCoroutine(CheckTimeout(w, delegate(){
			timedOut = true;
			w.Dispose();
		}));
				
		// check (inside a while loop) if it works until it's... done.
		while (!timedOut && !w.isDone) {
			yield return new WaitForEndOfFrame ();
		}
		
		if (timedOut) {
			onResponse (null);
			yield break;
		}

		// convert the response into JSON.
		if (!string.IsNullOrEmpty(w.error)) {
			// handle the error.
			Logger.d (w.error);
			onResponse (null);
		} else {
            Logger.d("<color=green>Receive data at:</color><color=red> " + Time.realtimeSinceStartup + "</color> Responese string: " + w.text);
            string textResponse = SecurityService.DecryptStringFromBase64(w.text, DeviceBinding.GetKeyAPI());
            Logger.d(">>>>>> [Responese string]: " + textResponse);
			// The request decides the response type, so each subclass's callback can cast the
			// result to its own response class.
			response = request.getResponse();
			response.parseResponse (textResponse);
            onResponse(response);
		}
		w.Dispose();
	}
	
	public static GameObject newInstanceCarrier() {
		float pseudoRandom = UnityEngine.Random.Range(1f, 100000f);
		GameObject carrier = new GameObject();
		carrier.name = "api" + pseudoRandom;
		return carrier;
	}

	IEnumerator CheckTimeout (WWW w, Action callback){
		yield return new WaitForSeconds(TIME_OUT);
		
		if (!w.isDone) {
			Logger.d("Time out API " + w.url);
			callback();
		}
	} 
}
