/*
 * Gets a session id from the game server as a coroutine, so it must be run with StartCoroutine. It
 * signs the user id with an HMAC over device identifiers, encrypts the JSON body with the
 * device-bound key, posts it with WWW and decrypts the reply. On success it stores the session id
 * in both session and APIHelper.currentSession. The static error flag holds the outcome once the
 * coroutine ends. userId must be set beforehand, since it is both sent and signed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class APIGetSessionId
{
    const bool isEncrypt = true;
    static APIRequestGetSessionId request;
    static APIResponseGetSessionId response;

    public static string session = string.Empty;

    public static string userId = string.Empty;
    public static string signature = string.Empty;

    public static string deviceId = string.Empty;
    public static string imei = string.Empty;
    public static string serialNo = string.Empty;
    public static string androidId = string.Empty;

    private static string postParams;
    private static Hashtable connectHeaders;

    static bool error = false;

    public static IEnumerator GetSessionId()
    {
        request = new APIRequestGetSessionId();
        Logger.d("user id = " + userId);
        request.setUserId(userId);
        // The HMAC takes userId and the joined androidId, imei and serialNo read from
        // UserDataManager; this class's own device fields are not used.
        signature = NetworkUtils.generateHMAC(userId, UserDataManager.instance.androidId + UserDataManager.instance.imei + UserDataManager.instance.serialNo);
        request.setSig(signature);

        connectHeaders = new Hashtable();
        connectHeaders.Add("Content-Type", "text/plain");
        connectHeaders.Add("x-appversion", "1.0.1");
        connectHeaders.Add("x-appid", "jp.belvoto.chonmage.adr");
        connectHeaders.Add("x-devicetype", "ANDROID");
        connectHeaders.Add("Accept-Language", "en-us");
        connectHeaders.Add("User-Agent", Singleton<UserAgentService>.Instance.GetUserAgent());

        // This header is only sent once a session exists; on the first call session is empty and
        // no header is added.
        if (!string.IsNullOrEmpty(session))
        {
            connectHeaders.Add("x-sessionid", session);
        }
        // Null parameters become an empty JSON object, so the encryption step always receives a
        // body.
        if (request.getRequestParameters() == null)
        {
            postParams = "{}";
        }
        else
        {
            postParams = Json.Serialize(request.getRequestParameters());
        }
        string apiURL = "https://api.game-server.example/api/system/getsession";
        Logger.d(">>>>>>> [PostData] =>>>>> request: " + apiURL);
        // This turns the JSON into base64 ciphertext, which is why the Content-Type header is
        // text/plain rather than JSON.
        postParams = SecurityService.EncryptStringToBase64(postParams, DeviceBinding.GetKeyAPI());

        Logger.d("<color=green>Get sessionId:</color><color=red> " + Time.realtimeSinceStartup +
            "</color> " +
            apiURL +
            "  --postData: " +
            postParams +
            "  --header: " +
            StringUtil.String.hastableToJson(connectHeaders));

        WWW w = new WWW(apiURL, System.Text.Encoding.UTF8.GetBytes(postParams), connectHeaders);
        // Suspends until the request finishes, whether it succeeds or fails.
        yield return w;

        // On a transport or HTTP error nothing is parsed and session keeps its previous value.
        if (!string.IsNullOrEmpty(w.error))
        {
            Logger.d(w.error);
            error = true;
        }
        else
        {
            response = (APIResponseGetSessionId)request.getResponse();
            if (response != null)
            {
                // The reply body is base64 ciphertext under the same key, so it must be decrypted
                // before parseResponse can read it.
                var result = SecurityService.DecryptStringFromBase64(w.text, DeviceBinding.GetKeyAPI());
                Logger.d("[SESSION]: response received");
                response.parseResponse(result);
                if (response.isSuccess())
                {
                    // Both copies are updated together, so the static session here and
                    // APIHelper.currentSession hold the same value.
                    session = response.getSessionId();
                    APIHelper.currentSession = session;
                    error = false;
                }
                else
                {
                    // A reply the server marks as unsuccessful leaves the old session in place but
                    // still sets error.
                    error = true;
                }
                
            }
            else
            {
                error = true;
            }
            Logger.d("<color=green>Receive data at:</color><color=red> " + Time.realtimeSinceStartup + "</color> Responese string: " + w.text);
        }
        w.Dispose();
        yield return null;
    }
}
