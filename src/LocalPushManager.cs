/*
 * Schedules local notifications when the app goes to the background and cancels them when it
 * returns. On pause, with the push setting on, it asks TimeManager for event pushes and schedules
 * one milestone push for each soldier target not yet reached. It also sets four repeating pushes
 * and then stores the request codes. On resume it cancels four request codes and, when a user
 * exists, pulls gifts from the server and credits castle boost items. A single DontDestroyOnLoad
 * instance is kept across scenes, and duplicates are destroyed in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LocalPushManager : MonoBehaviour
{
	public static LocalPushManager instance;
	public const string MESS_22 = "にゃーにゃー";
	private long[] timeCoins;
	private long[] timeSoldiers;
	private UserInfo userinfo;
	private string[] message_07 = new string[] {"ちょんまげがワサワサよ！","今日もワサワサ行くわよ！","レッツ！ちょんまげ！","ちょんまげが増えてきたわ！","兵士が少し増えてきたわ！","兵士がちょっとだけ増えてきたわ！"};
	private string[] message_coins = new string[] {"小判が百両達成よ！まあまあね！","小判が五百両達成よ！順調ね!","小判が千両達成よ！素敵！","小判が五千両達成よ！立派！","小判が一万両達成よ！万歳！","小判が五万両達成よ！感動！","小判が十万両達成よ！お見事！","小判が五十両人達成よ！最高！","小判が百万両達成よ！壮観！","小判が五百万両達成よ！華麗！","小判が一千万両達成よ！超絶！","小判が五千万両達成よ！驚愕！","小判が一億両達成よ！驚嘆！"};
	private string[] message_soldiers = new string[] {"兵士が百人達成よ！まあまあね！","兵士が五百人達成よ！順調ね！","兵士が千人達成よ！素敵！","兵士が五千人達成よ！立派！","兵士が一万人達成よ！万歳！","兵士が五万人達成よ！感動！","兵士が十万人達成よ！お見事！","兵士が五十万人達成よ！最高！","兵士が百万人達成よ！壮観！","兵士が五百万人達成よ！華麗！","兵士が一千万人達成よ！超絶！","兵士が五千万人達成よ！驚愕！","兵士が一億人達成よ！驚嘆！"};
	/// <summary>
	/// Soldier milestones: message_soldiers[i] is the text for listTarget[i], so both arrays must
	/// keep the same length and order.
	/// </summary>
	private long[] listTarget = new long[]{ 100, 500, 1000, 5000, 10000, 50000, 100000, 500000, 1000000, 5000000, 10000000, 50000000, 100000000 };

	//Awake always called before any Start functions
	void Awake()
	{
		//Check if instance already exists
		if (instance)
			//Destroy any duplicates now
			DestroyImmediate(gameObject);
		else
		{
			//Another check to make sure we destroy all duplicates after new scene is loaded
			DontDestroyOnLoad(gameObject);
			//Finally set the instance
			instance = this;
		}
	}

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Unity passes true when the app pauses and false when it resumes.
	/// </summary>
	void OnApplicationPause (bool paused)
	{
		if (paused) {
			if (SingletonMono<GameConfig>.Instance.GetBool ("push")) {
				SingletonMono<TimeManager>.Instance.SchedulePushForEvent ();
				CalculateTimeForPush ();
				PushAtTimeDefault ();
				AndroidInterface.Instance.StoreRequestCode ();
			}

		} else {	
			// Cancels four request codes, including those set by PushAtTimeDefault and
			// CalculateTimeForPush.
			AndroidInterface.Instance.cancelLocalPush ("150391");
			AndroidInterface.Instance.cancelLocalPush ("150392");
			AndroidInterface.Instance.cancelLocalPush ("150393");
			AndroidInterface.Instance.cancelLocalPush ("150394");
			if (UserInfoService.GetUserInfo() != null) {
				StartCoroutine (ServerSync ());
			}
		}
	}

	private void CalculateTimeForPush ()
	{
		float capacity = UserInfoService.GetCurrentCastleLv(false).SoldierPerSecond;		
		userinfo = UserInfoService.GetUserInfo();
		long currentSoldier = userinfo.Soldiers;
	
		for (int i = 0; i < listTarget.Length; i++) {
			// The capacity check skips a zero rate, where the division would give infinity and
			// Convert.ToInt64 would throw.
			if (currentSoldier < listTarget [i] && capacity > 0) {
				// Example: 300 soldiers at 2 per second toward 1000 gives 700 / 2 = 350, times 25
				// = 8750; every target not yet reached is scheduled, all with code 150393.
				long time = 25 * Convert.ToInt64 ((listTarget [i] - currentSoldier) / capacity);		
				long negativeTime = Convert.ToInt64 (SingletonMono<TimeManager>.Instance.negativeTime);

				// A zero negativeTime lets every computed time through; otherwise only times below
				// it are scheduled.
				if (negativeTime == 0 || time < negativeTime) {
					AndroidInterface.Instance.SetLocalPush (time.ToString(),message_soldiers[i],"150393");
				}
			}
		}
	}

	private void PushAtTimeDefault()
	{
		// Random.Range with int bounds excludes the upper one, so index runs from 0 to 5.
		int index = UnityEngine.Random.Range(0,message_07.Length);
		string strPushAt7 = message_07 [index];
		AndroidInterface.Instance.SetLocalPushRepeating ("7","0",strPushAt7,"150391");
		// These three pushes share MESS_22 and request code 150392.
		AndroidInterface.Instance.SetLocalPushRepeating ("22","0",MESS_22,"150392");
		AndroidInterface.Instance.SetLocalPushRepeating ("8","0",MESS_22,"150392");
		AndroidInterface.Instance.SetLocalPushRepeating ("12","0",MESS_22,"150392"); 
	}

	private IEnumerator ServerSync(){

		APIHelperServerSync serverSync = APIHelperServerSync.newInstance();
		APIResponseServerSync response = new APIResponseServerSync();

		string ver = UserInfoService.GetCurrentVersionGift();
		// Sends the stored gift version; the version in the reply is saved before any entry is
		// read.
		yield return StartCoroutine(serverSync.callAPI(ver,delegate(APIResponseServerSync value) {
			response = value;
		}));

		if (response != null && response.isSuccess ()) {
			List<object> data = response.data;
			int ver_gift = response.ver_gift;
			UserInfoService.SaveCurrentVersionGift (ver_gift.ToString ());
			foreach (object dict in data) {
				var val = dict as Dictionary<string, System.Object>;
				string type = Parser.GetString (val, "type", string.Empty);
				if (type.Equals ("GIFT")) {
					string action = Parser.GetString (val, "action", string.Empty);
					int gift_id = Parser.GetInt (Parser.GetDict (val, "data"), "gift_id");
					int gift_num = Parser.GetInt (Parser.GetDict (val, "data"), "gift_num");
					string gift_source = Parser.GetString (Parser.GetDict (val, "data"), "gift_source", string.Empty);
					// Only UPDATE actions for gift_id 5 are applied: gift_num goes through
					// UpdateBoostItemCastle and the reward dialog opens; all other entries are
					// skipped.
					if (action.Equals ("UPDATE") && gift_id == 5) {
						UserInfoService.UpdateBoostItemCastle (gift_num);
						//send notification
						UIManager.Instance.ShowDialog (DialogName.UIReward, UIRewardType.RECEIVE_INVITE);
					}		
				}
			}
		}
	}

	public void ReceiveLocalPush (string message)
	{
		// An exact match on the notification text resets lastEventTime to zero.
		if (message == GameConst.NEGATIVE_EVENT_PUSH) {
			SingletonMono<TimeManager>.Instance.lastEventTime = 0;
		}
		Logger.d(">>>>> Received local push with msg: " + message);
	}

}
