/*
 * Supplies device identity values through native iOS bindings. The iOS version check calls native
 * code once and caches the answer. The API key is built once from two strings and kept in a static
 * field for every later caller.
 */
using FacebookMessage;

public class DeviceBinding {
	private static string keyAPI;
	public static string key;

    [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "getVendorID")]
    private static extern string getVendorID();

    [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "getCurrentVendorID")]
    private static extern string getCurrentVendorID();

    [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "_isIOS8OrNewer")]
    private static extern bool _isIOS8OrNewer();

    [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "_registerNotificationIOS8")]
    private static extern bool _registerNotificationIOS8();

    [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "_getUserAgent")]
    private static extern string _getUserAgent();

	[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint = "_getKeyAPI")]
	private static extern string _getKeyAPI ();

	private static string isIOS8OrNewer = null;

    public static string GetVendorID()
    {
        return "sampleuser.dev@vendorIdIOS";
    }

    public static string GetCurrentVendorID()
    {
        return "sampleuser.dev@vendorIdIOS";
    }

    public static bool IsIOS8OrNewer()
    {
        // The cached answer is stored as text, so null means no native call has been made yet;
        // later calls parse back the "True" or "False" that bool.ToString wrote.
        if (string.IsNullOrEmpty(isIOS8OrNewer))
        {
            bool res = _isIOS8OrNewer();
            isIOS8OrNewer = res.ToString();
            return res;
        }
        else
        {
            return bool.Parse(isIOS8OrNewer);
        }
    }

    public static void RegisterNotificationIOS8()
    {
        _registerNotificationIOS8();
    }

    public static string getUserAgent()
    {
		return string.Empty;
    }

	public static string GetKeyAPI()
	{
		try {
			// key is only assigned after both lookups succeed, so if either throws, the catch
			// returns an empty string and the next call tries again.
			if(key == null) {
				string androidVersion = AndroidInterface.Instance.AndroidVersion();
				Login login = new Login();
				string keyVersion = login.GetVersion();
				key = androidVersion+keyVersion;
				Logger.d("KeyAPI = " + key);
			}
			return key;
		} catch {
		}
		
		return string.Empty;
		
	}
}
