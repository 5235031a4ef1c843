/*
 * Caches the device user agent from the Android bridge, asking again while it is empty.
 */
using UnityEngine;

public class UserAgentService: Singleton<UserAgentService> {
	private string userAgent;

	public string GetUserAgent(){
		if (string.IsNullOrEmpty (userAgent)) {
			userAgent = AndroidInterface.Instance.GetDeviceInfo("user_agent");
		}
		return userAgent;
	}
}
