/*
 * Singleton dialog that shows a tutorial message at one of three vertical positions and handles
 * the taps and buttons that close it. Show selects a face object, formats the text, places and
 * animates the popup, and can fill a boss banner. Hide plays the matching hide tween. When the
 * current tutorial is marked finished, Hide also runs the end-of-tutorial rewards and saves
 * "tutorial" as "off". Touches seen in Update go to TapToHide, which either just hides or hides
 * and advances the current Tutorial. It is throttled by the DelayTap window and by the
 * controller's Disable flag.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class TutorialPopup : SingletonMono<TutorialPopup>
{
	public enum PopupType
	{
		NONE,
		YES_NO,
		OK
	}

	public enum Position
	{
		TOP,
		CENTER,
		BOTTOM
	}

    public GameObject[] faces;
    public GameObject banner;
    public GameObject popup;
    public UILabel lblMessage;

    private Position curPos;
    /// <summary>
    /// Set on each Show call. When true, a tap only hides, and this takes precedence over the
    /// step's own tapToHide.
    /// </summary>
    private bool tapToHide;
    /// <summary>
    /// False for 0.5 s after each Show and each accepted tap. touchCount stays above zero across
    /// frames, so without this a single touch would be handled every frame.
    /// </summary>
    private bool ready = true;
    
	public bool IsShow{get; set;}

    /// <summary>
    /// Only position and message are passed on, so face stays 0 and tapToHide false for step-driven
    /// popups.
    /// </summary>
    public void Show(TutorialStep tut) {
        Show(tut.pos, tut.messages);
    }

    public GameObject boss;
    public UILabel lblBossDes, lblBossName;

	public void Show(Position pos, string message, int face = 0, bool tapToHide = false, bool showBanner = false) {
		for(int i = 0; i < faces.Length; i ++) {
			if(i == face) {
				faces[i].SetActive(true);
			} else {
				faces[i].SetActive(false);
			}
		}
		// Colors the text black with NGUI tags and turns [br] into line breaks: "Hi[br]there"
		// becomes "[000000]Hi\nthere[-]".
		message = "[000000]" + message.Replace("[br]", "\n") + "[-]";
		IsShow = true;
        Vector3 position = new Vector3(0, 0, 0);
        switch(pos) {
        case Position.TOP:
            position.y = 135;
            break;
        case Position.CENTER:
            position.y = -115;
            break;
        case Position.BOTTOM:
            position.y = -400;
            break;
        default:
            break;
        }
        popup.transform.localPosition = position;
		curPos = pos;
		lblMessage.text = message;
		// Position.TOP gives "show_top". Hide builds "hide_top" from curPos, which is why curPos
		// must record the last shown position.
		string tween = "show_" + pos.ToString().ToLower();
		DoTween(tween);
		this.tapToHide = tapToHide;
        if(banner != null) {
            if(showBanner) {
                banner.SetActive(true);
                boss.SetActive(true);
                Boss bossInfo = ScenarioService.GetBossInfo(ManualSingletonMono<BossBattleManager>.Instance.subAreaInfo.BossId);
                lblBossName.text = bossInfo.Name;
                lblBossDes.text = bossInfo.Description;
                // A portrait 2048x1536 screen gives 1.33 and moves the banner to y 675. A
                // 1920x1080 screen gives 1.78 and keeps the scene's placement.
                float aspectRatio = (float)Screen.height / (float)Screen.width;             
                if (aspectRatio <= 1.5f)
                {
                    banner.transform.localPosition = new Vector3(0, 675, 0);
                }
            } else {
                banner.SetActive(false);
                boss.SetActive(false);
            }
        }
		StartCoroutine(DelayTap());
	}

	public void Hide() {
		IsShow = false;
		string tween = "hide_" + curPos.ToString().ToLower();
		DoTween(tween);
		// A pending finish_tutorial value of "true" sends the player back to Mypage when the popup
		// closes.
		if((string)Navigator.GetParams(TutorialController.FINISH_TUT, false) == TutorialController.FINISH) {
			Navigator.LoadScene(Scene.Mypage);
		}
		// Runs when the popup of a step with a non-empty finishTut is closed. It marks the
		// tutorial done in GameConfig, unlocks areas, grants a boost item, refreshes the user
		// info, persists "off" and shows the reward dialog.
		if(TutorialController.CurrentData.IsFinish) {
			TutorialController.CurrentData.HideCurArrow();
            SingletonMono<GameConfig>.Instance.isFinishTut = true;
			HighlightSystem.Instance.Unhighlight();
            ScenarioService.UnlockAreaAfterTutorial();
            UserInfoService.UpdateBoostItemCastle(1);
            MypageManager.Instance.UpdateUserInfo(UserInfoService.GetUserInfo());
			SingletonMono<GameConfig>.Instance.Save("tutorial", "off");
            UIManager.Instance.ShowDialog(DialogName.UIReward, UIRewardType.TUT_DONE);
		}
	}

	void Update() {
		if(Input.touchCount > 0) {
			TapToHide();
		}
	}

	public void TapToHide() {
		if(TutorialController.CurrentType == TutorialType.NONE) {
			return;
		}
		if(!ready || TutorialController.Instance.Disable) {
			return;
		}
		StartCoroutine(DelayTap());
		// The flag from Show hides without advancing. Otherwise the current step's tapToHide hides
		// the popup and moves to the next step.
		if(tapToHide) {
			Hide();
		} else if(TutorialController.CurrentData.TapToHide) {
			Hide();
			TutorialController.CurrentData.MoveNext();
		}
	}

	IEnumerator DelayTap() {
		ready = false;
		yield return new WaitForSeconds(0.5f);
		ready = true;
	}

	public void ShowAreaList() {
		Hide();
        if(TutorialController.CurrentType == TutorialType.SCENARIO) {
            PanelManager.Instance.ShowMission();
        }
	}

    /// <summary>
    /// Advances only during DEMO_MYPAGE. MoveNext itself hides the popup.
    /// </summary>
    public void OKButton() {
        if(TutorialController.CurrentType == TutorialType.DEMO_MYPAGE) {
            TutorialController.CurrentData.MoveNext();
        }
    }

	/// <summary>
	/// Closes without advancing and clears the arrow and highlights.
	/// </summary>
	public void NoButton() {
		Hide();
        TutorialController.CurrentData.HideCurArrow();
		HighlightSystem.Instance.Unhighlight();
	}

	/// <summary>
	/// Finds this object's iTweenEvent with a matching name and plays it on popup. Returns its
	/// "time" value, 2 when it has none, or 0 when no tween matches.
	/// </summary>
	float DoTween(string tweenName) {
		if(string.IsNullOrEmpty(tweenName)) {
			return 0;
		}
		iTweenEvent tw = gameObject.GetComponents<iTweenEvent>()
		.Where(tw1 => tw1.tweenName == tweenName).FirstOrDefault();
		if(tw != null) {
			tw.SetObjectTarget(popup);
			tw.Play();
			if(!tw.Values.ContainsKey("time")) {
				return 2;
			}
			return (float)tw.Values["time"];
		}
		return 0;
	}
}
