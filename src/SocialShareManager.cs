/*
 * Runs the social share dialog. Start lays the panel out for either the boss-battle case or the
 * normal case, picks which screenshot file to attach from the content handler's flags, and passes
 * that path to the Android share panel. Each share button applies the same gating before
 * LoadUIAndroidShare fills and opens that panel: a cooldown for my-page shares and a one-at-a-time
 * guard for battle shares. sharingBoss is saved through UserInfoService and cleared by
 * UIAndroidShareHandler on cancel.
 */
using UnityEngine;
using System.Collections;
public class SocialShareManager : SingletonMono<SocialShareManager> {
	public UILabel title;
	public UILabel messageLable;
	public GameObject social;
	public GameObject bossShare;
	public UILabel lblBossName;
	public UILabel lblDes;
	GameObject mypage;
	public GameObject blackBorder;
	public SocialShareContentHandler socialShareContentHandler;
	public GameObject UIAndroidShare;
	string pathimage;
	string imagename;
	public bool isShow;
	public UILabel button;
	public bool sharingBoss;
	public static SocialShareManager instance;
	
	void Start () {
		isShow=true;
		mypage=GameObject.Find("MypageManager");

		if(UIAndroidShare != null){
			UIAndroidShare.SetActive(false);
		}

		// Start depends on the handler afterwards, because its flags choose the image name, so it
		// falls back to the scene object named SocialShare.
		if(socialShareContentHandler==null){
			socialShareContentHandler=GameObject.Find("SocialShare").GetComponent<SocialShareContentHandler>();
		}

		// In a boss battle, the title and labels name the boss taken from the current sub-area's
		// BossId and the boss panel is shown. Elsewhere, the black border is shown instead.
		if(Navigator.CurrentScene==Scene.BossBattle){
			Boss boss=ScenarioService.GetBossInfo(BossBattleManager.Instance.subAreaInfo.BossId);
			if(title!=null){
				title.text = string.Format("[000000]{0}を家来にした！\n[FF0000]シェアしてほら貝をもらおう！",boss.Name);
				title.alignment=NGUIText.Alignment.Left;
			}
			if(lblBossName!=null){
				lblBossName.text=boss.Name;
			}
			if(lblDes!=null){
				lblDes.text=boss.Description;
			}
			if(bossShare!=null){
				bossShare.SetActive(true);
			}
			if(blackBorder!=null){
				blackBorder.SetActive(false);
			}
			if(button!=null){
				button.text="城へ戻る";
			}
			if(title!=null){
				title.alignment=NGUIText.Alignment.Center;
			}
		}else{
			if(blackBorder!=null){
				blackBorder.SetActive(true);
			}
			if(bossShare!=null){
				bossShare.SetActive(false);
			}
			if(title!=null){
				title.alignment=NGUIText.Alignment.Center;
			}
		}

		if (messageLable != null) {
			messageLable.enabled = false;
		}
		
		// The first true flag wins, in this order. With none set, the weapon screenshot is used.
		// history.png is the name UserplayLogHandler.Capture saves.
		if(socialShareContentHandler.mypage){
			imagename="mypage.png";
		}else if(socialShareContentHandler.battle){
			imagename="battle.png";
		}else if(socialShareContentHandler.history){
			imagename="history.png";
		}else if(socialShareContentHandler.bossCollection){
			imagename="boss.png";
		}else{
			imagename="weapon.png";
		}

		var  path=GameUtil.GetiPhoneDocumentsPath()+"/"+imagename;
		pathimage=GameUtil.normalizePath(path, true);

		if(UIAndroidShare!=null){
			UIAndroidShare.GetComponent<UIAndroidShareHandler>().imagePath=pathimage;
		}
		Logger.d("Image Path: "+pathimage);
	}
	
	/// <summary>
	/// Runs every frame: the dialog sits 105 units lower while the battle flag is set, and at the
	/// parent's origin otherwise.
	/// </summary>
	void Update(){

		if(socialShareContentHandler!=null){
			if(socialShareContentHandler.battle){
				this.transform.localPosition=new Vector3(0,-105,0);
			}else{
				this.transform.localPosition=Vector3.zero;
			}
		}
	}

	IEnumerator LoadUIAndroidShare(){
		WWW image=new WWW("file://"+pathimage);
		yield return image;
		Texture2D sprite=image.texture;
		image.Dispose();
		UIAndroidShare.GetComponent<UIAndroidShareHandler>().adrImageShare.mainTexture=sprite;
		UIAndroidShare.GetComponent<UIAndroidShareHandler>().adrMessageShare.text = socialShareContentHandler.messageShare;
		UIAndroidShare.GetComponent<UIAndroidShareHandler>().adrMessageDefault.value=socialShareContentHandler.messageShare;
		UIAndroidShare.GetComponent<UIAndroidShareHandler>().showingInvite=false;
		UIAndroidShare.SetActive(true);
	}

	/// <summary>
	/// A my-page share stops if Canshare refuses; by then it has already shown the wait and closed
	/// the dialog. A battle share stops while one is in progress; otherwise the in-progress flag is
	/// set and saved. Only these two kinds can earn the SNS reward.
	/// </summary>
	public void OnFacebookClicked() {

		if(socialShareContentHandler.mypage&&!Canshare()){
			return;
		}

		if(socialShareContentHandler.battle){
			if(sharingBoss){
				return;
			}else{
				sharingBoss=true;
				UserInfoService.saveStatusShareBoss(sharingBoss);
			}
		}

		if(socialShareContentHandler.mypage||socialShareContentHandler.battle){
			UserInfoService.canGetRewardSNS=true;
		}else{
			UserInfoService.canGetRewardSNS=false;
		}

		socialShareContentHandler.initContentShare();
		if(Navigator.currentScene==Scene.Mypage){
			MypageManager.Instance.icon.Hide();
			if(CollectionHandler.Instance.showing||UserplayLogHandler.Instance.showing){
				CollectionHandler.Instance.hideNend();
			}
		}
		// This flag tells androidPostShare which platform to post to. It is set before the
		// coroutine activates the panel.
		UIAndroidShare.GetComponent<UIAndroidShareHandler>().shareFacebook=true;
		StartCoroutine(LoadUIAndroidShare());
	}

	/// <summary>
	/// Same flow as OnFacebookClicked, except for the platform flag.
	/// </summary>
	public void OnTwitterClicked() {

		if(socialShareContentHandler.mypage&&!Canshare()){
			return;
		}

		if(socialShareContentHandler.battle){
			if(sharingBoss){
				return;
			}else{
				sharingBoss=true;
				UserInfoService.saveStatusShareBoss(sharingBoss);
			}
		}

		if(socialShareContentHandler.mypage||socialShareContentHandler.battle){
			UserInfoService.canGetRewardSNS=true;
		}else{
			UserInfoService.canGetRewardSNS=false;
		}

		socialShareContentHandler.initContentShare();
		if(Navigator.currentScene==Scene.Mypage){
			MypageManager.Instance.icon.Hide();
			if(CollectionHandler.Instance.showing||UserplayLogHandler.Instance.showing){
				CollectionHandler.Instance.hideNend();
			}
		}
		UIAndroidShare.GetComponent<UIAndroidShareHandler>().shareTwitter=true;
		StartCoroutine(LoadUIAndroidShare());
	}

	/// <summary>
	/// Same flow again, setting the Line flag.
	/// </summary>
	public void OnLineClicked(){

		if(socialShareContentHandler.mypage&&!Canshare()){
			return;
		}

		if(socialShareContentHandler.battle){
			if(sharingBoss){
				return;
			}else{
				sharingBoss=true;
				UserInfoService.saveStatusShareBoss(sharingBoss);
			}
		}

		if(socialShareContentHandler.mypage||socialShareContentHandler.battle){
			UserInfoService.canGetRewardSNS=true;
		}else{
			UserInfoService.canGetRewardSNS=false;
		}

		socialShareContentHandler.initContentShare();
		if(Navigator.currentScene==Scene.Mypage){
			MypageManager.Instance.icon.Hide();
			if(CollectionHandler.Instance.showing||UserplayLogHandler.Instance.showing){
				CollectionHandler.Instance.hideNend();
			}
		}
		UIAndroidShare.GetComponent<UIAndroidShareHandler>().shareLine=true;
		StartCoroutine(LoadUIAndroidShare());
	}

	/// <summary>
	/// Closing during a boss battle also leaves the battle by loading the my-page scene.
	/// </summary>
	public void Close()
	{
		isShow=false;
		UIManager.Instance.HideDialog(DialogName.UISocial);
		if(Navigator.CurrentScene == Scene.BossBattle){
			Navigator.LoadScene(Scene.Mypage);
		}
	}

	/// <summary>
	/// Allows the share only when the minutes since the last saved share are strictly greater than
	/// GameConst.TIME_LIMIT_SHARE. Otherwise it shows the wait, closes the dialog and returns
	/// false.
	/// </summary>
	public bool Canshare(){
		var cur=System.DateTime.Now;
		var last=UserInfoService.GetLastTimeShareSocial();
		double duration=(cur-last).TotalMinutes;
		if(duration>GameConst.TIME_LIMIT_SHARE){
			return true;
		}
		ShowRemainTimeToshare(duration);
		Close();
		return false;
	}

	public void ShowRemainTimeToshare(double duration){
		// The remaining time is worked out in seconds. For example, a 30-minute limit with 12.5
		// minutes elapsed gives 1050 seconds, shown as 17 minutes and 30 seconds. The same value
		// starts the my-page countdown.
		double totaltime=(GameConst.TIME_LIMIT_SHARE-duration)*60;
		var str=string.Format("{0} [FF0000]{1}","[000000]SNSにシェアすると\n [FF0000]ほら貝[000000]がもらえる！\n 次のチャンスまで\n あと",((int)totaltime/60)+"分"+((int)totaltime%60)+"秒！");
		GUIMessageDialog.Show(new GameMessageBox.MessageCallback(ShareSocialCallback),str, GameMessageBox.MessageBoxButtons.OK,string.Empty,NavFace.NONE,-1,true,NGUIText.Alignment.Center,-1);
		StartCoroutine(MypageManager.Instance.UpdateTimeShare(totaltime));
	}

	/// <summary>
	/// Accepts any dialog result by returning true.
	/// </summary>
	public bool ShareSocialCallback(GameMessageBox.DialogResult res){
		return true;
	}

}
