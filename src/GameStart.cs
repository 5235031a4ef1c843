/*
 * Sets frame-rate and quality options and waits until GameConfig is ready. It then opens Mypage
 * when an event is due, or otherwise schedules one and opens Top.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameStart : MonoBehaviour {
	
	void Awake() {
		Application.runInBackground = false;
		Application.targetFrameRate = 30;
		// Unity ignores targetFrameRate while vSync is on, so vSyncCount is cleared.
		QualitySettings.vSyncCount = 0;
		QualitySettings.antiAliasing = 0;		
	}
	
	IEnumerator Start() {
		while(!SingletonMono<GameConfig>.Instance.isReady) {
			yield return null;
		}
		LeanTween.init(800);
		
		if(SingletonMono<GameConfig>.Instance.HasEvent()) {
			SingletonMono<TimeManager>.Instance.lastEventTime = Time.realtimeSinceStartup;
			SingletonMono<TimeManager>.Instance.nextEventTime = 0;
			Navigator.LoadScene(Scene.Mypage);
		} else {
			SingletonMono<TimeManager>.Instance.ScheduleEvent();
			Navigator.LoadScene(Scene.Top);
		}
	}
}
