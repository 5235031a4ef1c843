/*
 * Keeps the sound, push, tutorial and opening flags as "on"/"off" strings in PlayerPrefs and
 * survives scene loads. Start writes defaults for absent keys, mirrors the values into public
 * fields and then raises isReady, which GameStart waits on. The next timed event is stored as date
 * text that the event methods parse on every call.
 */
using System;
using UnityEngine;

public class GameConfig : SingletonMono<GameConfig> {
	public const string BGM_KEY = "bgm";
	public const string SFX_KEY = "sfx";
	public const string PUSH_KEY = "push";
	public const string ON = "on";
	public const string OFF = "off";
	public const string TUTORIAL = "tutorial";
	public const string OPENING = "opening";
	public const string NEXT_EVENT = "next_event";
	
	public bool playedOpening = false;
	
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
	
	public bool bgmOn = true;
	
	public bool sfxOn = true;
	
	public bool pushOn = true;
	
	public bool isFinishTut = false;
	
	public bool isReady = false;
	
	void Start() {
		if(Get(BGM_KEY) == null) {
			Save(BGM_KEY, ON);
			bgmOn = true;
		} else {
			if(Get(BGM_KEY) == ON) {
				bgmOn = true;
			} else {
				bgmOn = false;
			}
		}
		
		if(Get(SFX_KEY) == null) {
			Save(SFX_KEY, ON);
			sfxOn = true;
		} else {
			if(Get(SFX_KEY) == ON) {
				sfxOn = true;
			} else {
				sfxOn = false;
			}
		}
		
		if(Get(PUSH_KEY) == null) {
			Save(PUSH_KEY, ON);
			pushOn = true;
		} else {
			if(Get(PUSH_KEY) == ON) {
				pushOn = true;
			} else {
				pushOn = false;
			}
		}
		
		// The tutorial key is inverted: "on" means the tutorial is still pending, so any other
		// stored value marks it finished.
		if(Get(TUTORIAL) == null) {
			Save(TUTORIAL, ON);
			isFinishTut = false;
		} else {
			if(Get(TUTORIAL) == ON) {
				isFinishTut = false;
			} else {
				isFinishTut = true;
			}
		}
		
		if(Get(OPENING) == null) {
			Save(OPENING, ON);
			playedOpening = false;
		} else {
			// Only an explicit "off" counts as played; "on" or any other value leaves
			// playedOpening false.
			if(Get(OPENING) == OFF) {
				playedOpening = true;
			} else {
				playedOpening = false;
			}
		}
		
		isReady = true;
		
		UserInfo userInfo = UserInfoService.GetUserInfo();
		// This runs after isReady is set: an unfinished tutorial with any castle level above 0
		// resets that progress.
		if(userInfo != null && !isFinishTut && userInfo.CastleLv > 0) {
			userInfo.CastleLv = 0;
			userInfo.Soldiers = 0;
			UserInfoService.SaveUserInfo(userInfo, false);
			ScenarioService.ClearSubArea();
		}
	}
	
	/// <summary>
	/// Returns null, not an empty string, for a missing key, which is how Start tells a first run
	/// apart.
	/// </summary>
	public string Get(string key) {
		if(PlayerPrefs.HasKey(key)) {
			return PlayerPrefs.GetString(key);
		}
		return null;
	}
	
	public bool GetBool(string key) {
		string value = Get(key);
		if(value == ON) {
			return true;
		} else {
			return false;
		}
	}
	
	public void Save(string key, string value) {
		// Maps bool.ToString output to the stored form, so Save(key, flag.ToString()) writes "on"
		// or "off".
		if(value == "True") {
			value = ON;
		} else if(value == "False") {
			value = OFF;
		}
		
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
	}
	
	public bool HasEvent() {
		if(PlayerPrefs.HasKey(NEXT_EVENT)) {
			string next_event = PlayerPrefs.GetString(NEXT_EVENT);
			if(string.IsNullOrEmpty(next_event)) {
				return false;
			} else {
				// DateTime.Parse throws if the stored text isn't a date, so ScheduleNextEvent must
				// be given a parseable time; the event counts as due once that time has passed.
				DateTime eventTime = DateTime.Parse(next_event);
				if(DateTime.Compare(eventTime, DateTime.Now) < 0) {
					return true;
				} else {
					return false;
				}
			}
		} else {
			return false;
		}
	}
	
	public DateTime GetEventTime() {
		if(PlayerPrefs.HasKey(NEXT_EVENT)) {
			string next_event = PlayerPrefs.GetString(NEXT_EVENT);
			if(string.IsNullOrEmpty(next_event)) {
				return DateTime.Now;
			} else {
				DateTime eventTime = DateTime.Parse(next_event);
				return eventTime;
			}
		} else {
			return DateTime.Now;
		}
	}
	
	public void ScheduleNextEvent(string time) {
		PlayerPrefs.SetString(NEXT_EVENT, time);
		PlayerPrefs.Save();
	}
	
	public float GetRemainEventTime() {
		if(PlayerPrefs.HasKey(NEXT_EVENT)) {
			string next_event = PlayerPrefs.GetString(NEXT_EVENT);
			if(string.IsNullOrEmpty(next_event)) {
				return 0;
			} else {
				DateTime eventTime = DateTime.Parse(next_event);
				if(DateTime.Compare(eventTime, DateTime.Now) > 0) {
					// Returns the seconds left and never a negative value: an event stored 90
					// seconds ahead returns about 90, and a past one returns 0.
					return (float)eventTime.Subtract(DateTime.Now).TotalSeconds;
				} else {
					return 0;
				}
			}
		} else {
			return 0;
		}
	}
}
