/*
 * Sends a purchase receipt with the current item count and time for server verification. It
 * returns the typed reply or null and then destroys the carrier. This call still runs while the
 * promotion flag blocks other calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class APIHelperVerifyPurchase : APIHelper {

	public static APIHelperVerifyPurchase newInstance() {
		APIHelperVerifyPurchase comp = (APIHelperVerifyPurchase) APIHelper.newInstanceCarrier ().AddComponent<APIHelperVerifyPurchase>();
		return comp;
	}
	
	public IEnumerator callAPI (string receipt, long currentItems, long currentTime, Action<APIResponseVerifyPurchase> response) {
		APIRequestVerifyPurchase req = new APIRequestVerifyPurchase();
		req.setReceipt(receipt);
		req.setCurrentCoin(currentItems);
		req.setCurrentTime(currentTime);
		
		yield return StartCoroutine (sendRequest (req, delegate (APIResponse value) {
			response((APIResponseVerifyPurchase)value);
		}));
		Destroy (this.gameObject);
	}
	
}
