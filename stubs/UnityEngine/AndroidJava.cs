// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass) and the phone behind it.
// No Java runs: AndroidDevice records every object made, call and static field, and the activity
// (UnityPlayer.currentActivity) answers from a small table of device values; other calls give the
// type's default. The store answers every purchase as for a user who does not pay; the push setup
// hands PushManager the device's token.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;

		public AndroidJavaObject(string className, params object[] args) : this(className, false) { AndroidDevice.Answer(this, "<init>", args); }
		internal AndroidJavaObject(string className, bool unrecorded) { this.className = className; }

		public void Call(string methodName, params object[] args) { AndroidDevice.Answer(this, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return As<T>(AndroidDevice.Answer(this, methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { AndroidDevice.Answer(this, methodName, args); }
		public T GetStatic<T>(string fieldName) { return As<T>(AndroidDevice.GetStatic(className, fieldName)); }
		public void SetStatic<T>(string fieldName, T val) { AndroidDevice.SetStatic(className, fieldName, val); }
		public void Dispose() { }
		public override string ToString() { return className; }

		static T As<T>(object o) { return o is T t ? t : default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, false) { }
	}

	/// <summary>The phone: what was asked of it, and its answers. Tests and the host read and reset it.</summary>
	public static class AndroidDevice
	{
		public class CallRecord
		{
			public string ClassName, Method;
			public object[] Args;
			public override string ToString() { return ClassName + "." + Method + "(" + string.Join(", ", Args) + ")"; }
		}

		static readonly AndroidJavaObject Activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity", false);
		public static readonly List<CallRecord> Calls = new List<CallRecord>();
		/// <summary>Answers by activity method name; getDeviceInfo answers by its argument.</summary>
		static readonly Dictionary<string, object> Table = new Dictionary<string, object> {
			{ "android_version", "1.0.1" }, { "get_key_version", "stand-in-device-key" }, { "isBillingSetupDone", true },
			{ "imei", "000000000000001" }, { "android_id", "0123456789abcdef" }, { "serial_no", "STANDIN0001" },
			{ "uuid", "00000000-0000-4000-8000-000000000001" }, { "user_agent", "Mozilla/5.0 (Linux; Android 5.1; StandIn) Mobile" },
			{ "push_token", "stand-in-push-token" },
		};
		/// <summary>The object the store answers when buyCoin names none.</summary>
		const string PurchaseReceiver = "InAppPurchaseManager";
		/// <summary>Null: the store answers unpaid. Set only by tests: the store answers paid with this receipt.</summary>
		public static string PaidReceipt;
		/// <summary>Static fields by "class.field"; UnityPlayer.currentActivity is the activity.</summary>
		static readonly Dictionary<string, object> statics = new Dictionary<string, object> { { "com.unity3d.player.UnityPlayer.currentActivity", Activity } };

		internal static object GetStatic(string className, string field)
		{
			object v;
			statics.TryGetValue(className + "." + field, out v);
			return v;
		}

		internal static void SetStatic(string className, string field, object value)
		{
			Calls.Add(new CallRecord { ClassName = className, Method = "=" + field, Args = new[] { value } });
			statics[className + "." + field] = value;
		}

		internal static object Answer(AndroidJavaObject target, string method, object[] args)
		{
			Calls.Add(new CallRecord { ClassName = target.className, Method = method, Args = args });
			if (target != Activity) return null;
			if (method == "buyCoin") {
				string receiver = args.Length == 6 ? (string)args[2] : PurchaseReceiver;
				GameObject store = GameObject.Find(receiver);
				if (store == null) Debug.LogError("SendMessage: object " + receiver + " not found!");
				else if (PaidReceipt != null) store.SendMessage("CallbackTransactionComplete", PaidReceipt);
				else store.SendMessage("CallbackTransactionFailed", "Purchase Cancel");
				return null;
			}
			if (method == "setUpPushNotificationAndInappBilling") {
				GameObject push = GameObject.Find("PushManager"); // the push service registered: its token goes to the game
				if (push != null) push.SendMessage("DidRegisterForRemoteNotificationsWithDeviceToken", Table["push_token"]);
			}
			object v;
			Table.TryGetValue(method == "getDeviceInfo" ? (string)args[0] : method, out v);
			return v;
		}
	}
}
