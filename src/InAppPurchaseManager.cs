/*
 * Saves each completed or restored store receipt in the local BUY_COIN_DATA table, then has the
 * game server verify it in a coroutine. When verification succeeds, it credits the boost items the
 * server returns and deletes the stored receipt. It then marks the user row as changed and starts
 * a user-data sync. Any failure shows an error dialog instead. Every path hides the loading
 * indicator and the blocking overlay.
 */
using System;
using UnityEngine;
using System.Collections;

public class InAppPurchaseManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake; later instances leave it unchanged and are not destroyed.
	/// </summary>
	public static InAppPurchaseManager instance;
	public int	   currentCoin;
	public GameObject blackbolder;

	private SyncDataMananger syncManager;

	public void Awake()
	{
		if (instance == null )
			instance = this;	
	}

	// Use this for initialization
	void Start () {
		UIIndicator.Init ();	
		// GameObject.Find returns null when no object has this name, so the scene must contain
		// SyncDataManager or GetComponent throws here.
		this.syncManager = GameObject.Find ("SyncDataManager").GetComponent<SyncDataMananger> ();	
	}

	public IEnumerator Verify() {
		
		APIHelperVerifyPurchase verifyHelper = APIHelperVerifyPurchase.newInstance();
		APIResponseVerifyPurchase response = new APIResponseVerifyPurchase();

		// Reads the receipt that the transaction callbacks insert just before they start this
		// coroutine.
		string receipt = SqliteCommands.GetData("BUY_COIN_DATA","receipt");

		long current_items = UserInfoService.GetNumOfBoostItems(UserInfoService.currentItemBuy);
		// Clock time as digits only: 9:05:07 becomes "90507" and then the number 90507.
		string current_time = DateTime.Now.ToString ("H:mm:ss").Replace(":",string.Empty);
		long time = Convert.ToInt64 (current_time);

		yield return StartCoroutine(verifyHelper.callAPI(receipt, current_items, time, delegate(APIResponseVerifyPurchase value) {
			response = value;
		}));
		UIIndicator.Hide();
		blackbolder.SetActive (false);

		// Only the success branch deletes the receipt, so after a failure it stays in
		// BUY_COIN_DATA.
		if (response != null) {
			if (response.isSuccess ()) {
				Logger.d ("[IAP] Verify success!!");
				int increaseItem = response.increaseItem;
				GUIMessageDialog.Show ("メッセージ \nアイテムの購入が完了しました。ありがとうございます。", string.Empty, NavFace.NONE);
				UserInfoService.setUserBoostItem (increaseItem);
				SqliteCommands.DeleteAll ("BUY_COIN_DATA");

				//user data change
				CRUD<UserInfo> userInfo = CRUDFactory.GetCRUDByModel<UserInfo> ();
				// Loads user row 0 and queues it as an overwrite change before the sync below is
				// started.
				UserInfo u = userInfo.FindById (0L);
				CRUD<UserDataChange> dataChange = CRUDFactory.GetCRUDByModel<UserDataChange> ();
				UserDataChange change = new UserDataChange ();				
				change.AppendOverwrite (u);
				dataChange.InsertOrReplace (change);

				StartCoroutine (syncManager.SyncUserData ());
				ArtSDK.SendLtvCoin (increaseItem);
			} else {
				Logger.d ("[IAP] Verify failed!! => " + response.getErrorMsg ());
				GUIMessageDialog.Show ("エラー\n購入に失敗しました。", string.Empty, NavFace.NONE);
			}

		} else {
			Logger.d ("[IAP] verify response is null");
			GUIMessageDialog.Show ("エラー\n購入に失敗しました。", string.Empty, NavFace.NONE);
		}
	}

	//---------------
	//callback functions
	//---------------
	public void CallbackStoreLoadedSuccessful(string msg)
	{
	}

	public void CallbackStoreLoadFailed(string msg)
	{
		UIIndicator.Hide();
		blackbolder.SetActive (false);
		Logger.d ("CallbackStoreLoadFailed" + msg);
	}

	public void CallbackTransactionComplete(string msg)
	{		
		SqliteCommands.InsertDB ("BUY_COIN_DATA","receipt",msg);
		StartCoroutine(Verify());
	}

	public void CallbackTransactionRestore(string msg)
	{
		SqliteCommands.InsertDB ("BUY_COIN_DATA","receipt",msg);
		StartCoroutine(Verify());
	}

	public void CallbackTransactionFailed(string msg)
	{
		UIIndicator.Hide();
		blackbolder.SetActive (false);
		Logger.d ("CallbackTransactionFailed" + msg);
		// A message ending in "Cancel" gets a fixed notice, any other non-empty text is shown
		// as-is, and an empty one shows no dialog.
		if (msg.EndsWith ("Cancel")) {
			GUIMessageDialog.Show ("購入がキャンセルされました。", string.Empty, NavFace.NONE);
		} else if (msg.Length > 0) {
			GUIMessageDialog.Show (msg, string.Empty, NavFace.NONE);
		}
	}

}
