/*
 * Offers a coroutine that reports connectivity through a callback, plus static helpers that sign a
 * user and device pair with HMAC-SHA1 as lowercase hex.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class NetworkUtils : MonoBehaviour {
	public static NetworkUtils instance;

	void Awake () {
		instance = this;
	}

	public IEnumerator checkInternet (Action<bool> internetAvailable) {
		var testPing = new WWW("api.gameserver.example");
		yield return testPing;
		bool pingSuccess = true;
		if ( !string.IsNullOrEmpty(testPing.error) )
			pingSuccess = false;
		testPing.Dispose();
		internetAvailable (pingSuccess);
	}

	public static string generateHMAC (string userId, string deviceId) {
		var keyBytes = UTF8Encoding.UTF8.GetBytes(userId);
		var messageBytes = UTF8Encoding.UTF8.GetBytes(deviceId);
		// userId's bytes are the HMAC key and deviceId's bytes are the hashed message; the output
		// is 40 hex characters.
		HMACSHA1 hmac = new HMACSHA1(keyBytes);
		hmac.Initialize();
		string hmacStr = byteToString(hmac.ComputeHash(messageBytes));
		return hmacStr;
	}

	public static string byteToString(byte[] buff)
	{
		if (buff != null){
			string hex = "";
     
			for (int i = 0; i < buff.Length; i++)
			{
				// Writes two lowercase hex digits per byte: {0x0A, 0xFF} gives "0aff".
				hex += buff[i].ToString("x2");
			}
			return hex;
		} 
		return "";
	}
}
