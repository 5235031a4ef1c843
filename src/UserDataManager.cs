/*
 * Object that survives scene loads, reads device identifiers from the Android interface on Awake,
 * and supplies them along with vendor ids and the user id. The user id comes from the local
 * UserInfo record with id 0 when one exists, and otherwise from the last SetUserID value.
 * StoreUserID and GetUserIDFromStore keep a separate copy in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserDataManager : MonoBehaviour
{
	public static UserDataManager instance = null;
	public const string USER_ID_KEY = "useridkey";

	private string UserID;
	static	Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
	public string androidId;
	public string imei;
	public string serialNo;
	public string uuid;
	public string deviceId;

	void Awake() {
		// define singleton
		if(instance==null){
			instance=this;
		}
		// append dynamic
		DontDestroyOnLoad(gameObject);
		if (cache.ContainsKey(name))
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			cache[name] = gameObject;
		}

		imei = AndroidInterface.Instance.GetDeviceInfo ("imei");
		// android_id fills both androidId and deviceId.
		androidId=deviceId= AndroidInterface.Instance.GetDeviceInfo ("android_id");
		serialNo = AndroidInterface.Instance.GetDeviceInfo ("serial_no");
		uuid = AndroidInterface.Instance.GetDeviceInfo ("uuid");

		// A missing identifier is replaced with the literal text null, so after Awake each field
		// holds a non-empty string.
		if (string.IsNullOrEmpty(imei))
			imei = "null";
		if (string.IsNullOrEmpty(serialNo))
			serialNo = "null";
		if (string.IsNullOrEmpty(uuid))
			uuid = "null";
		if (string.IsNullOrEmpty(deviceId))
			deviceId = "null";
		if (string.IsNullOrEmpty(androidId))
			androidId = "null";

		Logger.d ("imei = " + imei + "serial = " + serialNo + "uuid = " + uuid);
	}

	public  string GetVendorID()
	{
		return DeviceBinding.GetVendorID();
	}
	// Current device
	public  string GetCurrentVendorID()
	{
		
		return  DeviceBinding.GetCurrentVendorID();
	}

	public  string GetImei()
	{
		return imei;
	}
	public  string GetSerialNo()
	{
		return serialNo;
	}
	public  string GetUuid()
	{
		return uuid;
	}
	public string GetDeviceId()
	{
		return deviceId;
	}
	public string GetAndroidId()
	{
		return androidId;
	}

	/// <summary>
	/// A found record overwrites the cached UserID, so a SetUserID value lasts only while no record
	/// exists.
	/// </summary>
	public string GetUserID()
	{
		CRUD<UserInfo> crud = CRUDFactory.GetCRUDByModel<UserInfo>();
		UserInfo userinfo = crud.FindById (0);
		if (userinfo != null) {
			UserID = userinfo.UserID;
		}
		return UserID;
	}

	public void SetUserID(string ID){
		UserID = ID;
	}

	public void StoreUserID(string ID){
		PlayerPrefs.SetString (USER_ID_KEY, ID);
	}

	public string GetUserIDFromStore(){
		return PlayerPrefs.GetString (USER_ID_KEY);
	}

}
