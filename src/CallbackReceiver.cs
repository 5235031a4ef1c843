/*
 * Handles string callbacks from the native Android side on one persistent object. Awake keeps the
 * first instance across scene loads and destroys any later copy, and Start looks up the sync
 * manager. On a purchase success it stores the item count, clears pending purchase rows, marks the
 * user record dirty and starts a sync. The other handlers hide the indicator, or close the
 * purchase overlay and show a dialog.
 */
using UnityEngine;

public class CallbackReceiver : MonoBehaviour {

		public static CallbackReceiver instance;
		SyncDataMananger syncManager;
		public void SetStrAes(string msg){
			Logger.d ("on SetSTRAES from android");
			AndroidInterface.Instance.SetStrAes ();
		}
		
		public void Awake(){
			if(instance)	DestroyImmediate(gameObject);    		
			else{
				DontDestroyOnLoad(gameObject);
				instance = this;
			}
		}

		
		void Start () {
				syncManager = GameObject.Find ("SyncDataManager").GetComponent<SyncDataMananger> ();
		}
		
		public void SetItemBuyCoinSuccess(string item_num){
				Logger.d ("on SetItemBuyCoinSuccess Unity item_num = " + item_num);

				// int.Parse throws on empty or non-numeric text, so the native side must send
				// digits.
				int i_item_num = int.Parse(item_num);

				UserInfoService.setUserBoostItem(i_item_num);
				SqliteCommands.DeleteAll(PaymentTransactionForBuyCoin.tableName);
				
				var userInfoCRUD = CRUDFactory.GetCRUDByModel<UserInfo>();
				var userInfo = userInfoCRUD.FindById(0);

				// update dirty flags for next sync
				var userDC = CRUDFactory.GetCRUDByModel<UserDataChange>();
				var dc = new UserDataChange();
				dc.AppendOverwrite(userInfo);
				userDC.InsertOrReplace(dc);

				// Relies on Start having found the SyncDataManager object before any purchase
				// callback arrives.
				StartCoroutine (syncManager.SyncUserData ());

				ArtSDK.SendLtvCoin ( i_item_num);//カウンターフック
		}
		
		public void HideIndicator(string msg){
			UIIndicator.Hide ();
		}
		
		public void ShowDialodBuyCoinSuccess(string msg){
			

			InAppPurchaseManager.instance.blackbolder.SetActive(false);
			GUIMessageDialog.Show ("メッセージ \nアイテムの購入が完了しました。ありがとうございます。", string.Empty, NavFace.NONE);

		}
		
		public void ShowDialogBuyCoinFailed(string msg){
			Logger.d ("[IAP] Verify failed!! => " + msg);

			InAppPurchaseManager.instance.blackbolder.SetActive(false);
			GUIMessageDialog.Show ("エラー\n購入に失敗しました。", string.Empty, NavFace.NONE);
		}
			
}
