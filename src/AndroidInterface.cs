/*
 * Bridges C# calls to methods on the current Android activity, which it gets from the UnityPlayer
 * class's static currentActivity field. A lazily created singleton holds the Java class and the
 * activity; both are fetched on first use and then reused. Each public method maps to one activity
 * method name and passes its arguments as strings. Some calls log their arguments first. SetConfig
 * instead writes static fields on a separate config class.
 */
using UnityEngine;

public class AndroidInterface {
	private const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";

	/// <summary>
	/// Created on first access to Instance, without locking.
	/// </summary>
	private static AndroidInterface _instance;
	private AndroidJavaClass javaClass;
	private AndroidJavaObject javaObject;
	
	public static AndroidInterface Instance {
		get {
			if (_instance == null) {
				_instance = new AndroidInterface();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Created once and cached in javaClass for every later call.
	/// </summary>
	private AndroidJavaClass JC {
		get {
			if (javaClass == null) {
				javaClass = new AndroidJavaClass(UnityPlayerClass);
				if (javaClass == null) {
					throw new MissingReferenceException(string.Format("AndroidJava failed to load {0} class", new object[] { UnityPlayerClass }));
				}
			}
			return javaClass;
		}
	}
	
	/// <summary>
	/// Reads currentActivity from UnityPlayer on first use and caches it, throwing
	/// MissingReferenceException when it is null. Every bridged call below therefore needs a
	/// running activity.
	/// </summary>
	private AndroidJavaObject JO {
		get {
			if (javaObject == null) {
				javaObject = JC.GetStatic<AndroidJavaObject>("currentActivity");
				if (javaObject == null) {
					throw new MissingReferenceException(string.Format("AndroidObject failed to load {0} class", new object[] { UnityPlayerClass }));
				}
			}
			return javaObject;
		}
	}
	
	/// <summary>
	/// All helpers pass their arguments in order as an object array, so the Java method must take
	/// that many arguments. The result is read as a bool here and as a string in the CallMethod
	/// overloads.
	/// </summary>
	private bool CallBooleanMethod(string method) {
		return JO.Call<bool>(method, new object[0]);
	}
	
	private string CallMethod(string method) {
		return JO.Call<string>(method, new object[0]);
	}
	
	private string CallMethod(string method, string args) {
		return JO.Call<string>(method, new object[] { args });
	}
	
	private string CallMethod(string method, string arg1, string arg2) {
		return JO.Call<string>(method, new object[] { arg1, arg2 });
	}

	private string CallMethod(string method, string arg1, string arg2, string arg3) {
		return JO.Call<string>(method, new object[] { arg1, arg2, arg3 });
	}

	private string CallMethod(string method, string arg1, string arg2, string arg3, string arg4) {
		return JO.Call<string>(method, new object[] { arg1, arg2, arg3, arg4 });
	}

	private string CallMethod(string method, string arg1, string arg2, string arg3, string arg4, string arg5, string arg6) {
		return JO.Call<string>(method, new object[] { arg1, arg2, arg3, arg4, arg5, arg6 });
	}

	private string CallMethod(string method, string arg1, string arg2, string arg3, string arg4, string arg5, string arg6, string arg7,string arg8,string arg9) {
		return JO.Call<string>(method, new object[] { arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, arg9 });
	}

	/// <summary>
	/// Sets BUILD_MODE and DEBUG on the config class. The using block disposes the Java class
	/// reference afterwards.
	/// </summary>
	public void SetConfig() {
		// to change DEBUG and BUILD_MODE value
		using ( AndroidJavaClass gameConfigClass = new AndroidJavaClass("jp.belvoto.chonmage.config.GameConfig")) {
			gameConfigClass.SetStatic<string>("BUILD_MODE","product");
			gameConfigClass.SetStatic<bool>("DEBUG",false);
		}
	}

	#region Available Method
	
	public void StopIndicator() {
		CallMethod("hideIndicator");
	}
	
	public void ViewIndicator() {
		CallMethod("openIndicator");
	}
	
	/// <summary>
	/// Returns the string the activity gives for a key; UserAgentService asks with user_agent.
	/// </summary>
	public string GetDeviceInfo(string deviceInfo) {
		return CallMethod("getDeviceInfo", deviceInfo);
	}
	
	public void SetLocalPush(string second, string message, string requestCode) {
		Logger.d (">>> PUSH AT: second = " + second + " => Msg: " + message);
		// The delay, message and request code all cross the bridge as strings.
		CallMethod("localPush", second, message, requestCode);
	}

	public void SetLocalPushRepeating(string hour,string minute, string message, string requestCode) {
		Logger.d (">>> PUSH AT: " + hour + ":" + minute+  " => Msg: " + message);
		// Hour and minute are passed as separate strings ahead of the message and request code.
		CallMethod("localPushNotificationRepeating", hour, minute, message, requestCode);
	}

	public void setUpPushNotificationAndInappBilling(string session, string currentCoin) {
		CallMethod("setUpPushNotificationAndInappBilling", session,currentCoin);
	}
	
	public void cancelLocalPush(string requestCode) {
		CallMethod("cancelLocalPush", requestCode);
	}
	
	public void ShowToast(string message) {
		CallMethod("showToast", message);
	}
	
	/// <summary>
	/// Six-argument overload that forwards the session, product, target object name and coin values
	/// to the native buyCoin.
	/// </summary>
	public void buyCoin(string sessionId, string productId, string gameObject, string coin, string coinNum, string id) {
		CallMethod("buyCoin", sessionId, productId, gameObject, coin, coinNum, id);
	}
	
	public void buyCoin(string productId,string currentCoin) {
		Logger.d ("onBuyCoin Unity currentcoin = " + currentCoin + " productID = " + productId);
		// Three-argument form of the same native method, with an empty string as the second
		// argument.
		CallMethod("buyCoin", productId,"",currentCoin);
	}
	
	/// <summary>
	/// Sends the API key only when DeviceBinding returns a non-empty one.
	/// CallbackReceiver.SetStrAes calls this when the native side asks.
	/// </summary>
	public void SetStrAes() {
		var key = DeviceBinding.GetKeyAPI ();
		if (!string.IsNullOrEmpty (key)) {
			CallMethod ("set_aes", key);
		}
	}
	
	public string AndroidVersion() {
		return CallMethod("android_version");
	}
	
	public void ResetResource() {
		CallMethod("resetResource");
	}
	
	public void OpenFullWebview(string url) {
		CallMethod("openFullWebview", url);
	}

	public void OpenDialogWebview (string url){
		CallMethod ("openDialogWebview", url);
	}

	public void CloseDialogWebview(){
		CallMethod ("closeDialogWebview");
	}

	public void CloseFullWebview() {
		CallMethod("closeFullWebview");
	}

	public void ShareTW(string message) {
		CallMethod ("shareTwWithDialog", message);
	}

	public void ShowGoogleAdmod() {
		CallMethod("showGoogleAdmod");
	}

	public void ShowPopad(){
		Logger.d ("On show popad");
		CallMethod ("showPopad");
	}
	
	/// <summary>
	/// Overload that adds an image path and calls a different native method from the one-argument
	/// ShareTW.
	/// </summary>
	public void ShareTW(string message,string imgPath){
		Logger.d ("share TW mess = " + message + " path = " + imgPath);
		CallMethod ("shareTW", message,imgPath);
	}
	
	public void ShareFB(string message,string imgPath){
		Logger.d ("ShareFB  mess = " + message + " path = " + imgPath);
		CallMethod ("shareFB", message,imgPath);
	}
	
	public void ShareLine(string message){
		Logger.d ("ShareLine  mess = " + message);
		CallMethod ("shareLine", message);
	}
	
	public void ShareMail(string message){
		Logger.d ("ShareMail  mess = " + message);
		CallMethod ("shareMail", message);
	}
	
	
	public void RateApp(){
		CallMethod ("rateApp");
	}
	
	/// <summary>
	/// The only bridged call whose result is read as a bool.
	/// </summary>
	public bool isBillingSetupDone(){
		return CallBooleanMethod ("isBillingSetupDone");
	}
	
	public void CopyToClipboard(string text) {
		Logger.d ("copy to clipboard");
		CallMethod ("copyToClipboard", text);
	}

	public void ShowExitDialog () {
		CallMethod ("showExitDialog");
	}

	public void ShowReviewPopup(string title, string message, string positiveLabel, string neutralLabel, string negativeLabel)
	{
		// Passes the five texts followed by four fixed strings, nine arguments in all, to the
		// native three-button dialog.
		CallMethod("showDialogWithThreeButton",title,message,positiveLabel, neutralLabel, negativeLabel,"UIReviewAppHandller", "GotoAppstore", "CancelClicked", "DisableClicked");
	}
    public void SetAPIUrlPrefix()
    {
        CallMethod("setAPIUrlPrefix");
    }

    public void StoreRequestCode(){
        CallMethod("storeRequestCode");
    }

    #endregion
}
