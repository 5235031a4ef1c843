/*
 * The second half of the server key, as the device keeps it: asked of the current activity the
 * way AndroidInterface asks.
 */
using UnityEngine;

namespace FacebookMessage {
	public class Login {
		public string GetVersion() {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				return jc.GetStatic<AndroidJavaObject>("currentActivity").Call<string>("get_key_version");
			}
		}
	}
}
