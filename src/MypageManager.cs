/*
 * Drives the home screen. Each frame it re-reads the user record into labels, the castle boost
 * meter, the drum sprite, the target-soldier prompt and the cat icon. Drum taps become soldiers,
 * and the count is multiplied by castle boost and cat time. Awake registers the static instance
 * and decides whether the review popup opens; Start reads that choice to hold back the full-screen
 * ad after battles. Castle level-ups go through UpdateCaslteAndTownImage, which picks castle and
 * town sprites from the level, animates changes and may grant boost items on levels divisible by
 * five. Dialog callbacks handle buying or using the boost item and the timed social share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MypageManager : MonoBehaviour {
	/// <summary>
	/// Next target text for the last sub-area. It is read once in Start and shown by UpdateUserInfo
	/// while the player still has too few soldiers.
	/// </summary>
	private string targetEnemyNum = string.Empty;

	public UILabel lblSoldiers;
	public UILabel lblAttack;
	public UILabel lblDefense;
	public UILabel lblHitPoin;
	public UILabel lblDrum;
    public UILabel lblCastleStatus;
	public UILabel lblTargetSoldier;
	public GameObject sprScenario1Cleared;
	public UILabel lblCastleLv;
	public UI2DSprite drum;
	public UIButton buttonCastleBoost;
	public UIProgressBar castleBoostMeter;
	private CastleLevel curCastleLv;
	
	private GameObject root;
	
	public UILabel lblSoldierBoostItemNum;
	
	public GameObject catIcon;
	public UILabel lblCattime;

	public GameObject drumObj;
	// mypage badge
	public GameObject battleBadge, shopBadge;

	// nend ad
	public NendAdIcon icon;

	// review app
	public GameObject reviewApp;
	/// <summary>
	/// Tracks whether the ad icon is currently shown, so Update calls Show or Hide only when the
	/// tutorial-finished flag changes.
	/// </summary>
	private bool isShowAd = false;
	/// <summary>
	/// Set in Awake when the review popup opens. Start reads it to skip the full-screen ad in that
	/// case.
	/// </summary>
	public bool showingReviewApp = false;

	private SyncDataMananger syncManager;
	private static MypageManager instance;
	public static MypageManager Instance {
		get {
			return instance;
		}

		set {
			instance = value;
		}
	}
	
	public bool isShowingDialog = false;
	public GameObject[] activeOnStartObjs;
	
	/// <summary>
	/// Enemy soldiers in the last sub-area, read once in Start. UpdateUserInfo compares twice this
	/// value with the player's soldiers.
	/// </summary>
	private long enemyInLastArea;

	/// <summary>
	/// Runs before Start. The review popup opens only after a boss battle, when the user service
	/// wants and allows a review and none was done before.
	/// </summary>
	private void Awake() {
		// Log DAU, MAU at Mypage
		ARTLog();
		// Setup instance
		instance = this;
		// Show indicator
		UIIndicator.Show();
		// Nend
		// ---------------------------------------
		icon = NendUtils.GetIconComponent("NendAdIcon");
		// ---------------------------------------
		if ( (Navigator.BeforeScene == Scene.BossBattle) && UserInfoService.WantToReviewStore() && UserInfoService.CanReviewApp() && !UserInfoService.IsReviewAppBefore() ) {
			showingReviewApp = true;
			UIReviewAppHandller.ShowReviewPopup();
		} else {
			showingReviewApp = false;
		}
		if (SDKsOnOffManager.instance.isiMobileActive)
		{
			// With the full-screen ad SDK active, the spot is registered here and this object is
			// added as an observer by its name, before Start may show the ad.
			IMobileSdkAdsUnityPlugin.registerFullScreen("YOUR_PUBLISHER_ID","YOUR_MEDIA_ID", "YOUR_SPOT_ID");	
			IMobileSdkAdsUnityPlugin.addObserver(this.gameObject.name);
		}
	}

	private void OnDestroy() {
		// The ad icon was fetched in Awake, so it is released together with this object.
		icon.Destroy();
	}
	
	// Use this for initialization
	private void Start () {
		targetEnemyNum = ScenarioService.TargetEnemySoldierInLastSubArea();
		enemyInLastArea = ScenarioService.EnemySoldierInLastSubArea();
		// Hide indicator
		UIIndicator.Hide();
		ScreenShot.Clear();
		
		UserInfo userInfo = UserInfoService.GetUserInfo();
		AndroidInterface.Instance.setUpPushNotificationAndInappBilling(APIHelper.currentSession, userInfo.SoldiersBoostItemNum.ToString());
		Logger.d("session = " + APIHelper.currentSession);
		AndroidInterface.Instance.ShowGoogleAdmod();
		
		foreach(GameObject g in activeOnStartObjs){
			g.SetActive(true);
		}
		// Nend
		// ---------------------
		Logger.d(">>>>> confiog: " + SingletonMono<GameConfig>.Instance.Get("tutorial") + " =>>> BeforeScene: " + Navigator.BeforeScene 
			         + " =>>>> showingReviewApp: " + showingReviewApp);
		if(SDKsOnOffManager.instance.isiMobileActive)
		{
			// The full-screen ad follows only a return from a battle or boss battle, and only when
			// the tutorial config is "off" and Awake opened no review popup.
			if (Navigator.BeforeScene == Scene.Battle || Navigator.BeforeScene == Scene.BossBattle) {
				if (SingletonMono<GameConfig>.Instance.Get("tutorial") == "off" && !showingReviewApp) {
					IMobileSdkAdsUnityPlugin.show("YOUR_SPOT_ID");
				}
			}
		}
		// The ad icon starts shown unless the finish_battle_tutorial parameter is the string
		// "true". After that, Update keeps it in step with the tutorial flag.
		if ( ((string)Navigator.GetParams("finish_battle_tutorial",true)) != "true") {
			icon.Show();
			isShowAd = true;
		}
		
		UpdateUserInfo(UserInfoService.GetUserInfo());
		UpdateCaslteAndTownImage(false);
		// Found by object name. ConfirmUseBoostCastle skips syncing when no such object was found.
		syncManager = GameObject.Find("SyncDataManager").GetComponent<SyncDataMananger>();
	}
	
	private void OnApplicationPause(bool paused)
	{
		// Resuming the app, not pausing it, runs the daily and monthly active-user logging again.
		if(!paused){
			ARTLog();
		}
	}
	
	/// <summary>
	/// Sends each active-user event at most once per day-of-year or month value. A non-zero gap
	/// from the stored value triggers the send, and storing the current value makes later calls in
	/// the same day or month send nothing.
	/// </summary>
	public void ARTLog() {
		if (SDKsOnOffManager.instance.isARTActive)
		{
			if ( this.numOfDayLogDAU() > 0) {
				ArtSDK.SendLtv(1237);
				DateTime now = DateTime.Now;
				int dayNow = now.DayOfYear;
				UserInfoService.SetLastTimeDAU(dayNow);
			}
			if ( this.numOfDayLogMAU() > 0) {
				ArtSDK.SendLtv(1238);
				DateTime now = DateTime.Now;
				int month = now.Month;
				UserInfoService.SetLastTimeMAU(month);
			}
		}
	}
	
	/// <summary>
	/// Asks the server for gifts using the stored gift version and saves the version it returns.
	/// Each GIFT entry with action UPDATE and gift_id 5 adds gift_num castle boost items and opens
	/// the invite reward dialog; every other entry is ignored.
	/// </summary>
	private IEnumerator ServerSync() {
		APIHelperServerSync serverSync = APIHelperServerSync.newInstance ();
		// Starts as an empty response that the callback replaces, so the null check guards against
		// a null value passed back by the callback.
		APIResponseServerSync response = new APIResponseServerSync ();
		string ver = UserInfoService.GetCurrentVersionGift ();
		
		yield return StartCoroutine (serverSync.callAPI (ver, delegate(APIResponseServerSync value) {
			response = value;
		}));
		
		if (response != null) {
			if (response.isSuccess()) {
				List<object> data = response.data;
				int ver_gift = response.ver_gift;
				
				UserInfoService.SaveCurrentVersionGift (ver_gift.ToString ());
				
				foreach (object dict in data) {
					Dictionary<string, object> subDict = dict as Dictionary<string, object>;
					string type = Parser.GetString (subDict, "type", string.Empty);
					
					if (type.Equals ("GIFT")) {
						string action = Parser.GetString (subDict, "action", string.Empty);
						int gift_id = Parser.GetInt (Parser.GetDict (subDict, "data"), "gift_id");
						int gift_num = Parser.GetInt (Parser.GetDict (subDict, "data"), "gift_num");
						string gift_source = Parser.GetString (Parser.GetDict (subDict, "data"), "gift_source", string.Empty);
						if (action.Equals ("UPDATE") && gift_id == 5) {
							UserInfoService.UpdateBoostItemCastle (gift_num);
							UIManager.Instance.ShowDialog(DialogName.UIReward, UIRewardType.RECEIVE_INVITE);
						}
					}
				}
				
			}
		}
	}
	
	/// <summary>
	/// Called from Start and then every frame from Update. Each widget is null-checked, so scenes
	/// without some of them still work, and a null userInfo leaves everything unchanged.
	/// </summary>
	public void UpdateUserInfo(UserInfo userInfo)
	{
		if(userInfo != null)
		{
			if(lblSoldiers != null)
			{
				lblSoldiers.text = GameUtil.FormatNumber(userInfo.Soldiers) + "人";
			}
			
			if(lblAttack != null)
			{
				lblAttack.text = GameUtil.FormatNumber(userInfo.ATK);
			}
			
			if(lblDefense != null)
			{
				lblDefense.text = GameUtil.FormatNumber(userInfo.DEF);
			}
			
			if(lblHitPoin != null)
			{
				lblHitPoin.text = GameUtil.FormatNumber(userInfo.HP);
			}
			
			if(lblDrum != null)
			{
				lblDrum.text = GameUtil.FormatNumber(ItemService.GetItemById(userInfo.Taiko).Soldiers);
			}
			
			if(lblCastleStatus != null)
			{
                bool isBoostingCastle = UserInfoService.IsBoostingCastle();

                // Buff castle
                {
                    if (isBoostingCastle)
                    {
                        if (!castleBoostMeter.gameObject.activeSelf)
                        {
                            castleBoostMeter.gameObject.SetActive(true);
                        }
                        // The meter is the remaining boost time divided by 180: 90 remaining gives
                        // 0.5, 180 gives a full bar.
                        castleBoostMeter.value = UserInfoService.GetUserInfo().BoostCastleRemainTime / 180f;
                    }
                    else
                    {
                        if (castleBoostMeter.gameObject.activeSelf)
                        {
                            castleBoostMeter.gameObject.SetActive(false);
                        }
                    }
                }
                
                // main level up info
                {
                    // The rate is drawn in red while the castle boost or cat time is active and in
                    // black otherwise. The number is the time manager's soldiers per second.
                    if (isBoostingCastle || SingletonMono<TimeManager>.Instance.IsCatTime())
                    {
                        lblCastleStatus.text = string.Format("[FF0000]{0}／秒[-]", GameUtil.FormatNumber(SingletonMono<TimeManager>.Instance.soldierPerSecond));
					}
                    else
                    {
                        lblCastleStatus.text = string.Format("[000000]{0}／秒[-]", GameUtil.FormatNumber(SingletonMono<TimeManager>.Instance.soldierPerSecond));
					}
				}
			}
			
			if(lblCastleLv != null)
			{
				lblCastleLv.text = string.Format("Lv:{0}", userInfo.CastleLv);
			}
			
			if(lblSoldierBoostItemNum != null)
			{
				lblSoldierBoostItemNum.text = "x" + userInfo.SoldiersBoostItemNum.ToString();
			}
			
			if(drum != null)
			{
				drum.sprite2D = SingletonMono<ResManager>.Instance.LoadSprite (ResourceType.DRUM_IMG, userInfo.Taiko);
				drum.MakePixelPerfect ();
				// Drum ids 79 to 88 are drawn smaller and higher; every other drum is enlarged.
				if (userInfo.Taiko >= 79 && userInfo.Taiko <= 88) {
					drum.transform.localScale = new Vector3(0.7f, 0.7f, 1);
					drum.transform.localPosition = new Vector3(0, 20f, 0);
				}
				else {
					drum.transform.localScale = new Vector3(1.5f, 1.5f, 1);
					drum.transform.localPosition = new Vector3(0, 10f, 0);
				}
			}

			// Once any area of group 2 is unlocked, the target prompt is cleared and the cleared
			// marker is shown instead.
			bool alreadyChoosedGroup = ScenarioService.LastUnlockedAreaInGroup(2L) > -1;	
					
			if(lblTargetSoldier != null && !alreadyChoosedGroup)
			{
                // During the tutorial the target is fixed: 10 for the castle-level step and 20 for
                // the demo step, the same thresholds PressDrum uses to advance. At 20 or more
                // soldiers, the demo step shows the battle prompt instead.
                if(TutorialController.CurrentType != TutorialType.NONE)
                {
					if (TutorialController.CurrentType == TutorialType.UP_CASTLE_LV)
					{
						lblTargetSoldier.text = GameUtil.ShortNum(10L);
					}
					else if (TutorialController.CurrentType == TutorialType.DEMO_MYPAGE && userInfo.Soldiers < 20)
					{
						lblTargetSoldier.text = GameUtil.ShortNum(20L);
					}
					else if (TutorialController.CurrentType == TutorialType.DEMO_MYPAGE && userInfo.Soldiers >= 20)
					{
						lblTargetSoldier.text = "[CC0000]出陣\nキボンヌ[-]";
					}
                }
                else
                {
						if (!SingletonMono<TimeManager>.Instance.isEventReady) {
							// With no event ready, the target is shown until soldiers reach twice
							// the last sub-area's enemies. For example, 500 enemies and 900
							// soldiers shows the target and hides the battle badge, while 1000
							// soldiers shows the battle prompt and turns the badge on.
							if (enemyInLastArea * 2L > userInfo.Soldiers) {
								lblTargetSoldier.text = string.Format ("[000000]次の目標は[-]\n[CC0000]{0}人[-]", targetEnemyNum);
								if (battleBadge.activeSelf) {
									battleBadge.SetActive (false);
								}
							}
							else {
								lblTargetSoldier.text = "[CC0000]出陣\nキボンヌ[-]";
								if (!battleBadge.activeSelf) {
									battleBadge.SetActive (true);
								}
							}
						} else {
							// A ready event overrides both messages and leaves the battle badge as
							// it was.
							lblTargetSoldier.text = "[CC0000]敵襲!!\n城へ戻れ!![-]";
						}
					
					
				}
				
				
				if(sprScenario1Cleared.activeSelf)
				{
					sprScenario1Cleared.SetActive(false);
				}
			}
			else
			{
				lblTargetSoldier.text = string.Empty;
				if(!sprScenario1Cleared.activeSelf)
				{
					sprScenario1Cleared.SetActive(true);
				}
			}
		}
	}
	
	// Update is called once per frame
	private void Update () {
		UpdateUserInfo(UserInfoService.GetUserInfo());
		
		// The cat icon is shown whenever the time manager allows it, with a countdown only while
		// cat time is running.
		if(SingletonMono<TimeManager>.Instance.CanShowCatIcon())
		{
			if(!catIcon.activeSelf)
			{
				catIcon.SetActive(true);
			}

			if (SingletonMono<TimeManager>.Instance.isCatTime) {
				lblCattime.text = SingletonMono<TimeManager>.Instance.GetRemainCatTime();
			}
			else {
				lblCattime.text = string.Empty;
			}
		}
		else
		{
			if(catIcon.activeSelf)
			{
				catIcon.SetActive(false);
			}
		}

		// Nend
		// ------------------
		if (SingletonMono<GameConfig>.Instance.isFinishTut) {
			if (!isShowAd) {
                icon.Show();
				isShowAd = true;
			}
		}
		else {
			if (isShowAd) {
				isShowAd = false;
				icon.Hide();
			}
		}
		// ------------------
	}
	
	/// <summary>
	/// Plays the drum or cat-time sound, logs the tap and adds GenerateNum soldiers to the saved
	/// user info. A result of -1 (no drum item) or 0 adds nothing and skips the animation and the
	/// soldier logs.
	/// </summary>
	public void PressDrum()
	{
		if(!SingletonMono<TimeManager>.Instance.IsCatTime())
        {
            SingletonMono<AudioManager>.Instance.PlaySFX(global::Audio.DRUM);
		}
		else
        {
			SingletonMono<AudioManager>.Instance.PlaySFX(global::Audio.DRUM_CATTIME);
		}
		UserPlayLogService.UpdateTapTimes (1);
		//Add added soldier
		int addNum = GenerateNum();
		if(addNum > 0)
		{
			UserInfo userInfo = UserInfoService.GetUserInfo();
			userInfo.Soldiers += addNum;
			UserInfoService.SaveUserInfo(userInfo, true);
			UserPlayLogService.UpdateTapSoldiers(addNum);
			MypageAnimator.Instance.startGenerateSoldier();

			// area execution soldiers
			UserPlayLogService.UpdateTotalSolidiers (addNum);
		}
		// SHOW SCENARIO
		if(UserInfoService.GetUserInfo().Soldiers >= 10 && TutorialController.CurrentType == TutorialType.UP_CASTLE_LV) {
			if (TutorialController.CurrentData.IsHighlight (drumObj)) {
				TutorialController.CurrentData.MoveNext (true);
			}
		}
		if(UserInfoService.GetUserInfo().Soldiers >= 20 && TutorialController.CurrentType == TutorialType.DEMO_MYPAGE) {
			if (TutorialController.CurrentData.IsHighlight (drumObj)) {
				TutorialController.CurrentData.MoveNext (true);
			}
		}
	}
	
	/// <summary>
	/// Returns -1 when the user has no current drum item. Otherwise it returns the drum's soldiers
	/// times 1, times 2 with the castle boost, times 5 in cat time, or times 10 with both; a drum
	/// worth 3 gives 3, 6, 15 or 30.
	/// </summary>
	public int GenerateNum()
	{
		Item userDrum = UserInfoService.GetCurrentItem(ItemType.Type4);
		if(userDrum == null)
		{
			return -1;
		}
		
		int result = 0;

		bool isBoostingCastle = UserInfoService.IsBoostingCastle();
		bool isCatTime = SingletonMono<TimeManager>.Instance.IsCatTime();

		if(!isBoostingCastle && !isCatTime)
		{
			result = userDrum.Soldiers;
		}
		else if(isBoostingCastle && !isCatTime)
		{
			result = userDrum.Soldiers * 2;
		}
		else if(!isBoostingCastle && isCatTime)
		{
			result = userDrum.Soldiers * 5;
		}
		else if(isBoostingCastle && isCatTime)
		{
			result = userDrum.Soldiers * 10;
		}

		return result;
	}
	
	public void StartCatTime()
	{
		SingletonMono<TimeManager>.Instance.SetCatTime();
	}
	
	public void UpCastleLv()
	{
		// Taps are ignored while a castle animation runs. At or above the maximum level, the max
		// dialog opens instead of the level-up dialog.
		if (MypageAnimator.Instance.Busy) {
			return;
		}
		if (UserInfoService.GetUserInfo().CastleLv >= UserInfoService.GetMaxCastleLevel ()) {
			UIManager.Instance.ShowDialog(DialogName.UILevelMax, null);
		}
		else {
			UIManager.Instance.ShowDialog(DialogName.UILevelUpDialog, null);
		}
	}
	
	/// <summary>
	/// Opens the share dialog, capturing the screen first, once TIME_LIMIT_SHARE minutes have
	/// passed since the last share. Otherwise it opens a countdown with the remaining seconds; a
	/// limit of 15 with 12.5 minutes elapsed gives 150.
	/// </summary>
	public void LoginSocial() {
		DateTime now = DateTime.Now;
		DateTime lastTimeShare = UserInfoService.GetLastTimeShareSocial ();
		double totalMinute = (now - lastTimeShare).TotalMinutes;
		Logger.d (">>>>> Mypage share duration: " + totalMinute);
		if (totalMinute >= GameConst.TIME_LIMIT_SHARE) { // 15 minutes
			Application.CaptureScreenshot ("mypage.png");
			UIManager.Instance.ShowDialog(DialogName.UISocial, null);
		}
		else {
			double timer = 60 * (GameConst.TIME_LIMIT_SHARE - totalMinute);
			UIManager.Instance.ShowDialog(DialogName.SNSCountDown, timer* 1.0);
		}
	}
	
	/// <summary>
	/// Updates the countdown text once per second. The label is found once by the name messageText,
	/// so the dialog must exist before this starts. Minutes and seconds get two digits each (125
	/// gives 02 and 05), and when the timer drops below zero the message box is hidden and the
	/// coroutine ends.
	/// </summary>
	public IEnumerator UpdateTimeShare (double timer) {
		UILabel msgLbl = GameObject.Find ("messageText").GetComponent<UILabel> ();
		// A fixed culture keeps the digit formatting independent of the device locale.
		System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-us");
		while (true) {
			yield return new WaitForSeconds(1.0f);
			timer -= 1;
			if (timer < 0) {
				UIManager.Instance.HideDialog(DialogName.MessageBox, null);
				yield break;
			}
			
			string msg = string.Format ("{0} [FF0000]{1}", "[000000]SNSにシェアすると\n [FF0000]ほら貝[000000]がもらえる！\n 次のチャンスまで\n あと", (((int)timer / 60).ToString ("D2", ci) + "分" + ((int)timer % 60).ToString ("D2", ci) + "秒！"));
			msgLbl.text = msg;
		}
	}
	
	public void ShowEvent() {
		UIManager.Instance.ShowDialog(DialogName.UIEventDialog, null);
	}
	
	/// <summary>
	/// Does nothing while a boost is active. With no boost items in stock it offers the shop;
	/// otherwise it asks whether to use one. Each answer goes to one of the callbacks below.
	/// </summary>
	public void ConfirmBuyBoostCastle() {
		if (UserInfoService.IsBoostingCastle ()) {
			return;
		}
		if (UserInfoService.GetNumOfBoostItems (ItemType.Type5) <= 0) {
			GUIMessageDialog.Show (new GameMessageBox.MessageCallback (ToShopCallback),
			                       "アイテムがありません。\n購入しますか？", GameMessageBox.MessageBoxButtons.YesNo, string.Empty, NavFace.NONE, -1f, true, NGUIText.Alignment.Center);
		}
		else {
			GUIMessageDialog.Show (new GameMessageBox.MessageCallback (ConfirmUseBoostCastle), 
			                       "ほら貝を使いますか？\n[FF0000]3分間[-]兵士の増加速度が[FF0000]2倍[-]に！", GameMessageBox.MessageBoxButtons.YesNo, string.Empty, NavFace.NONE, -1f, true, NGUIText.Alignment.Center);
		}
	}

	/// <summary>
	/// On Yes, it records the user row with id 0 as an overwrite change, starts a server sync when
	/// the sync manager exists, and then starts the boost through the time manager. Returns true
	/// for any answer.
	/// </summary>
	public bool ConfirmUseBoostCastle (GameMessageBox.DialogResult res) {
		if (res == GameMessageBox.DialogResult.Yes) {
			// SCRIPT DB
			CRUD<UserInfo> crud = CRUDFactory.GetCRUDByModel<UserInfo>();
			UserInfo userInfo = crud.FindById(0L);
			CRUD<UserDataChange> crudUserDataChange = CRUDFactory.GetCRUDByModel<UserDataChange>();
			UserDataChange userDataChange = new UserDataChange();
			userDataChange.AppendOverwrite(userInfo);
			crudUserDataChange.InsertOrReplace(userDataChange);

			if(syncManager != null)
				StartCoroutine(syncManager.SyncUserData());
			SingletonMono<TimeManager>.Instance.UseBoost (false);
		}
		return true;
	}

	/// <summary>
	/// On Yes, sets the buy_boost_item navigation parameter before opening the shop.
	/// </summary>
	public bool ToShopCallback (GameMessageBox.DialogResult res) {
		if (res == GameMessageBox.DialogResult.Yes) {
			Navigator.SetParams (new object[] {"buy_boost_item" , "true"});
			SingletonMono<ShopController>.Instance.Show ();
		}
		return true;
	}
	
	public bool ShareSocialCallback (GameMessageBox.DialogResult res) {
		return true;
	}
	
	/// <summary>
	/// The castle sprite index is 1 up to level 9. Above that it is the level divided by 10 and
	/// rounded up, plus one on exact multiples of ten, capped at 10: level 25 gives 3, level 20
	/// gives 3, level 10 gives 2, and level 100 gives 10.
	/// </summary>
	public void UpdateCaslteAndTownImage (bool updateSoldier, bool lvup = false) {
		MypageAnimator.Instance.BoostBGAnim ();
		int curLv = UserInfoService.GetCurrentCastleLv (false).Level;
		int castleSprIndex = Mathf.CeilToInt (curLv / 10.0f);
		if (curLv <= 9) {
			castleSprIndex = 1;
		} else if (curLv > 9 && curLv % 10 == 0){
			castleSprIndex++;
		}
		
		if (castleSprIndex > 10) {
			castleSprIndex = 10; // because we have 10 castle images
		}
		
		// check reward
		int numReward = 0;
		// Rewards come only with a level-up on a multiple of five. Level divided by 5 of 1 to 7
		// gives 1 item, 8 to 11 gives 2, 12 to 13 gives 3, 14 to 15 gives 5, and anything higher
		// gives 10; level 40 gives 2.
		if (lvup) {
			if (curLv % 5 == 0) {
				int gift = curLv / 5;
				if (gift > 0 && gift <= 7) {
					numReward = 1; // 7 first up lvs
				} else  if (gift > 7 && gift <= 11) {
					numReward = 2; // next 4 up lvs
				} else if (gift > 11 && gift <= 13) {
					numReward = 3;
				} else if (gift > 13 && gift <= 15) {
					numReward = 5;
				} else if (gift > 15) {
					numReward = 10; // present
				}
			}
		}
		
		Sprite castleImg = null;
		// At the top castle sprite, an active boost swaps in sprite 11.
		if (UserInfoService.IsBoostingCastle () && castleSprIndex == 10) {
			castleImg = SingletonMono<ResManager>.Instance.LoadSprite (ResourceType.CASTLE_IMG, 11);
		} else {
			castleImg = SingletonMono<ResManager>.Instance.LoadSprite (ResourceType.CASTLE_IMG, castleSprIndex);
		}

		// When a level-up changes the castle sprite, the animation runs and the soldier decrease
		// and reward wait 5 seconds. Otherwise the sprite is set directly, and any reward is
		// granted at once, but only after the tutorial.
		if (lvup && castleImg != MypageAnimator.Instance.GetCastleImage ()) {
			StartCoroutine (MypageAnimator.Instance.UpCastleAnim (curLv, castleSprIndex, castleImg));
			if (updateSoldier) {
				StartCoroutine (DelayDecreaseSoldier (curLv, 5.0f, (numReward > 0), numReward));
			}
		}
		else {
			MypageAnimator.Instance.SetCastleImage (curLv, castleSprIndex, castleImg);
			if (updateSoldier) {
				StartCoroutine (DelayDecreaseSoldier (curLv, 0.0f));
			}
			if (lvup && SingletonMono<GameConfig>.Instance.isFinishTut && (numReward > 0)) {
				UIManager.Instance.ShowDialog(DialogName.UIReward, UIRewardType.LV_UP);
				UserInfoService.UpdateBoostItemCastle (numReward);
			}
		}

		// The town index is (level + 5) / 10 rounded down, 0 up to level 4, and capped at 10:
		// level 14 gives 1, level 15 gives 2.
		int index = Mathf.FloorToInt((curLv + 5) / 10.0f);
		if (curLv <= 4) {
			index = 0;
		}
		if (index > 10) {
			index = 10;
		}
		Sprite townImg = SingletonMono<ResManager>.Instance.LoadSprite (ResourceType.TOWN_IMG, index);
		// A changed town sprite on level-up also starts a delayed soldier decrease, without a
		// reward.
		if (lvup && townImg != MypageAnimator.Instance.GetTownImage ()) {
			StartCoroutine (MypageAnimator.Instance.UpTownAnim (townImg));
			StartCoroutine (DelayDecreaseSoldier (curLv, 5.0f));
		}
		else {
			MypageAnimator.Instance.SetTownImage (townImg);
		}
	}
	
	/// <summary>
	/// Waits delay seconds, then plays the animator's soldier decrease for levels above 0. When
	/// reward is set and the tutorial is finished, it grants numOfReward boost items and opens the
	/// reward dialog.
	/// </summary>
	private IEnumerator DelayDecreaseSoldier (int castleLv, float delay, bool reward = false, int numOfReward = 0) {
		yield return new WaitForSeconds (delay);
		if (castleLv > 0) {
			long desNum = UserInfoService.GetCastleLevel (castleLv - 1).Cost;
			MypageAnimator.Instance.DescreaseSoldier();
		}
		if (reward && SingletonMono<GameConfig>.Instance.isFinishTut) {
			UIManager.Instance.ShowDialog(DialogName.UIReward, UIRewardType.LV_UP);
			UserInfoService.UpdateBoostItemCastle (numOfReward);
		}
	}
	
	/// <summary>
	/// Absolute gap between today's day of the year and the stored one. Stored 40 with today 41
	/// gives 1, so ARTLog sends the daily event.
	/// </summary>
	int numOfDayLogDAU () {
		// DAU
		int dayLastLogged = UserInfoService.GetLasTimeDAU ();
		DateTime now = DateTime.Now;
		int dayNow = now.DayOfYear;
		int numOfDayDau = Math.Abs(dayNow - dayLastLogged);
		Logger.d ("[ART] DAU: " + dayLastLogged + " - now: " + dayNow + " - totalday: " + numOfDayDau);
		return numOfDayDau;
	}
	
	/// <summary>
	/// Works like the daily check but with month numbers; any non-zero gap counts as a new month.
	/// </summary>
	int numOfDayLogMAU() {
		// MAU
		int monthLastLogged = UserInfoService.GetLasTimeMAU();
		DateTime now = DateTime.Now;
		int monthNow = now.Month;
		int numOfMonthMau = Math.Abs(monthNow - monthLastLogged);
		Logger.d ("[ART] MAU: " + monthLastLogged + " - now: " + monthNow + " - totalmonth: " + numOfMonthMau);
		return numOfMonthMau;
	}
}
