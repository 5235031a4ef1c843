/*
 * Holds the device push token from the native registration callback. Once the Mypage scene is
 * active, it sends the token to the server and retries every 60 seconds until one call succeeds.
 * Update starts the coroutine every frame, but static flags make the send run once per process.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PushManager : MonoBehaviour {

    public static string NAME = "PushManager";
    public static PushManager instance = null;
    private string token;
	private static bool tokenSent = false;
	private static bool isSending = false;
    private static Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        DontDestroyOnLoad(gameObject);

        // The static cache is keyed by object name, so a later object with the same name is
        // destroyed here.
        if (cache.ContainsKey(name))
        {
            DestroyImmediate(gameObject);
            return;
        }

        cache[name] = gameObject;
    }

    // Use this for initialization
    void Start () {
        gameObject.name = NAME;
    }

    // Update is called once per frame
    void Update () {
		if (Navigator.currentScene == Scene.Mypage && !string.IsNullOrEmpty(token)) {
			StartCoroutine(sendTokenToServer (token));
		}
    }


    public IEnumerator sendTokenToServer(string token) {
		// A call made while a send is running, or after one succeeded, returns at once.
		if (!tokenSent && !isSending) {
			Logger.d (" >>>>>>>>> sendTokenToServer : " + token);

			isSending = true;
			bool retrying = true;
			while (retrying) {
				APIHelperAddToken addToken = APIHelperAddToken.newInstance ();
				APIResponseAddToken response = new APIResponseAddToken ();
				yield return StartCoroutine (addToken.callAPI (token, delegate(APIResponseAddToken value) {
					response = value;
				}));


				// A null reply, status 521 and any other failure all wait 60 seconds and loop
				// again.
				if (response == null) {
					yield return new WaitForSeconds (60);
					continue;
				} else if (response.isSuccess ()) {
					retrying = false;
					tokenSent = true;
				} else if (response.responseStatus == APIResponseStatus.CONTINUE) {
					yield return new WaitForSeconds (60);
					continue;
				} else {
					yield return new WaitForSeconds (60);
					continue;
				}
			}

			isSending = false;
		}
    }

    void DidRegisterForRemoteNotificationsWithDeviceToken(string token)
    {
        Logger.d("[Push manager] DidRegisterForRemoteNotificationsWithDeviceToken");
        Logger.d("------------- Token: " + token);
        this.token = token;
    }

}
