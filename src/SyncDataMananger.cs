/*
 * Uploads locally recorded user data changes and also hosts the Android share panel's handlers.
 * SyncUserData merges every stored UserDataChange into one UserTotalChange, sends it, and deletes
 * the stored changes only after a successful response. SyncDataLogin starts it when the
 * day-of-year differs from the saved login day. UIAndroidShareHandler is filled and shown by
 * SocialShareManager and hides itself after a post or a cancel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SyncDataMananger : MonoBehaviour {

	public static SyncDataMananger instance = null;
	static	Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

	/// <summary>
	/// Keeps one object per GameObject name across scene loads by destroying later copies at once.
	/// instance keeps pointing to the first one.
	/// </summary>
	void Awake() {
		if (instance == null) {
			instance = this;
		}

		DontDestroyOnLoad (gameObject);
		if (cache.ContainsKey (name)) {
			DestroyImmediate (gameObject);
		} else {
			cache [name] = gameObject;
		}
	}

	public IEnumerator SyncUserData(){

		// load Data change
		CRUD<UserDataChange> datachangeCrud = CRUDFactory.GetCRUDByModel<UserDataChange>();
		List<UserDataChange> datachangeList = datachangeCrud.GetAll();
	
		// merge data
		UserTotalChange totalchange = new UserTotalChange ();
		foreach (  UserDataChange datachange in datachangeList){
			totalchange.AddChange(datachange);
		}	

		Logger.d("[TotalChange] " + totalchange.Serialize ());
		// sync data
		APIHelperSyncData sync = APIHelperSyncData.newInstance ();
		// A null response skips the deletion, so the changes stay stored for the next sync.
		APIResponseSyncData response = new APIResponseSyncData ();
		yield return StartCoroutine (sync.callAPI (totalchange.ToDict(),(value)=>{
			response = value;
		}));

		if (response != null && response.isSuccess()) {
			// delete data change
			datachangeCrud.DeleteAll ();
		}
	}

	public void SyncDataLogin(){
		int lastday = UserInfoService.GetLasTimeLogin ();
		DateTime now = DateTime.Now;
		int curday = now.DayOfYear;
		// Uses day-of-year only; for example, a last login on day 40 and today on day 41 gives 1,
		// which starts a sync. The day is saved as soon as the coroutine starts, not when it
		// finishes.
		int totalday = Math.Abs (curday - lastday);
		Logger.d ("[Syncdatalogin] lastlogin: " + lastday + " - now: " + curday+ " - totalday: " + totalday);
		if (totalday > 0) {
			StartCoroutine(SyncUserData());
			UserInfoService.SetLastTimeLogin(curday);
		}
	}


}

public class UIAndroidShareHandler : MonoBehaviour {

	public UITexture adrImageShare;
	public UILabel adrMessageShare;
	public UIInput adrMessageDefault;
	public string imagePath;
	public bool showingInvite;
	public bool shareFacebook;
	public bool shareTwitter;
	public bool shareLine;
	public SocialShareManager socialManager;
	void Start(){
		adrMessageDefault.value = adrMessageShare.text;
	}

	public void androidPostShare(){
		if(Navigator.currentScene==Scene.Mypage&&!showingInvite){
			if(!CollectionHandler.Instance.showing&&!UserplayLogHandler.Instance.showing){
				MypageManager.Instance.icon.Show();
			}else{
				CollectionHandler.Instance.showNend();
			}
		}
		// Saved before posting, because Canshare measures the cooldown from this time.
		UserInfoService.SaveLastimeShareSocial(DateTime.Now.ToString());
		if (shareFacebook) {
			AndroidInterface.Instance.ShareFB(adrMessageShare.text,imagePath);
		} else if (shareTwitter) {
			AndroidInterface.Instance.ShareTW(adrMessageShare.text,imagePath);
		}else if(shareLine){
			// Line receives the text only, with no image path.
			AndroidInterface.Instance.ShareLine(adrMessageShare.text);
		}
		shareFacebook=false;
		shareTwitter=false;
		gameObject.SetActive(false);

	}

	public void androidCancelShare(){
		if (socialManager != null) {
			// Clearing this lets the battle share buttons work again.
			socialManager.sharingBoss = false;
			UserInfoService.saveStatusShareBoss(socialManager.sharingBoss);
		}

		if(Navigator.currentScene==Scene.Mypage&&!showingInvite){
			if(!CollectionHandler.Instance.showing&&!UserplayLogHandler.Instance.showing){
				MypageManager.Instance.icon.Show();
			}else{
				CollectionHandler.Instance.showNend();
			}
		}
		shareFacebook=false;
		shareTwitter=false;
		gameObject.SetActive(false);
	}
}
