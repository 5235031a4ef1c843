/*
 * Runs the time-based economy of the "Mypage" scene. Soldiers accrue each frame at a rate set by
 * the castle level and two multipliers (cat time and boost), and time spent away since the last
 * save is turned into soldiers on start and on resume. Saved values live in UserInfoService and
 * GameConfig, while this persistent singleton holds the live countdowns and writes them back once
 * a second from coroutines. Random negative events are timed from a saved remaining delay or a
 * 30–60 minute draw, and they fire in FixedUpdate once no dialog is open. ScheduleEvent re-arms
 * the next event, and pause or quit stamps LastTime for the next launch.
 */
using System;
using System.Collections;
using UnityEngine;

public class TimeManager : SingletonMono<TimeManager> {
    /// <summary>
    /// Set by SchedulePushForEvent to the seconds left until the next event when its conditions
    /// hold, otherwise 0.
    /// </summary>
    public float negativeTime { get; set; }
    /// <summary>
    /// Cap on credited offline time: 259200 seconds is 72 hours.
    /// </summary>
    private const long LIMIT_OFF_TIME = 259200;

    /// <summary>
    /// Only the normal interval is read here, as the offline multiplier: one offline hour at 10
    /// soldiers per second yields 3600 × 10 × 0.04 = 1440 soldiers.
    /// </summary>
    private const float LIMIT_INTERVAL_NORMAL = 0.04f;
    private const float LIMIT_INTERVAL_BOOSTIME = 0.025f;
    private const float LIMIT_INTERVAL_SUPER = 0.02f;

    /// <summary>
    /// Event delay bounds in minutes; ScheduleEvent multiplies them by 60, giving a random delay of
    /// 1800–3600 seconds.
    /// </summary>
    public const long EVENT_SCHEDULE_MIN = 30;
    public const long EVENT_SCHEDULE_MAX = 60;
    public const float CATTIME_LIMIT = 5.0f;
    /// <summary>
    /// Rate multipliers: cat time with boost gives ×10, cat time alone ×5, boost alone ×2.
    /// </summary>
    public const float SUPPER_CATTIME_RATE = 10f;
    public const float CATTIME_RATE = 5f;
    public const float BOOST_RATE = 2.0f;

    /// <summary>
    /// isEventTime stays true from the event animation spawn until ScheduleEvent runs; while it is
    /// set, Update grants no soldiers and no new event can spawn.
    /// </summary>
    public bool isEventTime = false;
    public bool isEventReady = false;
    /// <summary>
    /// Both start at 0, so the first FixedUpdate in Mypage finds an event due until ScheduleEvent
    /// sets them.
    /// </summary>
    public float nextEventTime = 0.0f;
    public float lastEventTime = 0f;
    public DateTime lastCatTime;
    public bool isCatTime;
    public float soldierPerSecond = 0f;
    /// <summary>
    /// Seconds of cat time left; Update clears isCatTime whenever this is zero or less.
    /// </summary>
    private float remainCatTime = 0;

    /// <summary>
    /// Fractional soldiers carried between frames until a whole soldier is reached.
    /// </summary>
    private float curSoldier = 0.0f;

    private void Awake() {
        // Keeps the single instance and its coroutines alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    // Navigator is no MonoBehaviour: the lasting TimeManager hands it the scene-loaded message.
    void OnLevelWasLoaded() {
        Navigator.OnLevelWasLoaded();
    }

    private void Start() {
        // Offline soldiers are credited before cat time and boost are restored; each of these
        // steps recomputes soldierPerSecond.
        UpdateUserInfoFromLastTime();
        ResumeCatTime();
        ResumeBoost();
    }

    void FixedUpdate() { 
        if (Navigator.CurrentSceneName != "Mypage") {
            return;
        }
        UserInfo userInfo = UserInfoService.GetUserInfo();
        // Below 1000 soldiers a pending event flag is dropped, but the check below may set it
        // again in the same step.
        if (userInfo.Soldiers < 1000 &&  isEventReady) {
            isEventReady = false;
        }
        // An event is due once the real time since lastEventTime reaches nextEventTime. Marking it
        // ready halts soldier generation even while an open dialog delays the animation.
        if (Time.realtimeSinceStartup - lastEventTime >= nextEventTime
            && !SingletonMono<MypageAnimator>.Instance.Busy
            && UserInfoService.CanPlayEvent(false)
            && !isCatTime)
        {
            isEventReady = true;
            if (UIManager.Instance.ShowingDialogList.Count == 0
                && !UIManager.Instance.IsAnySpecialDialogActive() 
                && !isEventTime)
            {
                // Flagging isEventTime and the animator as busy before spawning stops a second
                // spawn on the next fixed step.
                isEventTime = true;
                SingletonMono<MypageAnimator>.Instance.Busy = true;
                GameObject go =  SingletonMono<ResManager>.Instance.LoadPrefab("NegativeEventAnim");
                NGUITools.AddChild(UIManager.Instance.gameObject, go);
            }
        }
    }

    public void SetCatTime() {
        // Starts a 300-second window, but only in the local hours 8, 12 or 22, outside the
        // tutorial, and when no window is already running.
        if (TutorialController.CurrentType != TutorialType.NONE || isCatTime) {
            return;
        }
        DateTime dateTime = DateTime.Now;
        if (dateTime.Hour == 22 || dateTime.Hour == 8 || dateTime.Hour == 12) {
            isCatTime = true;
            remainCatTime = 300;
            StartCoroutine("UpdateCatTime");
            UpdateSoldierPerSecond();
        }
    }

    private void ResumeCatTime() {
        UserInfo userInfo = UserInfoService.GetUserInfo();
        // Seeds lastCatTime from the saved string, or from now (which is then saved) when none
        // exists.
        if (!string.IsNullOrEmpty(userInfo.LastCatTime)) {
            lastCatTime = DateTime.Parse(userInfo.LastCatTime);
        } else {
            lastCatTime = DateTime.Now;
            UserInfoService.SetLastCatTime(lastCatTime);
        }
        // The countdown restarts only if time was saved and the recalculated remainder is still
        // positive.
        if (userInfo.RemainCatTime > 0) {
            remainCatTime = CalculateCatTime();
            if (remainCatTime > 0) {
                isCatTime = true;
                StartCoroutine("UpdateCatTime");
                UpdateSoldierPerSecond();
            }
        }
        
    }

    private float CalculateCatTime() {
        UserInfo userInfo = UserInfoService.GetUserInfo();
        DateTime now = DateTime.Now;
        // Inside a cat hour, this returns 0 when the last save falls in an earlier hour, day,
        // month or year by these field comparisons.
        if (now.Hour == 22 || now.Hour == 12 || now.Hour == 8) {
            DateTime lastLogin = DateTime.Parse(userInfo.LastTime);
            if (lastLogin.Hour < now.Hour || lastLogin.Day < now.Day || lastLogin.Month < now.Month || lastLogin.Year < now.Year) {
                return 0;
            }
        } else {
            // Outside a cat hour, if the saved remainder would reach into a cat hour, it is cut to
            // the time until that hour starts today. For example, at 7:58:00 with 300 seconds
            // saved, newTime is 8:03, so this returns 120.
            DateTime newTime = now.AddSeconds(userInfo.RemainCatTime);
            if (newTime.Hour == 22 || newTime.Hour == 12 || newTime.Hour == 8) {
                return (float) new DateTime(now.Year, now.Month, now.Day, newTime.Hour, 0, 0).Subtract(now).TotalSeconds;
            }
        }
        return userInfo.RemainCatTime;
    }

    private IEnumerator UpdateCatTime() {
        while (remainCatTime > 0) {
            // Ticks once a second and saves each value, so a quit mid-window resumes from the last
            // second written.
            yield return new WaitForSeconds(1);
            remainCatTime = Math.Max(0, remainCatTime - 1);
            UserInfoService.SetCatTime(remainCatTime);
            // At zero the end is stamped in memory and in storage; CanShowCatIcon compares against
            // this stamp.
            if (remainCatTime == 0) {
                lastCatTime = DateTime.Now;
                UserInfoService.SetLastCatTime(DateTime.Now);
            }
        }
    }

    private void Update() {
        if (!isEventTime) {
            if ( Navigator.CurrentScene == Scene.Mypage) {
                if (! isEventReady) {
                    // At 3 soldiers per second and 60 fps each frame adds 0.05; after 20 frames
                    // one soldier is granted and the remainder is kept.
                    float generated = Time.deltaTime * soldierPerSecond;
                    curSoldier += generated;

                    if (curSoldier >= 1f) {
                        int count = Mathf.FloorToInt(curSoldier);
                        GenerateSoldier(count);
                        curSoldier -= count;
                    }
                }
            }
        }
        // Runs in every scene; while no cat time remains, soldierPerSecond is recomputed each
        // frame, which also picks up boost changes.
        if (remainCatTime <= 0) {
            isCatTime = false;
            UpdateSoldierPerSecond();
        }

        Scene scene = Navigator.CurrentScene;
        // The music choice follows the same tiers as the rate; IsCatTime is also false until the
        // tutorial is finished.
        if (scene == Scene.Mypage) {
            bool isBoostingCastle = UserInfoService.IsBoostingCastle();
            if (IsCatTime() && isBoostingCastle) {
                SingletonMono<AudioManager>.Instance.PlayBGM(Audio.SUPPER_NANKO_TIME);
            } else if (IsCatTime() && !isBoostingCastle) {
                SingletonMono<AudioManager>.Instance.PlayBGM(Audio.NANKO_TIME);
            } else if (isBoostingCastle) {
                SingletonMono<AudioManager>.Instance.PlayBGM(Audio.BOOST);
            } else {
                SingletonMono<AudioManager>.Instance.PlayBGM(Audio.COMMON_BGM);
            }
        }
    }

    public void ScheduleEvent() {
        // Restarts the event clock from now; a positive remaining time from GameConfig is reused,
        // otherwise a random delay is drawn.
        lastEventTime = Time.realtimeSinceStartup;

        float remainTime =  SingletonMono<GameConfig>.Instance.GetRemainEventTime();
        if (remainTime > 0) {
            nextEventTime = remainTime;
        } else {
            nextEventTime = UnityEngine.Random.Range(EVENT_SCHEDULE_MIN * 60f, EVENT_SCHEDULE_MAX * 60f);
        }

        DateTime nextTime = DateTime.Now.Add(TimeSpan.FromSeconds(nextEventTime));
        // The absolute next time is saved as a string so the delay survives a restart.
        SingletonMono<GameConfig>.Instance.ScheduleNextEvent(nextTime.ToString());

        // Clearing both flags lets Update resume generating soldiers.
        isEventTime = false;
        isEventReady = false;
        Navigator.GetParams("event", true);
    }

    private void UpdateUserInfoFromLastTime() {
        double soldiers = GeneratedSoldierFromLastLogin();
        UserInfo userInfo = UserInfoService.GetUserInfo();
        // The offline amount is floored, so fractions earned offline are discarded.
        userInfo.Soldiers += (long)System.Math.Floor(soldiers);
        UserInfoService.SaveUserInfo(userInfo, false);
        UpdateSoldierPerSecond();
    }

    private double GeneratedSoldierFromLastLogin() {

        return SecondsFromLastTime() 
            * UserInfoService.GetCurrentCastleLv(false).SoldierPerSecond 
            * LIMIT_INTERVAL_NORMAL;
    }

    private double SecondsFromLastTime() {
        UserInfo userInfo = UserInfoService.GetUserInfo();

        if (userInfo == null || string.IsNullOrEmpty(userInfo.LastTime)) {
            return 0;
        }

        DateTime lastTime = DateTime.Parse(userInfo.LastTime);
        TimeSpan timeSpan = new TimeSpan();
        // While the saved event is still pending, the time away is measured up to now. Otherwise
        // it is measured only up to GameConfig.GetEventTime().
        if (SingletonMono<GameConfig>.Instance.GetRemainEventTime() > 0) {
            timeSpan =  DateTime.Now - lastTime;
        } else {
            timeSpan = SingletonMono<GameConfig>.Instance.GetEventTime()
                .Subtract(lastTime);
        }


        // A negative span gives 0, and anything above 72 hours is capped at 259200.
        if (timeSpan.TotalSeconds < 0) {
            return 0;
        } else if (timeSpan.TotalSeconds > LIMIT_OFF_TIME) {
            return LIMIT_OFF_TIME;
        }

        return timeSpan.TotalSeconds;
    }

    /// <summary>
    /// Picks one multiplier from the cat-time and boost flags and applies it to the current castle
    /// level's base rate.
    /// </summary>
    public void UpdateSoldierPerSecond() {
        bool isBoostingCastle = UserInfoService.IsBoostingCastle();
        if (isCatTime && isBoostingCastle) {
            soldierPerSecond = UserInfoService.GetCurrentCastleLv(false).SoldierPerSecond * SUPPER_CATTIME_RATE;
        } else if (isCatTime && !isBoostingCastle) {
            soldierPerSecond = UserInfoService.GetCurrentCastleLv(false).SoldierPerSecond * CATTIME_RATE;
        } else if (!isCatTime && isBoostingCastle) {
            soldierPerSecond = UserInfoService.GetCurrentCastleLv(false).SoldierPerSecond * BOOST_RATE;
        } else {
            soldierPerSecond = UserInfoService.GetCurrentCastleLv(false).SoldierPerSecond;
        }
    }

    public void GenerateSoldier(long amount) {
        UserInfoService.UpdateSoldier(amount);
        UserPlayLogService.UpdateTotalSolidiers(amount);
        // The maximum is logged after the update, so it reads the new balance.
        UserPlayLogService.UpdateMaxSoldiers(UserInfoService.GetUserInfo().Soldiers);
    }

    private void OnApplicationQuit() {
        UserInfo userInfo = UserInfoService.GetUserInfo();
        // Quitting before the tutorial is finished resets castle level, soldiers and sub-area
        // progress.
        if (!SingletonMono<GameConfig>.Instance.isFinishTut) {
            userInfo.CastleLv = 0;
            userInfo.Soldiers = 0;
            ScenarioService.ClearSubArea();
        }
        // SecondsFromLastTime reads this stamp on the next launch.
        userInfo.LastTime = DateTime.Now.ToString();
        UserInfoService.SaveUserInfo(userInfo, false);
        UserPlayLogService.SaveCache();
        SchedulePushForEvent();
        SchedulePushForEventOnQuit();
    }

    private void OnApplicationPause(bool pause) {
        // On pause the same stamp is saved; on resume, offline soldiers are credited and the
        // Mypage UI is refreshed if it exists.
        if (pause) {
            UserInfo userInfo = UserInfoService.GetUserInfo();
            userInfo.LastTime = DateTime.Now.ToString();
            UserInfoService.SaveUserInfo(userInfo, false);
            UserPlayLogService.SaveCache();
            StopCoroutine("UpdateSoldier");
        } else {
            UpdateUserInfoFromLastTime();
            if (MypageManager.Instance != null) {
                MypageManager.Instance.UpdateUserInfo(UserInfoService.GetUserInfo());
            }
        }
    }
    
    public void SchedulePushForEvent() {
        int nowHour = DateTime.Now.Hour;
        negativeTime = 0;
        // Applies only from hour 6 on, in Mypage, outside cat time, and when no event is running;
        // a push is sent only if the "push" setting is on and time remains.
        if (nowHour <= 24 && nowHour >= 6 && !isEventTime && UserInfoService.CanPlayEvent(false) && Navigator.CurrentScene == Scene.Mypage && !isCatTime) {
            float remainTime = nextEventTime + lastEventTime - Time.realtimeSinceStartup;
            negativeTime = remainTime;
            Logger.d(">>> remainTime: " + remainTime + " >>> isPush: " + SingletonMono<GameConfig>.Instance.GetBool("push"));
             if (SingletonMono<GameConfig>.Instance.GetBool("push") && remainTime > 0) {
                 AndroidInterface.Instance.SetLocalPush(remainTime.ToString(), "敵襲よ！兵士がやられるわ！", "150394");
             }
        }
    }

    private void SchedulePushForEventOnQuit() {
        
        int nowHour = DateTime.Now.Hour;
        // Same conditions as above but without the scene check; the remaining seconds become an
        // absolute time stored for the next launch.
        if (nowHour <= 24 && nowHour >= 6 && !isEventTime && UserInfoService.CanPlayEvent(false) && !isCatTime) {
            float remainTime = nextEventTime + lastEventTime - Time.realtimeSinceStartup;
            TimeSpan ts = TimeSpan.FromSeconds(remainTime);
            DateTime nextTime = DateTime.Now.Add(ts);
            SingletonMono<GameConfig>.Instance.ScheduleNextEvent(nextTime.ToString());
        }
    }

    public void ResumeBoost() {
        // The resume path consumes no item; UpdateBoost exits at once if no boost time is saved.
        SingletonMono<TimeManager>.Instance.UseBoost(true);
        if (MypageManager.Instance != null) {
            MypageManager.Instance.UpdateCaslteAndTownImage(false, false);
        }
    }

    public void UseBoost(bool resume = false) {
        // A fresh boost uses one item and sets 180 seconds.
        if(!resume) { 
            UserInfoService.DescreaseBoostItem();
            UserInfoService.SetBoostTime(180f);
        }
        StartCoroutine(UpdateBoost());
        if (MypageManager.Instance != null) {
            MypageManager.Instance.UpdateCaslteAndTownImage(false, false);
        }
    }

    public IEnumerator UpdateBoost() {
        // The remainder is read once and then counted down locally, saved each second so a quit
        // mid-boost resumes.
        float remainBoostTime = UserInfoService.GetRemainBoostTime();
        if (remainBoostTime <= 0) {
            yield break;
        }
        UpdateSoldierPerSecond();
        while (true) {
            if (remainBoostTime > 0) {
                yield return new WaitForSeconds(1f);
                remainBoostTime -= 1;
                UserInfoService.SetBoostTime(remainBoostTime);
            } else {
                // At zero the rate and the castle images are refreshed to drop the boost.
                UpdateSoldierPerSecond();
                if (MypageManager.Instance != null) {
                    MypageManager.Instance.UpdateCaslteAndTownImage(false, false);
                } 
                 yield break;
            }
        }
    }

    public bool IsCatTime() {
        if (!SingletonMono<GameConfig>.Instance.isFinishTut) {
            return false;
        } 
        return isCatTime;
    }

    public bool CanShowCatIcon() {
        if (!SingletonMono<GameConfig>.Instance.isFinishTut) {
            return false;
        }
        DateTime dateTime = DateTime.Now;
        // Outside cat hours with time left, the icon shows only if lastCatTime is today; otherwise
        // the saved remainder is wiped.
        if (remainCatTime > 0 && dateTime.Hour != 22 && dateTime.Hour != 8 && dateTime.Hour != 12) {
            if (lastCatTime.Day == dateTime.Day && lastCatTime.Month == dateTime.Month && lastCatTime.Year == dateTime.Year) {
                return true;
            } else {
                UserInfoService.SetCatTime(0);
                return false;
            }
        }

        if (dateTime.Hour == 22 || dateTime.Hour == 8 || dateTime.Hour == 12) {
            // Inside a cat hour the icon shows if lastCatTime is in another hour; in the same hour
            // on a different day, it shows only while time remains.
            if (lastCatTime.Hour != dateTime.Hour) {
                return true;
            } else if (lastCatTime.Hour == dateTime.Hour) {
                if (lastCatTime.Day != dateTime.Day || lastCatTime.Month != dateTime.Month || lastCatTime.Year != dateTime.Year) {
                    if (remainCatTime > 0) {
                        return true;
                    }
                    return false;
                } else {
                    return false;
                }
            }
        }
        return false;
    }

    public string GetRemainCatTime() {
        // Only the minutes and seconds parts are formatted, each zero-padded: 125 seconds gives
        // "02" and "05".
        TimeSpan ts = TimeSpan.FromSeconds(remainCatTime);
        string minString = string.Empty;
        string secString = string.Empty;
        if (ts.Minutes < 10) {
            minString = "0" + ts.Minutes.ToString();
        } else {
            minString = ts.Minutes.ToString();
        }

        if (ts.Seconds < 10) {
            secString = "0" + ts.Seconds.ToString();
        } else {
            secString = ts.Seconds.ToString();
        }


        return "にゃんにゃんタイム中\n終了まで" + minString + "分"+ secString + "秒！";
    }
}
